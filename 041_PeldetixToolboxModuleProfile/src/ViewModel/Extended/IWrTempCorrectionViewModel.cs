/*
 * Declares the WR temperature correction settings: a master switch and per-sensor switches for T1
 * to T6 and Te. It also holds a reference temperature kept as text with an Error string, an
 * external temperature as a number, and calls that save the settings and set the starting
 * temperatures.
 */
namespace Peldetix.Toolbox.Module.Profile.ViewModel.Extended
{
    /// <summary>
    /// Contract of the WR temperature correction settings (see WrTempCorrectionViewModel).
    /// </summary>
    public interface IWrTempCorrectionViewModel
    {
        void Cleanup();
        bool IsAtos { get; }
        bool ControlEnabled { get; }
        bool Activated { get; set; }
        bool T1_Activated { get; set; }
        bool T2_Activated { get; set; }
        bool T3_Activated { get; set; }
        bool T4_Activated { get; set; }
        bool T5_Activated { get; set; }
        bool T6_Activated { get; set; }
        bool Te_Activated { get; set; }
        string ReferenceTemperature { get; set; }
        float ExternalTemperature { get; set; }
        void SaveSettings();
        string Error { get; }
        void SetInitialTemperatureValues();
    }
}
