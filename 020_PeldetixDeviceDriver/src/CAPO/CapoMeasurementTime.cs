/*
 * Fixed set of three measurement times, each with a distinct one-letter command shortcut (S, N, L)
 * and a description; the private constructor allows no other instances.
 */
namespace Peldetix.Device.Driver.CAPO
{
  public class CapoMeasurementTime
  {
    public static CapoMeasurementTime Short = new CapoMeasurementTime("S", "Short");
    public static CapoMeasurementTime Normal = new CapoMeasurementTime("N", "Normal");
    public static CapoMeasurementTime Long = new CapoMeasurementTime("L", "Long");

    private readonly string mCommandShortcut;
    private readonly string mDescription;

    public string Description
    {
      get { return mDescription; }
    }

    public string CommandShortcut
    {
      get { return mCommandShortcut; }
    }

    private CapoMeasurementTime(string commandShortcut, string description)
    {
      mCommandShortcut = commandShortcut;
      mDescription = description;
    }
  }
}
