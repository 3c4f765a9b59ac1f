/*
 * Tests the Capo value changer, button array, value display, settings row, current bar and
 * main-results view as WinForms controls created in the test process. Clicks and taps call the
 * protected OnClick and OnMouseDown handlers through reflection. Pump runs the message loop
 * briefly, so work queued by Show and Init is done before the asserts. The results tests give
 * ucMainResults the simulator after SetDevice, feed it "gr" replies built by Result, and read the
 * shown text from labels found by name. The keypad test answers the modal keypad from a WinForms
 * timer, because the click that opens it does not return until the keypad closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Peldetix.Controls;
using Peldetix.Controls.CAPO.Main;
using Peldetix.Controls.Controls.Gen;
using Peldetix.Library.CE.Misc;
using Peldetix.Library.CTD;
using Peldetix.Library.CTD.DeviceControl;
using Peldetix.Library.CTD.Devices;
using Xunit;

/// <summary>
/// The Capo controls (009) on a form under Xvfb, joined to the firmware's own simulated device
/// control (DeviceControl_Sim) where they need one.
/// </summary>
public class CapoControlsTests
{
    /// <summary>
    /// Calls the protected OnClick through reflection, so the control's Click handlers run without
    /// a real mouse event or a visible window.
    /// </summary>
    static void Click(Control c)
    {
        typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, new object[] { EventArgs.Empty });
    }

    /// <summary>
    /// at.Left and at.Top are relative to at's parent, so this point lands on at only when panel is
    /// that parent; it is two pixels inside at's top-left corner.
    /// </summary>
    static void Tap(Control panel, Control at)
    {
        var e = new MouseEventArgs(MouseButtons.Left, 1, at.Left + 2, at.Top + 2, 0);
        typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(panel, new object[] { e });
    }

    /// <summary>
    /// Searches all descendants; Single throws when no control or more than one control has the
    /// name, so a renamed or duplicated control fails the test here.
    /// </summary>
    static T Find<T>(Control root, string name) where T : Control
    {
        return (T)root.Controls.Find(name, true).Single();
    }

    /// <summary>
    /// Twenty rounds of DoEvents with 5 ms sleeps, about 100 ms, let messages queued by Show and
    /// Init be handled before anything is read.
    /// </summary>
    static void Pump()
    {
        for (int i = 0; i < 20; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(5); }
    }

    [Fact]
    public void ValueChanger_ReportsEachButtonAndLaysThemOutAcrossItsWidth()
    {
        var uc = new ucValueChanger();
        var got = new List<ucValueChanger.eAction>();
        // The four captions go to the outer and inner step buttons; the Enter button shows the
        // control's Text, as the asserts below show.
        uc.Setup(a => got.Add(a), new[] { "-1000", "-100", "+100", "+1000" });
        uc.Text = "2500 V";
        foreach (var a in new[] { ucValueChanger.eAction.DEC, ucValueChanger.eAction.dec, ucValueChanger.eAction.Enter, ucValueChanger.eAction.inc, ucValueChanger.eAction.INC })
            Click(uc.GetButton(a));
        Assert.Equal(new[] { ucValueChanger.eAction.DEC, ucValueChanger.eAction.dec, ucValueChanger.eAction.Enter, ucValueChanger.eAction.inc, ucValueChanger.eAction.INC }, got.ToArray());
        Assert.Equal("2500 V", uc.GetButton(ucValueChanger.eAction.Enter).TextDefault);
        Assert.Equal("+1000", uc.GetButton(ucValueChanger.eAction.INC).TextDefault);

        uc.Size = new Size(282, 36);    // two pixels over 280 go to the inner buttons
        // The widths add up to 274, so 8 of the 282 pixels are not button width.
        Assert.Equal(new[] { 48, 45, 88, 45, 48 }, new[] { ucValueChanger.eAction.DEC, ucValueChanger.eAction.dec, ucValueChanger.eAction.Enter, ucValueChanger.eAction.inc, ucValueChanger.eAction.INC }.Select(a => uc.GetButton(a).Width).ToArray());
        Assert.Equal(282, uc.GetButton(ucValueChanger.eAction.INC).Right);
    }

    class Cap : ICaption
    {
        public string Caption { get; set; }
        public object tag { get; set; }
    }

    [Fact]
    public void VistaButtonArray_PlacesOneButtonPerCaptionRowByRow()
    {
        var panel = new Panel();
        object clicked = null;
        // The null entry takes a grid cell but makes no button, and "X" is a fifth value for only
        // four cells (2 by 2), so it gets none.
        var values = new List<ICaption> { new Cap { Caption = "UST A" }, null, new Cap { Caption = "GST" }, new Cap { Caption = "T" }, new Cap { Caption = "X" } };
        var arr = new VistaButtonArray(panel, 2, 2, new Point(5, 5), new Size(100, 40), new Size(90, 30), values, (s, e) => clicked = ((Control)s).Tag);
        Assert.Equal(new[] { "UST A", "GST", "T" }, arr.List.Select(b => b.TextDefault));
        // GST sits in cell 2. With two cells per row that is row 1, column 0: (5 + 0·100, 5 +
        // 1·40) = (5, 45).
        Assert.Equal(new Point(5, 45), arr.List[1].Location);    // cell 2: second row, first column
        Assert.Equal(3, panel.Controls.Count);
        // arr.List[2] is the "T" button; the handler reads the sender's Tag, which must be the
        // ICaption the button was made from.
        Click(arr.List[2]);
        Assert.Same(values[3], clicked);
    }

    [Fact]
    public void DisplayValueAndSettings_FormatValuesAndShareTheWidth()
    {
        var dv = new ucDspValue("Cx", "pF") { FormaterDbl = d => d.ToString("F2") };
        dv.SetValue(12.345f);
        Assert.Equal("12.35", dv.Value);
        // 12.345f has no exact float form, so it is compared to 3 decimals only; the shown text
        // still rounds to "12.35" through FormaterDbl.
        Assert.Equal(12.345, dv.fValue, 3);
        // The integer overload leaves fValue NaN and shows the number as given, so ToString joins
        // caption, value and unit as "Cx: 7 pF".
        dv.SetValue(7);
        Assert.True(double.IsNaN(dv.fValue));
        Assert.Equal("Cx: 7 pF", dv.ToString());

        var st = new ucSettings { Width = 300, RelSizes = new[] { 30, 30, 30 } };
        st.Caption = "Length";
        Assert.Equal(new[] { 0, 105, 210 }, st.Controls.Cast<Control>().OrderBy(c => c.Left).Select(c => c.Left));
        Assert.Equal("Length", st.TextBox.Title);
    }

    [Fact]
    public void CurrentBar_KeepsValueAndMarkerWithinItsRange()
    {
        var bar = new ucCurrentBar { MaxValue = 200 };
        // Both writes are clamped to the bar's range: 250 becomes MaxValue 200, and -5 becomes 0.
        bar.Value = 250;
        bar.Marker = -5;
        Assert.Equal(200, bar.Value);
        Assert.Equal(0, bar.Marker);
    }

    /// <summary>
    /// Builds a "gr" reply with invariant formatting, so the floats always use a dot. cx goes in
    /// the first field, tand in two fields, and f further on. 2375 is the field shown later as
    /// "2375 V"; the other fields are fixed.
    /// </summary>
    static GotResultEventArgs Result(float cx, float tand, float f)
    {
        return DeviceControlDev.ParseResult(FormattableString.Invariant(
            $"gr,{cx},0,12,{tand},{tand},2375,{f},0.07,0.75,0,0,0.75,0.75,90,0,2,50,R1,10,0.05"));
    }

    [Fact]
    public void MainResults_ShowsTheMeasurementAndCyclesTheValuesOnTap()
    {
        var sim = DeviceControl_Sim.GetInstance();
        sim.SetDevice(CAPOTypes.eTypes.CAPO25);
        using (var form = new Form { ClientSize = new Size(320, 240) })
        {
            var res = new ucMainResults();
            form.Controls.Add(res);
            form.Show();
            res.Init(sim);
            Pump();

            // 1e-9 F is shown as 1.0000 in nF, and tanδ 0.005 is shown with five decimals.
            res.NewResults(Result(1e-9f, 0.005f, 50));
            Assert.Equal("1.0000", Find<Label>(res, "LL1Value").Text);
            Assert.Equal("nF", Find<Label>(res, "LL1Unit").Text);
            Assert.Equal("0.00500", Find<Label>(res, "LL2Value").Text);
            Assert.Equal("2375 V", Find<Label>(res, "LR1Value").Text);

            // tanδ -> PF -> Rp -> tanδ
            var panel = Find<Panel>(res, "pnlNormal");
            var ll2 = Find<Label>(res, "LL2");
            Tap(panel, ll2);
            Assert.Equal(ucMainResults.eResultL2_Cx.PF, res.ResultL2_Cx);
            Assert.Equal("PF:", ll2.Text);
            Tap(panel, ll2);
            Tap(panel, ll2);
            Assert.Equal(ucMainResults.eResultL2_Cx.tand, res.ResultL2_Cx);

            // an inductive reading turns the first line into Lx
            res.NewResults(Result(-20e-12f, 0.005f, 50));
            // A Cx of -20 pF is read as inductive. The label becomes Lxp, and at 50 Hz the unit is
            // kH.
            Assert.Equal("Lxp:", Find<Label>(res, "LL1").Text);
            Assert.Equal("kH", Find<Label>(res, "LL1Unit").Text);
        }
    }

    [Fact]
    public void MainResults_ShowsTheOilCorrectedTanDeltaAndGreysOutOnNewSettings()
    {
        var sim = DeviceControl_Sim.GetInstance();
        sim.SetDevice(CAPOTypes.eTypes.CAPO25);
        // Factor2 gives a correction factor of 2 at every temperature, so the corrected value is
        // easy to predict.
        sim.OilCorrTab = new Factor2();
        using (var form = new Form { ClientSize = new Size(320, 240) })
        {
            var res = new ucMainResults();
            form.Controls.Add(res);
            form.Show();
            res.Init(sim);
            res.ShowSpecial(true, false, 0, 0);
            res.ActTemp = 40;
            res.NewResults(Result(1e-9f, 0.01f, 50));
            var aux = Find<Label>(res, "LL2Aux");
            Assert.True(aux.Visible);
            // With the oil table on through ShowSpecial and a temperature of 40, the measured tanδ
            // 0.01 divided by the factor 2 gives the shown 0.00500.
            Assert.Equal("@ϑ 0.00500 ", aux.Text);

            // no temperature: no corrected value
            res.ActTemp = float.NaN;
            // With a NaN temperature no factor is applied, and the aux line shows the placeholder
            // "-.--".
            res.NewResults(Result(1e-9f, 0.01f, 50));
            Assert.Equal("@ϑ  -.--", aux.Text);
        }
    }

    /// <summary>
    /// A tap on the temperature value opens the keypad; the typed temperature is the one the results take
    /// (the oil/temperature correction, the stored result).
    /// </summary>
    [Fact]
    public void MainResults_TapOnTemperatureOpensTheKeypadAndTakesTheTypedValue()
    {
        var sim = DeviceControl_Sim.GetInstance();
        sim.SetDevice(CAPOTypes.eTypes.CAPO25);
        using (var form = new Form { ClientSize = new Size(320, 240) })
        using (var answer = new Timer { Interval = 100 })
        {
            var res = new ucMainResults();
            form.Controls.Add(res);
            form.Show();
            res.Init(sim);
            Pump();
            // the operator types 25 on the keypad and confirms it
            answer.Tick += (s, e) =>
            {
                // The timer ticks every 100 ms until a visible NumericInput is open. Setting
                // DialogResult to OK then closes the modal keypad, and the blocked Click below
                // returns.
                var keypad = Application.OpenForms.OfType<Peldetix.Library.CE.Controls.SIPTR.NumericInput>().FirstOrDefault(f => f.Visible);
                if (keypad == null) return;
                answer.Stop();
                Find<TextBox>(keypad, "textBox1").Text = "25";
                keypad.DialogResult = DialogResult.OK;
            };
            // Started before the click, because the click blocks in the keypad's modal loop;
            // WinForms timer ticks are still handled inside that loop.
            answer.Start();
            Click(Find<Label>(res, "LR5Value"));
            // After the keypad closes, ActTemp holds the typed 25, so the typed value reaches the
            // results view.
            Assert.Equal(25f, res.ActTemp);
        }
    }

    /// <summary>
    /// Oil table for the tests: factor 2 at any temperature, always in range and loaded, with an
    /// empty file name.
    /// </summary>
    class Factor2 : IOilCorrectionTable
    {
        public string Filename { get { return ""; } }
        public string Caption { get { return "x2"; } }
        public float GetFactor(float x) { return 2; }
        public bool isInRange(float temp) { return true; }
        public bool isLoaded { get { return true; } }
        public void LoadTable() { }
    }
}
