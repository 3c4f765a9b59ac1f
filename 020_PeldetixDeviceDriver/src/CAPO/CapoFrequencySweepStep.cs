/*
 * Immutable pair of a delay and a frequency, both set only by the constructor.
 */
namespace Peldetix.Device.Driver.CAPO
{
  public class CapoFrequencySweepStep
  {
    public double Delay { get; private set; }
    public float Frequency { get; private set; }

    public CapoFrequencySweepStep(double delay, float frequency)
    {
      this.Delay = delay;
      this.Frequency = frequency;
    }
  }
}
