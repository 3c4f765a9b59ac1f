/*
 * Drives the running firmware's Setup dialog, service codes and battery handling as an operator or
 * the power controller would, then checks the stored config and the visible UI. Dialog tests start
 * the opening click with App.Begin, get the form with App.Dialog, change its controls inside
 * App.Ui, close it with OK and then call App.End. Each test puts back what it changed in a finally
 * block (config values, the setup tab, mains power), because App.Main and Config.GetInstance are
 * also used by the other tests.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Peldetix.Firmware;
using Peldetix.Firmware.Capo;
using Peldetix.Firmware.CTD.Settings;
using Peldetix.Library.CE.Settings;
using Config = Peldetix.Firmware.Config;
using Peldetix.Library.CTD;
using Peldetix.Library.CTD.DeviceControl;
using Xunit;

namespace FirmwareCapo.Tests
{
    public class SetupServiceTests
    {
        /// <summary>
        /// Setup: the Capo options page switches the display to power factor, OK stores the settings (capo.cfg).
        /// </summary>
        [Fact]
        public void Setup_OptionsAndOk_StoreConfig()
        {
            Main m = App.Main;
            Config cfg = Config.GetInstance;
            // The click is started with App.Begin so the test can reach the dialog it opens;
            // App.End below waits for that click to return after OK.
            IAsyncResult r = App.Begin(() => App.Click(App.Find(m, "btnSetup")));
            Setup s = App.Dialog<Setup>();
            App.Ui(() =>
            {
                ((ComboBox)App.Find(s, "cbxDisFactor")).SelectedIndex = 1;
                ((CheckBox)App.Find(s, "ckbOperatorQueryPowerOn")).Checked = true;
                App.Click(App.Find(s, "btnOK"));
            });
            App.End(r);
            try
            {
                // Index 1 of cbxDisFactor is expected to give power factor display, stored in
                // capo.cfg as ShowPowerFactor=1; the operator-query checkbox is stored under the
                // key AskOperatorPowerUp.
                Assert.True(cfg.bShow_PF);
                string file = File.ReadAllText(Path.Combine(App.FlashDisk, "Config/capo.cfg"));
                Assert.Contains("ShowPowerFactor=1", file);
                Assert.Contains("AskOperatorPowerUp=True", file);
            }
            finally
            {
                // Restores tan delta display and no operator query, and saves them, so capo.cfg
                // holds these values again for later tests.
                cfg.ShowPowerFactor.Value = Config.DisplayMode.tand;
                cfg.AskOperatorPowerOn.Value = false;
                cfg.Save();
            }
        }

        /// <summary>
        /// Operators: deleting a stored operator takes it out of the list, and the dialog closes with OK.
        /// </summary>
        [Fact]
        public void Setup_OperatorDelete_RemovesTheOperator()
        {
            // AcceptChanges marks the new row as stored before Setup reads the operator list.
            App.Ui(() => { Setup.Operators.Operator.AddOperatorRow("Anna", "Berg"); Setup.Operators.Operator.AcceptChanges(); });
            IAsyncResult r = App.Begin(() => App.Click(App.Find(App.Main, "btnSetup")));
            Setup s = App.Dialog<Setup>();
            ListBox lbx = (ListBox)App.Find(s, "lbxOperators");
            try
            {
                App.Ui(() =>
                {
                    Tab(s, "tpgOperators");
                    // The operator just added is taken to be the last entry of the list.
                    lbx.SelectedIndex = lbx.Items.Count - 1;
                    App.Click((Button)App.Field(s, "btnOperatorDelete"));
                });
                // The list items are read on the UI thread as strings of first and last name.
                Assert.DoesNotContain("Anna Berg", App.Ui(() => lbx.Items.Cast<string>().ToArray()));
            }
            finally
            {
                // The setup form is kept: it opens again on the general tab, as the other tests expect.
                App.Ui(() => { Tab(s, "tpgGeneral"); App.Click(App.Find(s, "btnOK")); });
                App.End(r);
            }
        }

        /// <summary>
        /// Switches the Setup form's tab control to the page held in the named private field.
        /// </summary>
        static void Tab(Setup s, string page)
        {
            ((Resco.Controls.CommonControls.TabControl)App.Field(s, "tabSetup")).SelectedTab = (Resco.Controls.CommonControls.TabPage)App.Field(s, page);
        }

        /// <summary>
        /// Service codes: a known code runs its action (125 "Show Series Value", confirmed with its default answer Yes,
        /// switches the series values on); an unknown code finds nothing.
        /// </summary>
        [Fact]
        public void ServiceCode_RunsTheCodesAction()
        {
            App.Main.ToString();
            Config cfg = Config.GetInstance;
            // An instance is created before AllSC, a private static field, is read through
            // reflection.
            new ServiceCode();
            ServiceCodeItem[] all = (ServiceCodeItem[])typeof(ServiceCode).GetField("AllSC", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null);
            // A code with no entry in the table gives null.
            Assert.Null(ServiceCodeBase.Scan("7777", all));
            cfg.ShowSeriesValue.Value = false;
            try
            {
                // While Redirect is in use, no box is shown and the confirmation's title and text
                // are kept, so the action goes ahead with its default answer.
                using (Redirect r = new Redirect())
                {
                    DialogResult res = App.Ui(() => ServiceCodeBase.Scan("125", all).Execute());
                    Assert.Equal(DialogResult.OK, res);
                    Assert.Contains("Show Series Value", r.All);
                }
                // Checked after Redirect is disposed, so the message boxes behave normally again.
                Assert.True(cfg.ShowSeriesValue.Value);
            }
            finally
            {
                cfg.ShowSeriesValue.Value = false;
            }
        }

        /// <summary>
        /// Battery: "low battery" from the OOC controller starts the shutdown count-down warning; back on mains it is
        /// withdrawn.
        /// </summary>
        [Fact]
        public void LowBattery_WarnsWithCountDown()
        {
            Main m = App.Main;
            // The warning box is read from a private field of the main form.
            BatteryLowMessage box = (BatteryLowMessage)App.Field(m, "_batteryMsg");
            try
            {
                Send(m, GotResultEventArgsOOC.ePowerOperation.LowBattery);
                Assert.True(App.WaitFor(() => App.Ui(() => box.Visible), 8000));
                Label counter = (Label)App.Field(box, "lblCounter");
                Assert.Matches(@"^\d+ s$", App.Ui(() => counter.Text));
                // The count-down must lie between 40 and 60 s, which allows for seconds passed
                // while waiting for the box.
                Assert.InRange(int.Parse(App.Ui(() => counter.Text).Split(' ')[0]), 40, 60);
            }
            finally
            {
                // Mains is sent in finally, so the warning is withdrawn even when an assertion
                // above fails.
                Send(m, GotResultEventArgsOOC.ePowerOperation.Mains);
            }
            Assert.True(App.WaitFor(() => !App.Ui(() => box.Visible), 3000));
            // Back on mains, the low-battery tick counter is expected to be reset to zero.
            Assert.Equal(0, (int)App.Field(m, "_lowBatteryTick"));
        }

        static void Send(Main m, GotResultEventArgsOOC.ePowerOperation op)
        {
            GotResultEventArgsOOC oo = new GotResultEventArgsOOC();
            oo.Operation = op;
            // Posts the power event as DataOOCResults through the device control's message handler
            // under the current major state, then makes a round trip through the UI thread before
            // returning.
            m.DC.MsgHandler.SendMessage(CAPOMessage.DataOOCResults, CAPOMessage.DataOOCResults.Cat, m.DC.ActState.Major, oo);
            App.Ui(() => 0);
        }
    }
}
