/*
 * Drives the library's forms the way an operator would. Each test opens a form or a modal dialog.
 * For the modal ones, a DialogCloser created just before the blocking call finds the dialog among
 * the open forms and clicks a button or sets DialogResult, so the call returns to the assertions.
 * FormHelp.Find locates controls by name anywhere in a form's control tree, and the private
 * Visible helper also checks that the button is shown before it is clicked. MessageBox1
 * redirection is attached and detached around the calls that need it, so later message boxes open
 * as real windows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Controls;
using Peldetix.Library.CE.Controls.SIPTR;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.Settings;
using Xunit;
using ColorDialog = Peldetix.Library.CE.Forms.ColorDialog;
using StatusBar = Peldetix.Library.CE.StatusBar;

namespace LibraryCE.Tests
{
    /// <summary>
    /// Die Formulare der Bibliothek öffnen unter Xvfb; modale Fenster werden über ihre Knöpfe
    /// bzw. DialogResult geschlossen, wie ein Bediener es täte.
    /// </summary>
    public class FormsTests
    {
        /// <summary>
        /// Minimal row type for FormSelector: ToString gives Name, and the test identifies the
        /// selected item by that Name.
        /// </summary>
        private sealed class Item : IFormSelector
        {
            public string Name;
            public override string ToString() { return Name; }
        }

        /// <summary>
        /// Fails the test if the named button is missing or hidden, so a click is never sent to a
        /// button the operator could not see.
        /// </summary>
        private static Button Visible(Form f, string name)
        {
            Button b = FormHelp.Find<Button>(f, name);
            Assert.NotNull(b);
            Assert.True(b.Visible);
            return b;
        }

        [Fact]
        public void MessageBoxes_StatusAndPopUp_Open()
        {
            // MessageBox1: Umleitung (andere DLLs) und das echte Fenster.
            var redirected = new List<string>();
            // Collects "title|message" pairs. While this handler is attached, the next assertion
            // expects Show to return at once with No, the Button2 default of YesNo, without
            // opening a window.
            MessageBox1.delRedirectedMessage handler = (t, m) => redirected.Add(t + "|" + m);
            MessageBox1.RedirectMessage += handler;
            Assert.Equal(DialogResult.No, MessageBox1.Show("Delete?", "Archive", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2));
            Assert.Equal(new[] { "Archive|Delete?" }, redirected);
            // Detached before the next call so that Show opens the real window, which the
            // DialogCloser then has to close.
            MessageBox1.RedirectMessage -= handler;
            // Matches the window by the caption passed to Show; setting DialogResult ends the
            // modal loop, and a non-null Seen proves a window really appeared.
            using (var closer = new DialogCloser(f => f.Text == "Archive", f => f.DialogResult = DialogResult.OK))
            {
                MessageBox1.Show("Saved", "Archive");
                Assert.NotNull(closer.Seen);
            }

            // MessageBox2: eigenes Fenster mit Ja/Nein; "Nein" ist der rechte Knopf.
            using (var closer = DialogCloser.For<MessageBox2>(f => Visible(f, "btnRight").PerformClick()))
            {
                // For YesNo the right-hand button answers No.
                Assert.Equal(DialogResult.No, MessageBox2.Show("Measurement", "Save the result?", MessageBoxButtons.YesNo));
                // ActualMessage still holds the text of the last box after it has closed.
                Assert.Equal("Save the result?", MessageBox2.ActualMessage);
            }
            // With no button set given, the centre button is expected to answer OK.
            using (DialogCloser.For<MessageBox2>(f => Visible(f, "btnCenter").PerformClick()))
                Assert.Equal(DialogResult.OK, MessageBox2.Show("Done", "Result saved"));

            // StatusForm: Fortschritt mit Abbruch.
            using (var sf = new StatusForm("Abort"))
            {
                // Show is non-modal and returns immediately, so the form is driven by direct calls
                // and DoEvents instead of a DialogCloser.
                sf.Show("Printing", "Page 1", true);
                Assert.True(sf.Visible);
                sf.UpdateShow("Page 2");
                Application.DoEvents();
                Visible(sf, "btnAbort").PerformClick();
                // The Abort click is expected to set Status to Break without closing the form,
                // which is why Close follows explicitly.
                Assert.Equal(StatusForm.DialogStatus.Break, sf.Status);
                sf.Close();
            }

            // PopUpForm in der Bildschirmmitte, PopUpButtons als Auswahl.
            using (var pop = new PopUpForm())
            {
                pop.Size = new Size(200, 100);
                pop.StartPosition = PopUpForm.eStartPosition.CenterScreen;
                pop.Show();
                Application.DoEvents();
                // CenterScreen centres horizontally: with a width of 200 the left edge is half the
                // screen width minus 100, e.g. 800 pixels wide gives 300.
                Assert.Equal(WinCE.ScreenWidth / 2 - 100, pop.Left);
                pop.Close();
            }
            // Clicks the second button; ShowForm is expected to return its zero-based index, 1.
            using (DialogCloser.For<PopUpButtons>(f => f.Buttons[1].PerformClick()))
                Assert.Equal(1, PopUpButtons.ShowForm(null, "New", new[] { "New transformer", "Load from archive" }));

            // Statusleiste mit zeitweisem Text.
            using (var host = new Form())
            {
                var bar = new StatusBar();
                host.Controls.Add(bar);
                bar.Panels.Add("ready");
                // Add returns the new panel's index; this panel gets a fixed width of 30, checked
                // below through BoundsFrame.
                int mux = bar.Panels.Add("", 30);
                host.Show();
                // The temporary text lasts 200 ms. WaitFor pumps messages so the restoring timer
                // can fire, and allows up to 3 s for panel 0 to show "ready" again.
                bar.ShowText(0, "Saving", 200);
                Assert.Equal("Saving", bar.Panels[0].Text);
                Assert.True(FormHelp.WaitFor(() => bar.Panels[0].Text == "ready", 3000));
                Assert.Equal(30, bar.Panels[mux].BoundsFrame.Width);
                host.Close();
            }
        }

        [Fact]
        public void SettingsForms_Open()
        {
            // ClockSetting: Texte und Anordnung aus ihrer .resx.
            using (var clock = new ClockSetting())
            {
                // Shown and pumped once so the texts and layout from the resources are applied
                // before they are checked.
                clock.Show();
                Application.DoEvents();
                Assert.Equal("Date / Time", clock.Text);
                Button set = FormHelp.Find<Button>(clock, "btnSet");
                Assert.Equal("Set", set.Text);
                Assert.True(set.Width > 0);
                // Clicking Set is expected to set DialogResult to OK even though the form was
                // shown non-modally.
                set.PerformClick();
                Assert.Equal(DialogResult.OK, clock.DialogResult);
            }

            // ColorDialog: Werte der Regler, Auswahl übernehmen.
            using (var cd = new ColorDialog())
            {
                cd.SelectedColor = Color.FromArgb(255, 0, 0);
                using (DialogCloser.For<ColorDialog>(f => Visible(f, "btnOK").PerformClick()))
                    Assert.Equal(DialogResult.OK, cd.ShowDialog());
                // ToArgb compares only the colour value, not how the Color instance was created.
                Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), cd.SelectedColor.ToArgb());
            }

            // StringViewer2 zeigt Text mit Zeilenumbrüchen.
            string shown = null;
            // The text is read inside the action, while the dialog is still open, then the dialog
            // is closed.
            using (var closer = new DialogCloser(f => f.Text == "SysInfo", f => { shown = FormHelp.Find<TextBox>(f, "txtInfo").Text; f.Close(); }))
                StringViewer2.ShowDialog("SysInfo", @"Line1\r\nLine2");
            // The argument was a verbatim string holding a backslash, r, backslash, n as plain
            // characters; the expected value has a real CR LF, so the viewer must turn those
            // sequences into line breaks.
            Assert.Equal("Line1\r\nLine2", shown);

            // StringSaver schreibt auf den "USB-Stick".
            using (var dir = new TempDir())
            {
                // "4711" is passed as an identifier that the assertion below expects to find in
                // the returned file name.
                string file = StringSaver.SaveString(dir.Path, "Logs", StringSaver.FileNameLogFile, "log text", false, "4711");
                Assert.True(File.Exists(file));
                Assert.Contains("LogFile_4711_", file);
                // TrimEnd allows a line break written after the text.
                Assert.Equal("log text", File.ReadAllText(file).TrimEnd());
            }

            // FormSelector: die letzte Zeile ist vorgewählt.
            var sel = new FormSelector<Item>(() => new List<Item> { new Item { Name = "3.0.0.0" }, new Item { Name = "3.1.0.0" } });
            // The install button accepts the preselected row, which is expected to be the last
            // item returned by the factory.
            using (DialogCloser.For<FormSelector<Item>>(f => FormHelp.Find<Button>(f, "btnInstall").PerformClick()))
                Assert.Equal("3.1.0.0", sel.Select().Name);
            // sel is not in a using block, so it is disposed explicitly.
            sel.Dispose();

            // Bediener wählen.
            using (var eo = new EnterOperator("Operator", "OK", "", ""))
            {
                // The list is filled before ShowDialog, so the dialog starts with these entries.
                eo.cbxOperators.Items.AddRange(new object[] { "Miller", "Smith" });
                using (DialogCloser.For<EnterOperator>(f => f.DialogResult = DialogResult.OK))
                    Assert.Equal(DialogResult.OK, eo.ShowDialog());
                // Without an explicit pick, the first entry is expected to be the selected
                // operator.
                Assert.Equal("Miller", eo.SelectedOperator);
            }
        }

        /// <summary>
        /// Die Bildschirmtastaturen (SIP) öffnen mit ihren Tastaturbildern aus den .resx der
        /// Bibliothek (Platzhalter).
        /// </summary>
        [Fact]
        public void KeyboardForms_LoadTheirImages()
        {
            // Covers the numeric, numeric-with-units and alphanumeric keyboards from both
            // namespaces. Each image must already be loaded at construction, before Show.
            foreach (Form sip in new Form[] {
                new Peldetix.Library.CE.SIP.SIPNumeric(), new Peldetix.Library.CE.SIP.SIPNumericUnits(), new Peldetix.Library.CE.SIP.SIPAlphanumeric(),
                new Peldetix.Library.CE.SIP.WR.SIPNumeric(), new Peldetix.Library.CE.SIP.WR.SIPNumericUnits(), new Peldetix.Library.CE.SIP.WR.SIPAlphanumeric() })
            {
                PictureBox pic = FormHelp.Find<PictureBox>(sip, "picKeyboard");
                Assert.NotNull(pic);
                Assert.NotNull(pic.Image);
                sip.Show();
                Application.DoEvents();
                // Disposed inside the loop because the forms are not in using blocks.
                sip.Dispose();
            }
        }

        [Fact]
        public void InputForms_ReturnTheEntry()
        {
            // TextInput: Text eingeben, OK.
            using (DialogCloser.For<TextInput>(f => { FormHelp.Find<TextBox>(f, "textBox1").Text = "Trafo 1"; f.DialogResult = DialogResult.OK; }))
                Assert.Equal("Trafo 1", TextInput.Input("Name", "old"));
            // Abbrechen lässt den alten Text.
            using (DialogCloser.For<TextInput>(f => f.DialogResult = DialogResult.Cancel))
                Assert.Equal("old", TextInput.Input("Name", "old"));

            // NumericInput: eine Zahl im Bereich wird angenommen.
            using (DialogCloser.For<NumericInput>(f => { FormHelp.Find<TextBox>(f, "textBox1").Text = "42.5"; f.DialogResult = DialogResult.OK; }))
                Assert.Equal("42.5", NumericInput.Input("Voltage", "0", 0f, 100f));

            // TextBox2 öffnet das passende Eingabefenster und meldet die Änderung.
            var tb = new TextBox2();
            // NumericInt validation makes Activate open a NumericInput rather than a TextInput,
            // which is the type the closer below waits for.
            tb.Validation = SipEnums.eValidation.NumericInt;
            bool changed = false;
            tb.TextChangedSIP += delegate { changed = true; };
            var panel = new Panel();
            // The panel must be disabled while the input window is open (asserted inside the
            // closer's action) and enabled again afterwards.
            tb.DisableControl = panel;
            using (DialogCloser.For<NumericInput>(f => { Assert.False(panel.Enabled); FormHelp.Find<TextBox>(f, "textBox1").Text = "7"; f.DialogResult = DialogResult.OK; }))
                tb.Activate();
            Assert.Equal("7", tb.Text);
            // TextChangedSIP is expected to fire once the entry has been taken over into Text.
            Assert.True(changed);
            Assert.True(panel.Enabled);
        }

        /// <summary>
        /// Umgeleitet (Fernsteuerung) gibt MessageBox1 die Antwort des vorgewählten Knopfs, auch
        /// bei Wiederholen/Abbrechen (FirmwareUpdate.Run ohne Stick) und Ja/Nein/Abbrechen.
        /// </summary>
        [Fact]
        public void MessageBox1_Redirected_AnswersWithTheDefaultButton()
        {
            // Only the subscription matters here; the handler itself does nothing.
            MessageBox1.delRedirectedMessage handler = (t, m) => { };
            MessageBox1.RedirectMessage += handler;
            // finally detaches the static event even if an assertion fails, so other tests still
            // get real windows.
            try
            {
                // RetryCancel with Button2 as the default is expected to answer Cancel; on the
                // next line YesNoCancel with Button2 answers No.
                Assert.Equal(DialogResult.Cancel, MessageBox1.Show("Connect the USB stick", "Update", MessageBoxButtons.RetryCancel, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2));
                Assert.Equal(DialogResult.No, MessageBox1.Show("Save?", "Archive", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2));
            }
            finally
            {
                MessageBox1.RedirectMessage -= handler;
            }
        }
    }
}
