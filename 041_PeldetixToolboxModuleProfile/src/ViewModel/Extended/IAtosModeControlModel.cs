namespace Peldetix.Toolbox.Module.Profile.ViewModel.Extended
{
    /// <summary>
    /// Contract of the ATOS TR/WR mode switch (see AtosModeControlModel).
    /// </summary>
    public interface IAtosModeControlModel
    {
        void Cleanup();
        bool IsTrMode { get; set; }
        bool IsTrSwitchEnabled { get; set; }
        bool IsWrMode { get; set; }
        bool IsWrSwitchEnabled { get; set; }
        string ModeInfoText { get; }
    }
}
