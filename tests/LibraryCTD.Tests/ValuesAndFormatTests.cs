/*
 * Checks the CAPO result values, display formats and correction helpers against closed-form values
 * for a single 1 nF capacitor with tan δ 0.01 at 10 kV and 50 Hz. Reply builds the comma-separated
 * "gr" reply that DeviceControlDev.ParseResult turns into a result. Near compares with a relative
 * tolerance because the result fields are floats. Other tests cover oil tables read from a
 * temporary folder, length correction, the three-point frequency model, test voltage and frequency
 * texts, the host export/import round trip and point decimals under a comma culture.
 */
using System;
using System.IO;
using System.Text;
using Peldetix.DataAdapter;
using Peldetix.Library.CE.Mathematics;
using Peldetix.Library.CTD;
using Peldetix.Library.CTD.DeviceControl;
using Peldetix.Library.CTD.Devices;
using Peldetix.Library.CTD.FormatTest;
using Xunit;

/// <summary>
/// The Capo measurement values and their calculations, the display formats, the oil temperature
/// and cable length corrections and the frequency model of the IFR adjustment.
/// </summary>
public class ValuesAndFormatTests
{
    // 1 nF with tan d 1 % at 10 kV / 50 Hz
    const double C = 1e-9, TD = 0.01, U = 10000, F = 50;
    /// <summary>
    /// The current magnitude of the lossy capacitor in mA is ωCU·√(1+tan²δ) = 314.159 · 1e-9 ·
    /// 10000 · 1.00005 · 1000 ≈ 3.1417 mA.
    /// </summary>
    static readonly double Ix_mA = 2 * Math.PI * F * C * U * Math.Sqrt(1 + TD * TD) * 1000;

    /// <summary>
    /// Fills in capacitance, tan δ (twice), voltage, frequency and Ix_mA (three times); the other
    /// fields are constants. Invariant culture keeps point decimals, since the comma separates the
    /// fields.
    /// </summary>
    static string Reply(double cx, double tand, double f)
    {
        return string.Format(System.Globalization.CultureInfo.InvariantCulture,
            "gr,{0},0,12,{1},{1},{2},{3},0.3,{4},0,0,{4},{4},90,0,2,50,R1,10,0.1", cx, tand, U, f, Ix_mA);
    }

    /// <summary>Equal within the float resolution of the result fields.</summary>
    static void Near(double expected, double actual)
    {
        // The band is ±1e-5 of the expected magnitude, so 100 accepts 99.999 to 100.001, and an
        // expected 0 demands exactly 0.
        Assert.InRange(actual, expected - Math.Abs(expected) * 1e-5, expected + Math.Abs(expected) * 1e-5);
    }

    [Fact]
    public void ResultValues_FollowFromTheBoardReading()
    {
        var r = DeviceControlDev.ParseResult(Reply(C, TD, F));
        Near(1e-9, r.Cxp);
        // The series capacitance of the same impedance is Cxp·(1+tan²δ), which is 1.0001 nF here.
        Near(C * (1 + TD * TD), r.Cxs);
        // This is 10000 V · 3.1417 mA ≈ 31.42 VA.
        Near(U * Ix_mA * 1e-3, r.S);                 // VA
        Near(r.S * TD / Math.Sqrt(1 + TD * TD), r.P); // W = S * PF
        Near(r.S, r.S_at10kV);
        // Ife is the in-phase share of the current, Ix·sin δ ≈ 0.031417 mA.
        Near(Ix_mA * TD / Math.Sqrt(1 + TD * TD), r.Ife);
        // The expected 100 equals 1/TD.
        Near(100, r.Q_ind);
        // A capacitance read as a parallel inductance comes out negative: −1/(98696 · 1e-9) ≈
        // −1.013e4 H.
        Near(-1 / (C * Math.Pow(2 * Math.PI * F, 2)), r.Lxp);
        // series resistance and parallel resistance of the same impedance
        double w = 2 * Math.PI * F;
        // Rs ≈ 0.01/(3.1416e-7 · 1.0001) ≈ 31.83 kΩ, and Rp = 1/3.1416e-9 ≈ 318.3 MΩ.
        Near(TD / (w * C * (1 + TD * TD)), r.Rs);
        Near(1 / (w * C * TD), r.Rp);
        Near(10.0005, r.Ratio);

        // A reply with too few fields, or one that does not start with gr, parses to null instead
        // of throwing.
        Assert.Null(DeviceControlDev.ParseResult("gr,1,2"));
        Assert.Null(DeviceControlDev.ParseResult("gif,1,2,3,4,5,6,7,8,9,10,11,12,13,14,15,16,17,18"));
    }

    [Fact]
    public void ResultRowCalculations_ScaleTo10kVAndCorrectTheOilTemperature()
    {
        // The same capacitor at half the voltage (5 kV, half the current), with an oil correction
        // factor of 2.
        var tp = new TrafoProfilStructure();
        var row = tp.CAPOResult.NewCAPOResultRow();
        row.fCx = (float)C; row.ftand = (float)TD; row.Freq = (float)F; row.Utest = 5000; row.Ix = (float)(Ix_mA / 2);
        row.fOilCorrFactor = 2f;

        // Scaling to 10 kV multiplies S by (10/5)² = 4, because voltage and current both double.
        Near(GotResultEventArgs.Calc_S(5000, Ix_mA / 2) * 4, GotResultEventArgs.Calc_S_at10k(row));
        Near(GotResultEventArgs.Calc_S_at10k(row) * GotResultEventArgs.Calc_PF(TD), GotResultEventArgs.Calc_P_at10kV(row));
        // The oil factor divides tan δ (0.01/2 = 0.005), and Pco takes S times the sine of that
        // corrected value.
        Near(TD / 2, GotResultEventArgs.Calc_Tandco(row));
        Near(GotResultEventArgs.Calc_S(row) * GotResultEventArgs.tan2sin(TD / 2), GotResultEventArgs.Calc_Pco(row));
        // Xx is 1/(ωC) ≈ 3.183 MΩ for 1 nF at 50 Hz.
        Near(1 / (C * 2 * Math.PI * F), GotResultEventArgs.Calc_Xx(row));
        Near(TD / (2 * Math.PI * F * C * (1 + TD * TD)), GotResultEventArgs.Calc_Rxs(row));   // same as Rs above
        // no factor leaves tan d uncorrected
        Assert.Equal(TD, GotResultEventArgs.Calc_TandOilTempCorr(TD, double.NaN), 9);
        // A zero test voltage yields infinity rather than an exception, and a NaN current stays
        // NaN.
        Assert.Equal(double.PositiveInfinity, GotResultEventArgs.Calc_S_at10k(0, 1));
        Assert.Equal(double.NaN, GotResultEventArgs.Calc_I_at10k(0, double.NaN));
    }

    [Fact]
    public void PowerFactorAndTanDelta_ConvertBothWaysWithTheirLimits()
    {
        // 0.75 and 0.6 form a 3-4-5 triangle: 0.75/√1.5625 = 0.6, and 0.6/√0.64 = 0.75.
        Assert.Equal(0.6, GotResultEventArgs.tan2sin(0.75), 9);
        Assert.Equal(0.75, GotResultEventArgs.Calc_tand(0.6), 9);
        Assert.Equal(1, GotResultEventArgs.tan2sin(double.PositiveInfinity));
        Assert.Equal(double.NegativeInfinity, GotResultEventArgs.sin2tan(-1));
        Assert.Equal(0, GotResultEventArgs.tan2cos(double.NegativeInfinity));
    }

    [Fact]
    public void FrequencyPairAverage_MergesBothReadings()
    {
        // The second reading has three times C and tan δ, so the average is 2C and 2·TD at
        // (49+51)/2 = 50 Hz.
        var a = DeviceControlDev.ParseResult(Reply(C, TD, 49));
        var b = DeviceControlDev.ParseResult(Reply(3 * C, 3 * TD, 51));
        var m = GotResultEventArgs.Average(a, b);
        Near(2 * C, m.Cxp);
        Near(2 * TD, m.Tand);
        Assert.Equal(50, m.Freq, 3);
        Assert.Equal(11.7, m.RatioQual, 3);
        // The merged result is flagged both last and shown, and FreqPair[1] holds the second
        // reading itself.
        Assert.True(m.MeasFlgs.bLast && m.MeasFlgs.bShow);
        Assert.Same(b, m.FreqPair[1]);
    }

    [Fact]
    public void DeviceFormats_ShowValuesInTheirRangesAndSwitchToLxForInductiveReadings()
    {
        // 1 nF shows as 1.0000 nF, and tan δ 0.01 shows as 0.01000, or as 1.000 % once
        // ShowTanPercent is set.
        var capo = new Capo25(false, false, false);
        var r = DeviceControlDev.ParseResult(Reply(C, TD, F));
        Assert.Equal("1.0000", capo.FormatCx.Format(r));
        Assert.Equal("nF", capo.FormatCx.Unit(r));
        Assert.Equal("0.01000", capo.FormatTand.Format(r));
        capo.ShowTanPercent = true;
        Assert.Equal("1.000", capo.FormatTand_TandPercent.Format(r));
        Assert.Equal("%", capo.FormatTand_TandPercent.Unit(r));
        Assert.Equal("50", capo.FormatFreq.Format(r));
        // FormatFreq_ shows one decimal until MoreFreqResolution makes it three.
        Assert.Equal("50.1", capo.FormatFreq_.Format(50.1234));
        capo.MoreFreqResolution = true;
        Assert.Equal("50.123", capo.FormatFreq_.Format(50.1234));
        Assert.Equal("∞", capo.FormatCx.Format(double.PositiveInfinity));
        Assert.Equal("---.-", capo.FormatTand.Format(double.NaN));

        // -20 pF at 50 Hz counts as inductive
        var ind = DeviceControlDev.ParseResult(Reply(-20e-12, TD, F));
        // −1/(ω²·(−20 pF)) = 1/(98696 · 2e-11) ≈ 5.07e5 H, so the auto format switches to Lx in
        // kH, while a positive Cx keeps the Cx format.
        Assert.Equal(capo.FormatLx.Format(ind), capo.FormatCxLx_auto(ind));
        Assert.Equal("kH", capo.FormatLx.Unit(ind));
        Assert.Equal(capo.FormatCx.Format(r), capo.FormatCxLx_auto(r));

        capo.MoreResolution = true;
        // MoreResolution adds one digit to tan δ.
        Assert.Equal("0.010000", capo.FormatTand.Format(0.01));
    }

    [Fact]
    public void FormatTestReport_ListsEveryFormatOverItsSweep()
    {
        string report = new MakeFormatTest("\t", 12).FormatTest(false);
        Assert.Contains("Format Format Cx:", report);
        Assert.Contains("Format Inductivity:", report);
        Assert.Contains("'∞'", report);
    }

    [Fact]
    public void OilCorrection_LoadsTablesFromTheFolderAndInterpolatesTheFactor()
    {
        // A unique temporary folder holds the table file; it is deleted in finally.
        string dir = Path.Combine(Path.GetTempPath(), "oct" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        try
        {
            // The rows are written out of order (40, 20, 60), but the interpolation below uses
            // them in temperature order: 30 falls between 20 and 40.
            File.WriteAllText(Path.Combine(dir, "Mineral.oct"), "Name: mineral oil\ntemp;factor\n40;1.2\n20;1.0\n60;1.5\n");
            TestBoard.Use();
            var oc = new OilCorrection(dir);
            Assert.Single(oc.Tables);
            // Right after loading, the actual table is still the null table.
            Assert.True(oc.isNullTable);
            int changes = 0;
            oc.OnTableChange += (s, e) => changes++;

            var t = oc.FindTable("Mineral");
            // Remarks keep the text after "Name:", including its leading space.
            Assert.Equal(" mineral oil", ((OilCorrection.OilCorrectionTable)t).Remarks);
            // 30 lies midway between 20 (1.0) and 40 (1.2), giving 1.1. 50 gives 1.35. 10
            // continues the first segment's 0.01-per-degree slope, giving 0.9.
            Assert.Equal(1.1f, t.GetFactor(30), 4);
            Assert.Equal(1.35f, t.GetFactor(50), 4);
            Assert.Equal(0.9f, t.GetFactor(10), 4);   // below the table: first segment extended
            Assert.False(t.isInRange(10));
            Assert.True(t.isInRange(25));
            // Only the FindTable("Mineral") call raised OnTableChange.
            Assert.Equal(1, changes);

            // An unknown name yields the shared OilCorrNull and makes it the actual table, so the
            // factor falls back to 1.
            Assert.Same(OilCorrection.OilCorrNull, oc.FindTable("nothing"));
            Assert.Equal(1f, oc.ActualTable.GetFactor(30));
        }
        finally { Directory.Delete(dir, true); }
    }

    [Fact]
    public void LengthCorrection_GivesCapacitancePerLength()
    {
        // Correction 3 turns 5 nF over a length of 50 into 1e-7 per km, which is 5e-9 / (50/1000);
        // correction 7 is "None".
        var km = Peldetix.Library.CTD.LengthCorrection.LengthCorrection.GetLenCorrection(3);
        Assert.Equal(1e-7, km.Correct(5e-9, 50), 12);
        Assert.Equal("/km", km.Unit);
        Assert.Equal("None", Peldetix.Library.CTD.LengthCorrection.LengthCorrection.GetLenCorrection(7).Caption);
    }

    [Fact]
    public void FrequencyModel_FitsThreePointsAndReproducesThem()
    {
        // The model a + b/f + c/f² is fitted through 10, 40 and 200 Hz. With the exact input 2 +
        // 30/f + 100/f², it reproduces 70 Hz: 2 + 0.4286 + 0.0204 ≈ 2.449.
        var freq = new Vector3(10, 40, 200);
        var m = new CapoModelIFComp(eFCompModel.X__a__bf__cff, freq);
        Func<double, double> truth = f => 2 + 30 / f + 100 / (f * f);
        m.CalcNewModelValues(new Vector3(truth(10), truth(40), truth(200)));
        Assert.Equal(truth(70), m.Calc(70), 6);
        // At 0.5 Hz Calc returns 0, where the fitted curve would give 2 + 60 + 400 = 462.
        Assert.Equal(0, m.Calc(0.5));
        Assert.Equal("X 10 40 200Hz", m.Caption);
        Assert.True(m.isXSide);

        var eq = new sParameter.clEq("1", "2", "3");
        var s = new CapoModelIFComp(eFCompModel.S__fa________, new Vector3(200, 400, 0), eq);
        Assert.Equal(1, s.Calc(400), 6);
    }

    [Fact]
    public void TestVoltageCommand_AimsAt95PercentAndFollowsTheLoadCorrection()
    {
        // The instance is discarded; only its construction is needed before the static calls
        // below.
        new Capo25(false, false, false);   // CAPO 2.5 limits
        var v = new Capo25.CapoTestVoltage(2000);
        // At 50 Hz the command aims at 95 % of 2000 V, which is 1900.
        CapoTestVoltageBase.SetLoadDropoutDefault(v, Capo25.Freq_50Hz);
        Assert.Equal("OAcsSig,1900,-1", v.Cmd);
        // above 50 Hz the load correction lowers the factor: 225 Hz gives 0.5
        CapoTestVoltageBase.SetLoadDropoutDefault(v, new CapoFrequency(225000));
        // The static factor also changes the command: 2000 · 0.95 · 0.5 = 950. CapoFrequency
        // counts in mHz, so 225000 is 225 Hz.
        Assert.Equal(0.5f, CapoTestVoltageBase.CorrectLoadDropOut, 4);
        Assert.Equal("OAcsSig,950,-1", v.Cmd);
        // below 44 Hz the transformer limits the voltage
        Assert.Equal(1250, Capo25.Umax(new CapoFrequency(22000)));
        // Text without a leading number gives 0; text after the number is ignored.
        Assert.Equal(0, new Capo25.CapoTestVoltage("abc").Utest_V);
        Assert.Equal(1500, new Capo25.CapoTestVoltage("1500 V...").Utest_V);
    }

    [Fact]
    public void TestSetupsAndFrequencies_ParseFromTheirTexts()
    {
        // The unknown entry "bogus" is dropped, and ToString rejoins the rest with ';'.
        var list = CapoTestSetup.Parse("USTA;GSTA+B;bogus;GSTgB");
        Assert.Equal(new[] { Capo25.Mode_UST_A_, Capo25.Mode_GST_AB, Capo25.Mode_GSTg_B }, list);
        Assert.Equal("USTA;GSTA+B;GSTgB", CapoTestSetup.ToString(list));
        Assert.Equal(CapoSweepMode.eCapoSweepMode.multi_usweep, CapoSweepMode.Parse("3 Usw"));

        var f = new CapoFrequency("50Hz 6%");
        Assert.Equal(50000, f.As_mHz());
        // 50 Hz −6 % gives 50000 · 0.94 = 47000 mHz.
        Assert.Equal(47000, f.ChangeType(CapoFrequency.eFreqDevType.F_Min).As_mHz());
        Assert.Equal(56900, Capo25.Freq_60Hzpm5p.ChangeType(CapoFrequency.eFreqDevType.F_Min).As_mHz());
        Assert.Equal("50Hz ±6%", f.Caption);
        Assert.Equal("tf,60000", new CapoTestFreq("60 Hz").Cmd);
    }

    [Fact]
    public void HostTransfer_ExportsAndImportsTheDeviceConfiguration()
    {
        // The export writes lines such as Opt_250V=True. Importing them into a fresh parameter of
        // the same CAPO type and calling Set restores Cn, the 250 V option and the equation's b.
        var p = new DeviceParameter();
        p.Equip.CAPOType = CAPOTypes.CAPO25;
        p.Equip.Cn_pF = 100.5f;
        p.Opt250V = true;
        p.Parameter.CompIFInfo["CoIFX0"] = new sParameter.clEq("1", "2", "3");
        var sb = new StringBuilder();
        new CapoHostXfer(p).Export(sb);
        Assert.Contains("Opt_250V=True", sb.ToString());

        string file = Path.GetTempFileName();
        try
        {
            File.WriteAllText(file, sb.ToString());
            var q = new DeviceParameter();
            q.Equip.CAPOType = CAPOTypes.CAPO25;
            // The target already holds an empty CoIFX0 entry, which the import fills with b = 2.
            q.Parameter.CompIFInfo["CoIFX0"] = new sParameter.clEq();
            var x = new CapoHostXfer(q);
            var log = new StringBuilder(); var err = new StringBuilder();
            x.Import(file, log, err);
            x.Set();
            Assert.Equal("", err.ToString());
            Assert.Equal(100.5f, q.Equip.Cn_pF);
            Assert.True(q.Opt250V);
            Assert.Equal(2f, q.Parameter.CompIFInfo["CoIFX0"].b, 3);
        }
        finally { File.Delete(file); }
    }

    [Fact]
    public void CorrectionValues_KeepPointDecimalsUnderACommaCulture()
    {
        var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
        // de-DE uses a comma as the decimal separator, which is the same character that separates
        // the fields. The original culture is restored in finally.
        System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        try
        {
            float f = 0;
            // "1.5" is read with a point decimal despite the culture; the call returns false while
            // still setting f.
            Assert.False(ParameterHandling.GetValue("1.5", ref f));   // board reply
            Assert.Equal(1.5f, f);
            var eq = new sParameter.clEq("0.25", "2", "-1.5");
            Assert.Equal("0.25,2,-1.5", eq.ToStringCmd());          // GCOIF command to the board
            // The host-file form pads a to three decimals and b to one, while the command form
            // keeps the given digits.
            Assert.Equal("0.250,2.0,-1.5", eq.ToString());          // host file (CapoHostXfer export)
            // SetValues splits the comma-separated point decimals into a, b and c.
            eq.SetValues("1.5,2.25,3");
            Assert.Equal(new[] { 1.5f, 2.25f, 3f }, new[] { eq.a, eq.b, eq.c });
        }
        finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }
    }
}
