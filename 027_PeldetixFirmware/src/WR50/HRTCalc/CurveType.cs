namespace Peldetix.Firmware.WR50.HRTCalc
{
    /// <summary>
    /// Auswertemodell des Erwärmungslaufs; die Werte sind die Ids der Ölkurven
    /// (CurveOilGroup.AllCurves) und werden als Config.HRTCurveType gespeichert.
    /// </summary>
    public enum CurveType
    {
        None = -1,
        Linear_ = 0,
        Exp_ = 1,
        W_Exp__O_const = 2,
        W_Exp__O_lin = 3,
        W_Exp__O_exp = 4,
        T_meas_T1 = 5,
        T_meas_T2 = 6,
        T_meas_T1_T2 = 7,
    }
}
