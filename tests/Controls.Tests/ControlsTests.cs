/*
 * Tests the Peldetix ObjectChanger, ArrowCombo, AdvSmartGrid and TimeClock controls. Modal value
 * popups are answered by a 50 ms WinForms timer that finds the open PopupChanger in
 * Application.OpenForms, because the click that opens the popup does not return until the popup
 * closes. Grid clicks call SmartGrid's protected OnMouseUp with points worked out from the
 * 17-pixel header and row heights. Rows are sorted in the DataRow array the grid holds as
 * DataSource, and the tests read the order back from it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Peldetix.Controls;
using Peldetix.Library.CE.Misc;
using Resco.Controls.SmartGrid;
using Xunit;

public class ControlsTests
{
    private class Cap : ICaption
    {
        public Cap(string c) { Caption = c; }
        public string Caption { get; private set; }
        public object tag { get; set; }
        public override string ToString() { return Caption; }
    }

    /// <summary>
    /// Clicks the button of the open value popup that shows text (or closes it with Cancel when
    /// text is null), once the popup is up; records which button was marked as the current one.
    /// </summary>
    private static Timer AnswerPopup(string text, List<string> marked)
    {
        // Each tick runs inside the popup's modal loop, which the caller's click starts; the
        // caller disposes the timer with using once the click returns.
        var t = new Timer { Interval = 50 };
        t.Tick += delegate
        {
            PopupChanger popup = Application.OpenForms.OfType<PopupChanger>().FirstOrDefault();
            if (popup == null || !popup.Visible) return;
            t.Stop();
            VistaButton[] buttons = popup.Controls.OfType<VistaButton>().ToArray();
            // Marked buttons are recorded before any answer, so they show which value the popup
            // marked as the current one when it opened.
            marked.AddRange(buttons.Where(b => b.Checked).Select(b => b.TextDefault));
            if (text == null)
                popup.DialogResult = DialogResult.Cancel;
            else
                Ui.Click(buttons.First(b => b.TextDefault == text));
        };
        t.Start();
        return t;
    }

    [Fact]
    public void ObjectChangerPicksAValueInItsPopup()
    {
        TestConfig.Use();
        var values = new ICaption[] { new Cap("10 V"), new Cap("40 V"), new Cap("100 V") };
        var changes = new List<Tuple<ICaption, bool>>();
        var marked = new List<string>();
        using (var oc = new ObjectChanger())
        {
            // values[1] is the current value, so the popup marks "40 V" when it opens.
            oc.SetValues(values, values[1]);
            oc.ValueChanged += (o, changed) => changes.Add(Tuple.Create(o, changed));

            using (AnswerPopup("100 V", marked))
                Ui.Click(oc);

            Assert.Same(values[2], oc.ActualValue);
            Assert.Equal("100 V", oc.TextDefault);
            Assert.Equal(new[] { "40 V" }, marked);
            // Exactly one ValueChanged, with the picked value and true.
            Assert.Equal(Tuple.Create(values[2], true), changes.Single());

            // closing the popup without a choice keeps the value
            using (AnswerPopup(null, marked))
                Ui.Click(oc);
            Assert.Same(values[2], oc.ActualValue);
            // A cancelled popup raises no ValueChanged, so there is still only the one change from
            // before.
            Assert.Single(changes);
        }
    }

    [Fact]
    public void ArrowComboStepsThroughItsItems()
    {
        using (var ac = new ArrowCombo())
        {
            ac.Items.AddRange(new object[] { 1.0, 2.5, 10.0 });
            ac.UserFormat = o => string.Format("{0:F1} V", o);
            ac.SelectedIndex = 0;
            int events = 0;
            ac.SelectedValueChanged += (s, e) => events++;
            Control next = ac.Controls["btnNext"], prev = ac.Controls["btnPrev"], label = ac.Controls["lblVoltageCurrent"];
            // Index 0 is the first item, so the previous arrow starts disabled.
            Assert.False(prev.Enabled);

            Ui.Click(next);
            Assert.Equal(2.5, ac.SelectedItem);
            Assert.Equal("2.5 V", label.Text);
            Assert.True(prev.Enabled && next.Enabled);

            Ui.Click(next);
            Assert.Equal(2, ac.SelectedIndex);
            Assert.False(next.Enabled);

            Ui.Click(prev);
            Assert.Equal(1, ac.SelectedIndex);
            // Three clicks gave three SelectedValueChanged events; the first SelectedIndex was set
            // before the handler was attached, so it is not counted.
            Assert.Equal(3, events);

            // a disabled combo has no arrows
            ac.Enabled = false;
            Assert.False(prev.Enabled || next.Enabled);
            // Setting SelectedItem from code still updates the label while the combo is disabled.
            ac.SelectedItem = 10.0;
            Assert.Equal("10.0 V", label.Text);
        }
    }

    private static void MouseUp(Control c, int x, int y)
    {
        typeof(SmartGrid).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(c, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
    }

    [Fact]
    public void AdvSmartGridSortsByTheClickedColumn()
    {
        var t = new DataTable();
        t.Columns.Add("Name");
        t.Columns.Add("Volt", typeof(double));
        t.Rows.Add("b", 10.0);
        t.Rows.Add("a", 30.0);
        t.Rows.Add("c", 20.0);
        using (var grid = new AdvSmartGrid { Width = 200, Height = 120, ColumnHeaderHeight = 17, RowHeight = 17 })
        {
            var cName = new Column { Name = "Name", DataMember = "Name", HeaderText = "Name", Width = 100 };
            var cVolt = new Column { Name = "Volt", DataMember = "Volt", HeaderText = "U", Width = 100 };
            grid.Columns.Add(cName);
            grid.Columns.Add(cVolt);
            grid.SetDataMembers(new AdvSmartGrid.DataMemberColumn(cName), new AdvSmartGrid.DataMemberColumn(cVolt));
            // Joins the Name of each row in the order the grid holds them, e.g. "abc".
            Func<string> order = () => string.Concat(((DataRow[])grid.DataSource).Select(r => r["Name"]));

            grid.DataSource = t.Select();
            // The table holds b, a, c, yet the grid shows a, b, c, so setting DataSource sorts
            // ascending by the first data-member column.
            Assert.Equal("abc", order());

            // y = 17 (header) + 17 (first row) + 5 falls in the second row, which is "b" in the
            // order a, b, c.
            MouseUp(grid, 10, 17 + 17 + 5);           // a click on the second row selects it
            Assert.Equal("b", grid.SelectedRow["Name"]);

            // x = 150 is in the second 100-pixel column, and y = 5 is in the header. Ascending
            // voltages 10, 20, 30 give b, c, a, and the selection is cleared.
            MouseUp(grid, 150, 5);                    // header "U": ascending by voltage
            Assert.Equal("bca", order());
            Assert.Equal(0, grid.NumOfSelected);
            // The same header again reverses the order: 30, 20, 10 gives a, c, b.
            MouseUp(grid, 150, 5);                    // again: descending
            Assert.Equal("acb", order());
            // x = 50 is in the Name column, and a change to another column sorts ascending.
            MouseUp(grid, 50, 5);                     // header "Name": ascending by name
            Assert.Equal("abc", order());
        }
    }

    [Fact]
    public void AdvSmartGridSortsRowsWithoutAValueFirst()
    {
        var t = new DataTable();
        t.Columns.Add("Name");
        t.Columns.Add("Volt", typeof(double));
        t.Rows.Add("b", 10.0);
        t.Rows.Add("a", DBNull.Value);
        t.Rows.Add("c", 5.0);
        using (var grid = new AdvSmartGrid { Width = 200, Height = 120, ColumnHeaderHeight = 17, RowHeight = 17 })
        {
            var cVolt = new Column { Name = "Volt", DataMember = "Volt", HeaderText = "U", Width = 100 };
            grid.Columns.Add(cVolt);
            grid.SetDataMembers(new AdvSmartGrid.DataMemberColumn(cVolt));
            grid.DataSource = t.Select();
            // The DBNull row "a" sorts ahead of 5.0 ("c") and 10.0 ("b").
            Assert.Equal("acb", string.Concat(((DataRow[])grid.DataSource).Select(r => r["Name"])));
        }
    }

    [Fact]
    public void TimeClockFollowsTheTimeFormat()
    {
        // The static config is cleared, so the clock starts with no settings and shows blank
        // fields.
        Peldetix.Library.CE.Settings.Config._config = null;
        using (var form = new Form())
        using (var clock = new TimeClock())
        {
            form.Controls.Add(clock);
            Control hh = clock.Controls["lblClockhh"], mm = clock.Controls["lblClockmm"], am = clock.Controls["lblAm"];
            // Pumps messages for 1.3 s, so the clock gets to update while no config is set.
            DateTime until = DateTime.Now.AddMilliseconds(1300);
            Ui.Pump(() => DateTime.Now > until);
            Assert.Equal("", hh.Text);                // no settings yet: blank

            TestConfig cfg = TestConfig.Use();
            cfg._UserDateTimeFormat.Value = 1;        // 12 hours
            // Waits until the clock has filled in the hour under the 12-hour setting; the AM/PM
            // label then follows the current hour.
            Ui.Pump(() => hh.Text != "");
            Assert.Equal(DateTime.Now.ToString("hh"), hh.Text);
            Assert.Equal(DateTime.Now.ToString("mm"), mm.Text);
            Assert.Equal(DateTime.Now.Hour < 12 ? "AM" : "PM", am.Text);

            cfg._UserDateTimeFormat.Value = 0;        // 24 hours
            // The cleared AM/PM label shows that the 24-hour setting is in use, and the hour then
            // uses "HH".
            Ui.Pump(() => am.Text == "");
            Assert.Equal(DateTime.Now.ToString("HH"), hh.Text);
        }
    }
}
