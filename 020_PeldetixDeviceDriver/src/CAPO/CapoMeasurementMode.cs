/*
 * Fixed set of measurement modes, each pairing a one-letter command shortcut with a display
 * description; the private constructor means no instances exist beyond the six static ones.
 */
namespace Peldetix.Device.Driver.CAPO
{
  public class CapoMeasurementMode
  {
    /// <summary>
    /// Shortcuts repeat: Single and the three sweeps use "S", and Continuous and Interval use "C",
    /// so a shortcut alone cannot tell modes apart.
    /// </summary>
    public static CapoMeasurementMode Single = new CapoMeasurementMode("S", "Single");
    public static CapoMeasurementMode Continuous = new CapoMeasurementMode("C", "Continuous");
    public static CapoMeasurementMode Interval = new CapoMeasurementMode("C", "Interval");
    public static CapoMeasurementMode FrequencySweep = new CapoMeasurementMode("S", "Frequency sweep");
    public static CapoMeasurementMode VoltageSweep = new CapoMeasurementMode("S", "Voltage sweep");
    public static CapoMeasurementMode ConfigSweep = new CapoMeasurementMode("S", "Config sweep");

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

    private CapoMeasurementMode(string commandShortcut, string description)
    {
      mCommandShortcut = commandShortcut;
      mDescription = description;
    }
  }
}
