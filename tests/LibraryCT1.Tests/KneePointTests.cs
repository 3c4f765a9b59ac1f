/*
 * Checks the knee-point calculation on curves taken from KneeCurve, whose knee for each standard's
 * exponent is known in closed form. Curve samples the voltages geometrically from the highest
 * down, as the board sends them. The tests compare CalcKnP results with KneeVoltage and check the
 * outcomes when the knee lies outside the measured range. They also check that a
 * MeasurementResultValuesSerie computes a knee once, keeps it, and leaves the measured points
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Peldetix.Library.CT1.Calculate;
using Peldetix.Library.CT1.MeasurementData;
using Peldetix.Library.CT1.MeasurementWinding;
using Xunit;

/// <summary>
/// Knee points (IEEE 45°, IEEE 30°, ASA 10/50) of an excitation curve whose knees are known
/// (KneeCurve: 100 V, 112.5 V, 134.8 V). Points run from the highest voltage down, as the device
/// delivers them.
/// </summary>
public class KneePointTests
{
    /// <summary>
    /// Point k lies at uHigh * (uLow / uHigh)^(k / (n - 1)), so the first point is uHigh and the
    /// last is uLow; for 200, 20 and 25 points, each step is a factor of 0.1^(1/24), about 0.909,
    /// the same ramp the board sends.
    /// </summary>
    private static List<CalcKnP.KPData> Curve(double uHigh, double uLow, int n)
    {
        var dat = new List<CalcKnP.KPData>();
        for (int k = 0; k < n; k++)
        {
            double u = uHigh * Math.Pow(uLow / uHigh, k / (double)(n - 1));
            dat.Add(new CalcKnP.KPData(u, CT1BoardStandIn.Current(u), null));
        }
        return dat;
    }

    [Fact]
    public void KneePointsOfAKnownCurve()
    {
        List<CalcKnP> kps = CalculateHelper.CalcKPSel(Curve(200, 20, 25));

        Assert.Equal(new[] { "IEEE45", "IEEE30", "ASA1050" }, kps.Select(k => k.KP.Name));
        foreach (CalcKnP kp in kps)
        {
            double expected = KneeCurve.KneeVoltage(kp.KP.Exponent);
            Assert.Equal(CalcKnP.Solution.Ok, kp.Sol);
            Assert.InRange(kp.uk, expected * 0.98, expected * 1.02);
            // Current is checked within 10 %, against the curve's current at the expected knee
            // voltage; voltage is checked within 2 %.
            Assert.InRange(kp.ik, CT1BoardStandIn.Current(expected) * 0.9, CT1BoardStandIn.Current(expected) * 1.1);
            Assert.Equal(kp.KP.MeasState, kp.MeasResAsExci.MeasurementResultMode);
        }
    }

    [Fact]
    public void KneeAboveOrBelowTheMeasuredRangeHasNoValue()
    {
        // measured only below the 45° knee (100 V) or only above it
        CalcKnP below = CalculateHelper.CalcKP(Curve(80, 20, 20), CalcKnP.IEEE45);
        CalcKnP above = CalculateHelper.CalcKP(Curve(400, 120, 20), CalcKnP.IEEE45);

        // A knee above the highest measured voltage gives Umax, a knee below the lowest gives
        // Umin, and the result for the first case is NaN.
        Assert.Equal(CalcKnP.Solution.Umax, below.Sol);
        Assert.Equal(CalcKnP.Solution.Umin, above.Sol);
        Assert.True(below.MeasResAsExci.isNaN());
    }

    [Fact]
    public void SerieComputesTheKneePointOnceAndKeepsIt()
    {
        var w = new Winding(1, 2);
        var serie = new MeasurementResultValuesSerie(w);
        foreach (CalcKnP.KPData d in Curve(200, 20, 25))
            serie.Add(new MeasurementResultValuesAsExcitation(d.uk, d.ik, MeasurementState.Excitation, w));

        // ReadOnly returns only a stored knee, so it is null before any calculation. CalcCond then
        // computes the knee, and Count going from 25 to 26 shows the knee is added to the serie,
        // where the later ReadOnly call finds the same object.
        Assert.Null(serie.GetKneepoint(MeasurementState.ResultIEEE45, MeasurementResultValuesSerie.eGetKneePoint.ReadOnly));
        MeasurementResultValuesAsExcitation kp = serie.GetKneepoint(MeasurementState.ResultIEEE45, MeasurementResultValuesSerie.eGetKneePoint.CalcCond);

        Assert.InRange(kp.MeasurementResultUx.ValueMeasurement, 98, 102);
        Assert.Same(kp, serie.GetKneepoint(MeasurementState.ResultIEEE45, MeasurementResultValuesSerie.eGetKneePoint.ReadOnly));
        Assert.Equal(26, serie.Count);

        // too few excitation points: nothing is computed
        var few = new MeasurementResultValuesSerie(w, serie.Take(2).ToList());
        // Two points are too few, and even CalcForced returns null.
        Assert.Null(few.GetKneepoint(MeasurementState.ResultIEEE30, MeasurementResultValuesSerie.eGetKneePoint.CalcForced));
    }

    [Fact]
    public void ActVoltagesLeaveTheMeasuredPointsAsTheyWere()
    {
        var w = new Winding(1, 2);
        var serie = new MeasurementResultValuesSerie(w);
        foreach (var p in new[] { new[] { 10.0, 0.5 }, new[] { 20.0, 1 }, new[] { 40.0, 2 }, new[] { 60.0, 4 }, new[] { 80.0, 8 }, new[] { 90.0, 8 } })
            serie.Add(new MeasurementResultValuesAsExcitation(p[0], p[1], MeasurementState.Excitation, w));

        // recalculated as the live view does; the second set current equals the second-highest measured one
        serie.GetACT(new[] { 1f }, 1);
        // Called once before with 1 A, as the live view would. For 4 A the result must keep the
        // measured current at 60 V, and afterwards the six measured voltages must still be in
        // their order.
        MeasurementResultValuesAsExcitation[] act = serie.GetACT(new[] { 4f }, 1);

        Assert.Equal(4, Assert.Single(act).MeasurementResultIx.ValueMeasurement);
        Assert.Equal(new[] { 10.0, 20, 40, 60, 80, 90 },
            serie.GetValuesAll(MeasurementState.Excitation).Select(v => v.MeasurementResultUx.ValueMeasurement));
    }
}
