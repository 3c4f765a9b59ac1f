/*
 * Drives the remote application's main window end to end against a TRMark2Remote instrument that
 * runs on the far side of a PtyPort. Each test gets its own data folder, which Config points at
 * before Main opens, so the archive starts empty. The constructor opens a connected Main, and
 * Dispose closes it, frees the port and deletes the folder. Tests find controls and private
 * handlers by name through Ui.Field and Ui.Call. Windows that open during an action are answered
 * by a ModalWindows scope, either with a fixed result or with a callback, and their texts are
 * checked afterwards. NewProfile is the shared way to get a transformer, and instrument.Commands
 * records what reached the device.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Peldetix.DataAdapter;
using Peldetix.Toolbox.RemoteApp;
using Peldetix.Toolbox.RemoteApp.Remote;
using Peldetix.Toolbox.RemoteApp.Remote.DataAdapters;
using Peldetix.Toolbox.RemoteApp.Remote.Drivers;
using Peldetix.Toolbox.RemoteApp.Remote.Drivers.Base;
using Xunit;

/// <summary>
/// The RemoteApp (044) with a TR Mark II on its port: the main window connects the device it was
/// started with and keeps transformer profiles, checks and measurements in its archive folder.
/// </summary>
public sealed class RemoteAppTests : IDisposable
{
    /// <summary>
    /// The device side of the port. Tests read its Commands log and change its Device settings, for
    /// example the firmware version.
    /// </summary>
    readonly TRMark2Remote instrument = new TRMark2Remote();
    /// <summary>
    /// A GUID in the name keeps archives from other tests or runs out of this folder; Dispose
    /// deletes it recursively.
    /// </summary>
    readonly string dataDir = Path.Combine(Path.GetTempPath(), "remoteapp-" + Guid.NewGuid().ToString("N"));
    readonly PtyPort port;
    /// <summary>
    /// Not readonly because SaveWritesTheArchiveThatTheNextStartLoads closes this window and opens
    /// a new one.
    /// </summary>
    Main main;

    public RemoteAppTests()
    {
        // Fixes the language of the dialog texts that the asserts compare word for word, such as
        // the firmware refusal.
        Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
        // Set before any Main exists, so the window opened next reads and writes its archive in
        // dataDir and nowhere else.
        Config.getInstance().DataBaseFolder = dataDir;
        // The port must exist before Open because NetDCU needs its PortName; the lambda runs the
        // instrument on the other end.
        port = new PtyPort(p => instrument.Run(p));
        main = Open();
    }

    Main Open()
    {
        // The main window connects through this driver when it starts, which is why
        // StartConnectsTheTRMarkIIOnTheGivenPort finds GS already sent.
        NetDCU driver = new NetDCU { PortName = port.PortName };
        Main m = new Main(driver, new TRSpyMark2());
        m.Show();
        // Lets pending UI work run, so the connection's effects on the buttons are visible before
        // the first assert.
        Ui.Pump();
        return m;
    }

    public void Dispose()
    {
        // Closing asks a question (the Warning in FailedSaveIsReportedAndKeepsTheWindowOpen, where
        // Yes leads to a save); No lets the window close without saving.
        using (new ModalWindows(DialogResult.No))
            main.Close();
        main.Dispose();
        port.Dispose();
        // The recursive delete also removes the key folders and spreadsheet files that some tests
        // write under dataDir.
        if (Directory.Exists(dataDir))
            Directory.Delete(dataDir, true);
    }

    /// <summary>
    /// Looks up one of the window's private fields by name, so renaming a control in Main breaks
    /// these tests at run time, not at compile time.
    /// </summary>
    T Field<T>(string name)
    {
        return Ui.Field<T>(main, name);
    }

    /// <summary>
    /// CurrentTransformer is a non-public instance property of Main, so it is read by reflection;
    /// it is the transformer the window currently shows.
    /// </summary>
    Transformer CurrentTransformer
    {
        get { return (Transformer)main.GetType().GetProperty("CurrentTransformer", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(main); }
    }

    /// <summary>Adds a profile through "New" (quick setup) and returns its transformer.</summary>
    Transformer NewProfile(string name, string type = "Dyn5", string lastTap = "5")
    {
        // The callback fills the quick setup form with the type, name and last tap and presses
        // Finish. The form opens modally from the click inside the using, and the scope hands it
        // to the callback.
        using (new ModalWindows(f =>
        {
            LibMain.ProfilIdentificationExt id = Ui.Field<LibMain.ProfilIdentificationExt>(f, "profilIdentification");
            id.TrafoType = type;
            Ui.Field<TextEdit>(id, "txtName").Text = name;
            // The default of 5 gives five primary taps, which the tap wizard tests rely on when
            // they expect five Unom values.
            Ui.Field<TextEdit>(f, "txtLastTap").Text = lastTap;
            Ui.Field<SimpleButton>(f, "btnFinish").PerformClick();
        }))
        {
            // The click must happen inside the using, otherwise the quick setup form would open
            // without the callback to fill it.
            Field<SimpleButton>("btnNewProfil").PerformClick();
        }
        // The finished profile becomes the current one, which the profile chooser shows by its
        // Guid.
        return CurrentTransformer;
    }

    [Fact]
    public void StartConnectsTheTRMarkIIOnTheGivenPort()
    {
        // After start the device counts as connected: Connect is disabled, Disconnect and sync are
        // enabled, and GS was sent while connecting.
        Assert.False(Field<BarButtonItem>("btnConnect").Enabled);
        Assert.True(Field<BarButtonItem>("btnDisconnect").Enabled);
        Assert.True(Field<BarButtonItem>("mnuDeviceSync").Enabled);
        Assert.Contains("GS", instrument.Commands);

        // Disconnecting swaps the two buttons and disables device actions such as setting the
        // time.
        Field<BarButtonItem>("btnDisconnect").PerformClick();
        Assert.True(Field<BarButtonItem>("btnConnect").Enabled);
        Assert.False(Field<BarButtonItem>("mnuDeviceSetTime").Enabled);
    }

    [Fact]
    public void ConnectRefusesAFirmwareBelowTheRequiredVersion()
    {
        // Disconnects first so that the changed firmware is read on a fresh connection.
        Field<BarButtonItem>("btnDisconnect").PerformClick();
        // 2.41 is one step below 2.42, the minimum the expected message names.
        instrument.Device.Firmware = "2.41";

        // Mono's message box draws its text: it is read from the box's own field.
        string message = null;
        // The callback saves the box's own text field and returns OK. Texts holds what was shown,
        // and its entry starts with the caption "Firmware version:".
        using (ModalWindows windows = new ModalWindows(f => { message = Ui.Field<string>(f, "msgbox_text"); return DialogResult.OK; }))
        {
            Field<BarButtonItem>("btnConnect").PerformClick();
            Assert.StartsWith("Firmware version:", windows.Texts.Single());
        }
        Assert.Equal("Firmware version 2.41 is not supported; at least version 2.42 is needed.", message);
        // After the refusal the window stays disconnected: Connect is enabled again, while
        // Disconnect and sync stay disabled.
        Assert.True(Field<BarButtonItem>("btnConnect").Enabled);
        Assert.False(Field<BarButtonItem>("btnDisconnect").Enabled);
        Assert.False(Field<BarButtonItem>("mnuDeviceSync").Enabled);
    }

    [Fact]
    public void NewProfileAddsTheTransformerWithACheckAndAMeasurement()
    {
        // A new profile comes with one check that holds one measurement. The chooser selects the
        // profile's Guid, a measurement is selected, and the editor is enabled.
        Transformer t = NewProfile("T1");

        Assert.Equal("T1", t.Profil.Name);
        Assert.Equal(t.Profil.Guid, Field<LookUpEdit>("cBProfileChooser").EditValue);
        Assert.Single(t.TrafoChecks);
        Assert.Single(t.GetMeasurementsTR(t.TrafoChecks[0]));
        Assert.NotNull(Field<ImageComboBoxEdit>("cBMeasurements").EditValue);
        Assert.True(Field<Control>("trafoEditor").Enabled);
    }

    [Fact]
    public void QuickSetupRejectsATypeWithoutVectorGroupAndAddsNothing()
    {
        // The count is taken first so the test can show that the rejected type adds no
        // transformer.
        int before = Archiv.getInstance().Transformers.Length;
        using (ModalWindows windows = new ModalWindows(f =>
        {
            // Only the quick setup form receives the bad type; any other window, here the Warning,
            // is closed with OK.
            if (f is Peldetix.Toolbox.RemoteApp.Remote.TrafoConfig.New.NewProfilQuick)
            {
                // "Dyn" names the windings but no vector group number, which Finish refuses with a
                // Warning.
                Ui.Field<LibMain.ProfilIdentificationExt>(f, "profilIdentification").TrafoType = "Dyn";
                Ui.Field<SimpleButton>(f, "btnFinish").PerformClick();
                // Texts[0] is the quick setup form and Texts[1] the Warning raised on Finish; the
                // form is then cancelled so nothing is stored.
                f.DialogResult = DialogResult.Cancel;
            }
            else
                f.DialogResult = DialogResult.OK;
        }))
        {
            Field<SimpleButton>("btnNewProfil").PerformClick();
            Assert.StartsWith("Warning:", windows.Texts[1]);
        }
        Assert.Equal(before, Archiv.getInstance().Transformers.Length);
    }

    [Fact]
    public void ChecksAndMeasurementsAreAddedAndDeleted()
    {
        Transformer t = NewProfile("T2");

        // Each add button adds to the current selection, and each delete button removes the
        // selected item again, so the counts go 1, 2, 1.
        Field<SimpleButton>("btnNewMeasurement").PerformClick();
        Assert.Equal(2, t.GetMeasurementsTR(t.TrafoChecks[0]).Length);
        Field<SimpleButton>("btnDeleteMeasurement").PerformClick();
        Assert.Single(t.GetMeasurementsTR(t.TrafoChecks[0]));

        Field<SimpleButton>("btnNewTrafoCheck").PerformClick();
        Assert.Equal(2, t.TrafoChecks.Length);
        Field<SimpleButton>("btnDeleteTrafoCheck").PerformClick();
        Assert.Single(t.TrafoChecks);
    }

    [Fact]
    public void SaveWritesTheArchiveThatTheNextStartLoads()
    {
        // Save writes into dataDir. After the close and dispose, Open builds a new Main that reads
        // the same folder, because Config still points at it.
        NewProfile("T3");

        Field<BarButtonItem>("mnuDataSave").PerformClick();
        using (new ModalWindows(DialogResult.No))
            main.Close();
        main.Dispose();

        main = Open();
        Transformer t = CurrentTransformer;
        Assert.Equal("T3", t.Profil.Name);
        Assert.Single(t.TrafoChecks);
        Assert.NotNull(Field<ImageComboBoxEdit>("cBMeasurements").EditValue);
    }

    [Fact]
    public void ReportShowsTheSelectedMeasurement()
    {
        Transformer t = NewProfile("T4");
        // The report is built for the measurement selected in cBMeasurements; its HeaderId appears
        // in the preview text.
        TrafoProfilStructure.TRHeaderRow measurement = (TrafoProfilStructure.TRHeaderRow)Field<ImageComboBoxEdit>("cBMeasurements").EditValue;
        // A result as a measurement stores it.
        TrafoProfilStructure.TRResultsRow result = t.GetResultsTR(measurement)[1];
        // Stores the numbers through UpdateResultTurnRatio and sets the row's text columns to
        // match, since the report prints those texts: ratio 1.2500, current 5.00 mA, angle 0.10.
        t.UpdateResultTurnRatio(result, 0.1f, 5f, 1.25f);
        result.RatioMeas = "1.2500";
        result.Current = "5.00 mA";
        result.Angle = "0.10";

        // The print preview is the only window, and OK closes it. Its text holds the title, the
        // profile name, the HeaderId filter and one line per result with its fields joined by " |
        // ".
        using (ModalWindows windows = new ModalWindows(DialogResult.OK))
        {
            Field<SimpleButton>("btnCreateReport").PerformClick();

            Assert.StartsWith("Print Preview:", windows.Texts.Single());
            Assert.Contains("Turn Ratio Report", windows.Texts[0]);
            Assert.Contains("T4", windows.Texts[0]);
            Assert.Contains("HeaderId = " + measurement.HeaderId, windows.Texts[0]);
            // The expected report line: vector group caption, primary tap, secondary tap, phase,
            // then the measured ratio.
            string line = string.Join(" | ", result.VectorGroupsRow.Caption, result.SetupTapPrim.Bezeichnung, result.SetupTapsRowBySetupTaps_TRResults2.Bezeichnung, result.Phase, "1.2500");
            Assert.Contains(line, windows.Texts[0]);
            Assert.Contains("5.00 mA | 0.10", windows.Texts[0]);
        }
    }

    [Fact]
    public void SetTimeSendsTheClockToTheDevice()
    {
        Field<BarButtonItem>("mnuDeviceSetTime").PerformClick();

        // Only the "xt " prefix is checked, because the clock value sent changes from run to run.
        Assert.Contains(instrument.Commands, c => c.StartsWith("xt "));
    }

    [Fact]
    public void SetTemplateWritesTheTransformerToTheDeviceAndStoresIt()
    {
        Transformer t = NewProfile("T5");
        // The serial number set here must reach the device as the SA1 line.
        t.Profil.AddInfoTrafoSN = "SN-5";

        Field<BarButtonItem>("mnuDeviceSetTemplate").PerformClick();

        string[] commands = instrument.Commands;
        // "STT D:yn-5," is the default Dyn5 type as the device gets it. SA1 must come at or after
        // it, and "sm -1" must be the last command; the assert message lists all commands in case
        // of failure.
        int stt = Array.FindIndex(commands, c => c.StartsWith("STT D:yn-5,"));
        Assert.True(stt >= 0, string.Join(" | ", commands));
        Assert.Contains("SA1 \"SN-5\"", commands.Skip(stt));
        Assert.Equal("sm -1", commands.Last());
    }

    [Fact]
    public void SynchronizeListsTheRecordsStoredInTheDevice()
    {
        // Cancel closes the Importer after its rows are read. Seen holds the window objects
        // themselves, so the window's type can be checked.
        using (ModalWindows windows = new ModalWindows(DialogResult.Cancel))
        {
            Field<BarButtonItem>("mnuDeviceSync").PerformClick();

            Importer importer = Assert.IsType<Importer>(windows.Seen.Single());
            // The rows are held by a DataGridView inside the TreeList field. All cell values are
            // flattened to strings, and the two serial numbers the instrument stores are searched
            // for among them.
            DataGridView rows = Ui.Field<DevExpress.XtraTreeList.TreeList>(importer, "dGOverview").Controls.OfType<DataGridView>().Single();
            string[] serials = rows.Rows.Cast<DataGridViewRow>().SelectMany(r => r.Cells.Cast<DataGridViewCell>()).Select(c => Convert.ToString(c.Value)).ToArray();
            Assert.Contains("TR-4711-1", serials);
            Assert.Contains("TR-4711-2", serials);
        }
    }

    [Fact]
    public void TransformerExportToAKeyCanBeImportedBack()
    {
        Transformer t = NewProfile("T6");
        string key = Path.Combine(dataDir, "key");
        Directory.CreateDirectory(key);
        // The key folder reaches the handlers as the Name and Caption of a BarButtonItem built
        // here, so no real key menu entry is needed.
        BarButtonItem item = new BarButtonItem { Name = key, Caption = key };

        Ui.Call(main, "TransformerExportKey_ItemClick", null, new ItemClickEventArgs(item, null));
        // The export must create at least one folder under the key's data path.
        Assert.NotEmpty(Directory.GetDirectories(Path.Combine(key, "PELDETIX", "DATA")));

        // Deleting the profile empties the archive, so the import below is the only way T6 can
        // come back.
        Ui.Call(main, "DeletCurrentProfil");
        Assert.Empty(Archiv.getInstance().Transformers);
        using (new ModalWindows(f =>
        {
            // The import dialog must list exactly the one exported transformer; it is checked,
            // then imported.
            CheckedListBox list = Ui.Field<CheckedListBox>(f, "lBTransformers");
            Assert.Single(list.Items);
            list.SetItemChecked(0, true);
            Ui.Field<SimpleButton>(f, "btnImport").PerformClick();
        }))
        {
            Ui.Call(main, "DataImportKey_ItemClick", null, new ItemClickEventArgs(item, null));
        }
        Assert.Equal("T6", Archiv.getInstance().Transformers.Single().Profil.Name);
    }

    [Fact]
    public void ExcelExportWritesTheProfileAndOneSheetPerCheck()
    {
        Transformer t = NewProfile("T7");
        string file = Path.Combine(dataDir, "t7.xls");

        // The Excel stand-in's objects are no COM objects: the exporter reports each of the three
        // releases it tries.
        using (ModalWindows windows = new ModalWindows(DialogResult.OK))
        {
            new Exporter().Export(t, file);
            // Keeps the UI running for 500 ms so the messages the exporter raises show and are
            // answered with OK inside the scope.
            Ui.Pump(500);
        }

        // The file is read back as XML spreadsheet data: one "Profil" sheet, then one sheet per
        // check named "Check " plus the check date as MMddyy.
        System.Xml.Linq.XNamespace ss = "urn:schemas-microsoft-com:office:spreadsheet";
        var sheets = System.Xml.Linq.XDocument.Load(file).Root.Elements(ss + "Worksheet").ToArray();
        Assert.Equal(new[] { "Profil", "Check " + t.TrafoChecks[0].Date.ToString("MMddyy") }, sheets.Select(w => (string)w.Attribute(ss + "Name")));
        // The profile sheet holds the profile name in one of its cells.
        Assert.Contains(sheets[0].Descendants(ss + "Data"), d => d.Value == "T7");
    }

    [Fact]
    public void SettingsOkStoresTheValues()
    {
        using (new ModalWindows(f =>
        {
            // Entered with a comma; the asserts expect 1.5 both in the app's Config and in the
            // shared settings.
            Ui.Field<TextEdit>(f, "txtMaxRatioDev").Text = "1,5";
            Ui.Field<SimpleButton>(f, "btnOK").PerformClick();
        }))
        {
            Field<BarButtonItem>("mnuExtrasSettings").PerformClick();
        }

        Assert.Equal(1.5f, Config.getInstance().MaxRatioDev);
        // Shows the value was also written to the shared configuration under RemoteApp and
        // MAXRATIODEV, read with 0 as the fallback.
        Assert.Equal(1.5f, Peldetix.Toolbox.Library.Config.GetInstance().GetValueAsFloat("RemoteApp", "MAXRATIODEV", 0f));
    }

    [Fact]
    public void SettingsRefuseALicenceThatIsNotValidForTheDevice()
    {
        // The callback enters a three-part licence that is not valid for the connected device,
        // then cancels Settings; any other window, the refusal box, gets OK.
        using (ModalWindows windows = new ModalWindows(f =>
        {
            if (f is Settings)
            {
                // A button on a hidden tab page does not click: the licence page is opened first.
                Ui.Field<DevExpress.XtraTab.XtraTabControl>(f, "xtraTabControl1").SelectedTabPage = Ui.Field<DevExpress.XtraTab.XtraTabPage>(f, "tpgLicenses");
                Ui.Field<TextEdit>(f, "txtAddLicense1").Text = "123";
                Ui.Field<TextEdit>(f, "txtAddLicense2").Text = "456";
                Ui.Field<TextEdit>(f, "txtAddLicense3").Text = "7890";
                Ui.Field<SimpleButton>(f, "btnAddLicense").PerformClick();
                // Cancel follows the refused licence, so the asserts expect two windows, Settings
                // and the "Rent time licence:" box, and an empty licence list.
                Ui.Field<SimpleButton>(f, "btnCancel").PerformClick();
            }
            else
                f.DialogResult = DialogResult.OK;
        }))
        {
            Field<BarButtonItem>("mnuExtrasSettings").PerformClick();
            Assert.True(windows.Texts.Count == 2, string.Join(" || ", windows.Texts));
            Assert.StartsWith("Rent time licence:", windows.Texts[1]);
        }
        Assert.Empty(Config.getInstance().Licenses);
    }

    [Fact]
    public void MeasuringIsRefusedWithoutALicenceForTheDevice()
    {
        NewProfile("T8");
        // The turn ratio control is the first child of the second panel of the measurement
        // splitter.
        ITurnRatioControl control = (ITurnRatioControl)Field<SplitContainer>("sCMeasurement").Panel2.Controls[0];
        // Commands sent before the click are skipped, so only what the start handler sent is
        // checked.
        int before = instrument.Commands.Length;

        using (ModalWindows windows = new ModalWindows(DialogResult.OK))
        {
            // Calls the private ABC start handler. With no licence the "Licence:" box is the only
            // window, and no STT or measuring "m" command reaches the device.
            Ui.Call(control, "btnGoABC_Click", null, EventArgs.Empty);
            Assert.StartsWith("Licence:", windows.Texts.Single());
        }
        Assert.DoesNotContain(instrument.Commands.Skip(before), c => c.StartsWith("STT ") || c.StartsWith("m"));
    }

    [Fact]
    public void TrafoEditorTapWizardSetsTheNominalVoltageOfEachTap()
    {
        Transformer t = NewProfile("T9");
        Control editor = Field<Control>("trafoEditor");
        // The winding editors sit two container levels below the editor; the count of 2 means one
        // primary and one secondary.
        var windings = editor.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).SelectMany(c => c.Controls.Cast<Control>())
            .OfType<Peldetix.Toolbox.RemoteApp.Remote.TrafoConfig.Modify.WindingEditor>().ToArray();
        Assert.Equal(2, windings.Length);

        using (new ModalWindows(f =>
        {
            // Reference tap "+2" (the one below the middle) at 110 kV, 1 kV per tap upwards.
            Ui.Field<TextEdit>(f, "txtRefValue").Text = "110000";
            Ui.Field<TextEdit>(f, "txtRefStep").Text = "1000";
            Ui.Field<ImageComboBoxEdit>(f, "cBStepDir").SelectedIndex = 0;
            Ui.Field<SimpleButton>(f, "btnOK").PerformClick();
        }))
        {
            Ui.Field<SimpleButton>(windings[0], "btnWizard").PerformClick();
        }

        // The reference is at index 1 of the five taps, and the step of 1000 goes up. So tap 0
        // gets 110000 − 1000 = 109000, and tap 4 gets 110000 + 3 × 1000 = 113000.
        TrafoProfilStructure.SetupTapsRow[] taps = t.GetTaps(t.GetWindingSystem(Peldetix.DataAdapter.DataAdapter.WS.Primary));
        Assert.Equal(new[] { 109000f, 110000f, 111000f, 112000f, 113000f }, taps.Select(r => r.Unom));
    }

    [Fact]
    public void TapWizardTakesTheStepOfTheLastTapFromTheTapBefore()
    {
        Transformer t = NewProfile("T14");
        TrafoProfilStructure.SetupTapsRow[] taps = t.GetTaps(t.GetWindingSystem(Peldetix.DataAdapter.DataAdapter.WS.Primary));
        // The taps get 100000, 101000 and so on; with five taps the last one is 104000, and the
        // step to the tap before it is 1000.
        for (int i = 0; i < taps.Length; i++)
            taps[i].Unom = 100000f + 1000f * i;
        Control editor = Field<Control>("trafoEditor");
        var windings = editor.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).SelectMany(c => c.Controls.Cast<Control>())
            .OfType<Peldetix.Toolbox.RemoteApp.Remote.TrafoConfig.Modify.WindingEditor>().ToArray();

        string value = null, step = null;
        object dir = null;
        using (new ModalWindows(f =>
        {
            // The last tap as reference, then the unit changed and set back.
            Ui.Field<ImageComboBoxEdit>(f, "cBRefTap").SelectedIndex = taps.Length - 1;
            Ui.Field<ImageComboBoxEdit>(f, "cBUnit").SelectedIndex = 1;
            // Switching the unit away and back must give the value in its first unit again,
            // 104000, not a rescaled one.
            Ui.Field<ImageComboBoxEdit>(f, "cBUnit").SelectedIndex = 0;
            value = Ui.Field<TextEdit>(f, "txtRefValue").Text;
            step = Ui.Field<TextEdit>(f, "txtRefStep").Text;
            dir = Ui.Field<ImageComboBoxEdit>(f, "cBStepDir").EditValue;
            // Cancel leaves the taps as set above.
            Ui.Field<SimpleButton>(f, "btnCancel").PerformClick();
        }))
        {
            Ui.Field<SimpleButton>(windings[0], "btnWizard").PerformClick();
        }

        Assert.Equal("104000", value);
        Assert.Equal("1000", step);
        Assert.Equal("Up", dir.ToString());
    }

    [Fact]
    public void TapWizardWritesTheTapsForADeviceTypeWithoutPresetUnit()
    {
        Transformer t = NewProfile("T15");
        TrafoProfilStructure.SetupTapsRow[] taps = t.GetTaps(t.GetWindingSystem(Peldetix.DataAdapter.DataAdapter.WS.Primary));
        // Built directly for DeviceType.CAPO, which has no preset unit, so OK is pressed without
        // choosing one.
        Peldetix.Toolbox.RemoteApp.Remote.TrafoConfig.Modify.TapRefWizard wizard = new Peldetix.Toolbox.RemoteApp.Remote.TrafoConfig.Modify.TapRefWizard(Peldetix.DataAdapter.DataAdapter.DeviceType.CAPO, taps);

        using (new ModalWindows(f =>
        {
            // OK without choosing a unit.
            Ui.Field<TextEdit>(f, "txtRefValue").Text = "110000";
            Ui.Field<TextEdit>(f, "txtRefStep").Text = "1000";
            Ui.Field<ImageComboBoxEdit>(f, "cBStepDir").SelectedIndex = 0;
            Ui.Field<SimpleButton>(f, "btnOK").PerformClick();
        }))
        {
            wizard.SetTapRef(t);
        }

        // The same values as the primary wizard test, 109000 to 113000, so the taps are written
        // unscaled when no unit is chosen.
        Assert.Equal(new[] { 109000f, 110000f, 111000f, 112000f, 113000f }, taps.Select(r => r.Unom));
    }

    [Fact]
    public void TurnRatioGridRecalculatesTheCachedRowOnRefresh()
    {
        // "Ss0" with last tap "1" leaves a single result row in the grid.
        Transformer t = NewProfile("T16", "Ss0", "1");
        ITurnRatioControl control = (ITurnRatioControl)Field<SplitContainer>("sCMeasurement").Panel2.Controls[0];
        DevExpress.XtraGrid.Views.Grid.GridView view = Ui.Field<DevExpress.XtraGrid.Views.Grid.GridView>(control, "gridView1");
        Assert.Equal(1, view.DataRowCount);
        TrafoProfilStructure.TRResultsRow result = (TrafoProfilStructure.TRResultsRow)view.GetRow(0);
        // The nominal voltages give the calculated ratio. Measuring exactly that ratio below
        // leaves a deviation of zero.
        result.SetupTapsRowBySetupTaps_TRResults1.Unom = 1000f;
        result.SetupTapsRowBySetupTaps_TRResults2.Unom = 100f;
        float calc = 0, dev = 0;
        bool passed = false;
        t.GetResultCalcTR(result, ref calc, ref dev, ref passed);

        // The row is measured, then the allowed deviation changes and the grid is refreshed.
        t.UpdateResultTurnRatio(result, 0f, 5f, calc);
        // The allowed deviation changes after the measurement. colPassed must show true from a
        // fresh calculation, not a value cached before the change.
        t.Profil.MaxRatioDev = 2f;

        Assert.Equal(true, view.GetRowCellValue(0, Ui.Field<DevExpress.XtraGrid.Columns.GridColumn>(control, "colPassed")));
    }

    [Fact]
    public void WizardStoresOnlyTheSecondariesOfTheTypeLastEntered()
    {
        using (new ModalWindows(f =>
        {
            // The wizard keeps its step controls in _StepControls, and the identification control
            // is reached through it.
            LibMain.ProfilIdentificationExt id = Ui.Field<LibMain.ProfilIdentificationExt>(Ui.Field<object>(f, "_StepControls"), "ProfilIdentification");
            Ui.Field<TextEdit>(id, "txtName").Text = "T10";
            // Dyn5d0 first describes two secondaries. After going back and entering Dyn5, only one
            // vector group may be stored.
            id.TrafoType = "Dyn5d0";
            Ui.Field<SimpleButton>(f, "btnNext").PerformClick();
            Ui.Field<SimpleButton>(f, "btnBack").PerformClick();
            id.TrafoType = "Dyn5";
            Ui.Field<SimpleButton>(f, "btnNext").PerformClick();
            Ui.Field<SimpleButton>(f, "btnFinish").PerformClick();
        }))
        {
            // The handler is called directly with a null sender and null args.
            Ui.Call(main, "btnTransformerAddWizard_ItemClick", null, null);
        }
        Assert.Equal("T10", CurrentTransformer.Profil.Name);
        Assert.Single(CurrentTransformer.VectorGroups);
    }

    [Fact]
    public void ExcelExportNamesTwoChecksOfOneDayApart()
    {
        Transformer t = NewProfile("T11");
        // Both checks get the same day, so the second sheet name gets " (2)" appended.
        Field<SimpleButton>("btnNewTrafoCheck").PerformClick();
        string file = Path.Combine(dataDir, "t11.xls");

        using (new ModalWindows(DialogResult.OK))
        {
            new Exporter().Export(t, file);
            Ui.Pump(500);
        }

        System.Xml.Linq.XNamespace ss = "urn:schemas-microsoft-com:office:spreadsheet";
        string check = "Check " + t.TrafoChecks[0].Date.ToString("MMddyy");
        Assert.Equal(new[] { "Profil", check, check + " (2)" }, System.Xml.Linq.XDocument.Load(file).Root.Elements(ss + "Worksheet").Select(w => (string)w.Attribute(ss + "Name")));
    }

    [Fact]
    public void TemperatureCorrectionUsesTheWindingOfEachChannel()
    {
        Transformer t = NewProfile("T13");
        // The reference is 75 °C, and the Material values 235 and 225 are the constants the
        // correction adds to both temperatures for each winding.
        t.Profil.WRTCRef = 75f;
        TrafoProfilStructure.WindingSystemRow prim = t.GetWindingSystem(Peldetix.DataAdapter.DataAdapter.WS.Primary);
        TrafoProfilStructure.WindingSystemRow sec = t.GetWindingSystem(Peldetix.DataAdapter.DataAdapter.WS.Secondary);
        prim.Material = 235f;
        sec.Material = 225f;

        using (WRxx wr = new WRxx())
        {
            // Simulation on NetDCU makes WRxx read the preset values given in the comment below
            // instead of a device.
            wr.SetPort(new NetDCU { Simulation = true });
            // Each channel combo gets both winding rows as items, so each channel can be assigned
            // its own winding.
            foreach (string combo in new[] { "cBWindingR1", "cBWindingR2", "cBWindingR3" })
            {
                ImageComboBoxEdit c = Ui.Field<ImageComboBoxEdit>(wr, combo);
                c.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Prim", prim));
                c.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Sec", sec));
            }
            Ui.Field<ImageComboBoxEdit>(wr, "cBWindingR1").EditValue = prim;
            Ui.Field<ImageComboBoxEdit>(wr, "cBWindingR2").EditValue = sec;
            // R1 is assigned to the primary winding, and R2 and R3 to the secondary, so their
            // corrections differ.
            Ui.Field<ImageComboBoxEdit>(wr, "cBWindingR3").EditValue = sec;
            Ui.Field<CheckEdit>(wr, "chkTempCorrectionActivated").Checked = true;
            // chkT1 selects temperature sensor 1, which reads 21 °C.
            Ui.Field<CheckEdit>(wr, "chkT1").Checked = true;

            // The simulated device reads 112.59, 110.49 and 111.53 Ohm at 21 °C on sensor 1.
            Ui.Call(wr, "GetValues");
            // CurrentResult is a non-public property declared on IWindingResistance, so it is read
            // through reflection on that type.
            IWindingResistance.DeviceValues values = (IWindingResistance.DeviceValues)typeof(IWindingResistance).GetProperty("CurrentResult", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(wr);
            // R1 uses the primary: 112.59 × (235 + 75) / (235 + 21) = 112.59 × 310 / 256. R2 and
            // R3 use 225, which gives 300 / 246.
            Assert.Equal(112.59f * 310f / 256f, values.R1TC, 3);
            Assert.Equal(110.49f * 300f / 246f, values.R2TC, 3);
            Assert.Equal(111.53f * 300f / 246f, values.R3TC, 3);
        }
    }

    [Fact]
    public void DbGetBlockWithoutSpaceAfterTheCommaGivesTheHeader()
    {
        // The WR50 firmware's "db get" writes its lines as "A","B" without a space.
        Measurement m = new Measurement("\"DTM\",\"SN\",\"Range\"\r\n\"2010-03-01 10:00:00\",\"100206\",\"14.0\"\r\n");
        // The second line's values map onto the first line's names: SN gives the serial number,
        // and Range parses to 14.
        Assert.Equal("100206", m.Header.SerialNumber);
        Assert.Equal(14f, m.Header.Range);
    }

    [Fact]
    public void FailedSaveIsReportedAndKeepsTheWindowOpen()
    {
        Transformer t = NewProfile("T12");
        // A file where the transformer's folder belongs makes the save fail.
        if (Directory.Exists(t.TransformerFolder))
            Directory.Delete(t.TransformerFolder, true);
        // A file where the transformer's folder should be makes the save fail; any existing folder
        // is removed first.
        File.WriteAllText(t.TransformerFolder, "");

        // Error boxes are confirmed with OK and any other question with Yes, so the close tries to
        // save once more.
        using (ModalWindows windows = new ModalWindows(f => f.Text == "Error" ? DialogResult.OK : DialogResult.Yes))
        {
            Field<BarButtonItem>("mnuDataSave").PerformClick();
            main.Close();
            // The order is the save error, then the close's Warning question, then the error of
            // the second save attempt.
            Assert.Equal(new[] { "Error", "Warning", "Error" }, windows.Texts.Select(x => x.Split(':')[0]));
        }
        // The failed save during the close keeps the window open.
        Assert.True(main.Visible);
        // Removes the file again so it no longer sits in the transformer folder's place.
        File.Delete(t.TransformerFolder);
    }
}
