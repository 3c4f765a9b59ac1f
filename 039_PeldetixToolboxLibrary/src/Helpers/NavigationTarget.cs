using System.Windows;

namespace Peldetix.Toolbox.Library.Helpers
{
    /// <summary>
    /// What a NavigationMessage is about. The parts spell several targets differently; every other
    /// spelling of a target is a name of the same value, so a message sent under one name reaches a
    /// handler that matches another (the host's ACTIVE_MODULE is the profile).
    /// </summary>
    public enum NavigationTarget
    {
        None,
        NONE = None,
        Profile,
        ACTIVE_MODULE = Profile,
        ToolboxModule = Profile,
        TrafoCheck,
        TEST_TRAFOCHECK = TrafoCheck,
        TurnRatio,
        Tr = TurnRatio,
        TEST_TR = TurnRatio,
        Transformerratio = TurnRatio,
        WindingResistance,
        Wr = WindingResistance,
        TEST_WR = WindingResistance,
        CT,
        Ct = CT,
        TEST_CT = CT,
        ConstructionTest = CT,
        CAPO,
        Capo = CAPO,
        TEST_CAPO = CAPO,
        ConstructionTestSingle = CAPO,
        HeatRunTest,
        HeatRun = HeatRunTest,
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
