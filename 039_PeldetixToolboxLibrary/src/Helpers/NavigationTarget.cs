using System.Windows;

namespace Peldetix.Toolbox.Library.Helpers
{
    /// <summary>
    /// What a NavigationMessage is about. The names are written out (log, report.config), so each
    /// value has one name.
    /// </summary>
    public enum NavigationTarget
    {
        None,
        Profile,
        TrafoCheck,
        TurnRatio,
        WindingResistance,
        CT,
        CAPO,
        HeatRunTest,
        ActiveCurrentHistory,
        ChopHistory,
        ControlDevice,
        CTHistory,
        CtData,
        DataEntry,
        Header,
        MasterProfile,
        MeasurementData,
        ProfileHistory,
        ProfileNavi,
        ProfileView,
        Profiles,
        Report,
        Result,
        RightDockWindow,
        Tab,
        TapChanger,
        Test,
        TEST_VG,
        Tool,
        TrafoChecks,
        TRHistory,
        WRHistory,
    }
}
