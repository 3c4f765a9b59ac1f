using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using OutlookStyleControls;
using Peldetix.Toolbox;
using Peldetix.Toolbox.Library;
using Peldetix.Toolbox.Library.AddIn;
using Peldetix.Toolbox.Library.Driver;
using Xunit;
using TR1Device = Peldetix.Stubs.TR1Device;

/// <summary>
/// The old Toolbox (031): its main window lists the add-ins of the device programs beside it by
/// device group, connects the selected add-in's driver and runs the add-in with it.
/// </summary>
public sealed class ToolboxTests : IDisposable
{
    /// <summary>
    /// Several tests replace this with a newly opened window, so Dispose and the helpers always
    /// work on the current instance.
    /// </summary>
    MainForm form;

    public ToolboxTests()
    {
        // Tests write to the shared config: hidden groups, the language and the selected port. It
        // is reset before any window reads it so one test's settings do not reach the next.
        Config.GetInstance().Reset();
        // Captions and box texts are asserted in English, for example "2 add-ins" and "No
        // connection:". The language test switches to de-DE itself.
        Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
        form = Open();
    }

    static MainForm Open()
    {
        MainForm f = new MainForm();
        f.Show();
        // Pump lets Load and the invokes it queues run before a test reads the window's fields.
        Ui.Pump();
        return f;
    }

    public void Dispose()
    {
        if (!form.IsDisposed)
        {
            // Disconnect is called through reflection so that a connection a test left open is
            // closed. It is skipped when the test already disposed the window.
            Ui.Call(form, "Disconnect");
            form.Dispose();
        }
    }

    T Item<T>(string name) where T : BarItem
    {
        // Ribbon items are private fields of MainForm and are found by field name. A misspelt name
        // throws MissingFieldException from Ui.Field.
        return Ui.Field<T>(form, name);
    }

    bool Connected
    {
        get { return Ui.Field<bool>(form, "_bIsConnected"); }
    }

    string[] Groups()
    {
        // The group names are the outlook bar's button texts in their display order, which the
        // first test relies on to find "All add-ins" last.
        return Ui.Field<OutlookBar>(form, "outlookBar").Buttons.Select(b => b.Text).ToArray();
    }

    AddIn[] ListedAddIns()
    {
        return Ui.Field<ListBox>(form, "addIns").Items.Cast<AddIn>().ToArray();
    }

    /// <summary>Clicks the group's button in the outlook bar.</summary>
    void SelectGroup(string group)
    {
        OutlookBar bar = Ui.Field<OutlookBar>(form, "outlookBar");
        int index = Array.IndexOf(Groups(), group);
        // The protected OnMouseClick is called with a point inside the index-th button. With a
        // ButtonHeight of 30 and index 2, y is 2 * 30 + 5 = 65 and x is 5.
        Ui.Call(bar, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 5, index * bar.ButtonHeight + 5, 0));
    }

    /// <summary>Picks the port in the connection list.</summary>
    void SelectPort(string port)
    {
        BarListItem ports = Item<BarListItem>("bitmConnection");
        // The ports are listed in upper case, so the name is upper-cased before the lookup. The
        // assert gives a readable message instead of a click on index -1.
        int index = ports.Strings.IndexOf(port.ToUpperInvariant());
        Assert.True(index >= 0, port + " is not listed");
        ports.PerformListItemClick(index);
    }

    /// <summary>
    /// A TR-1 on a new port; the window is opened again, as the ports are listed when an add-in
    /// is chosen.
    /// </summary>
    PtyPort TR1()
    {
        TR1Device.Device device = new TR1Device.Device();
        device.Store(27.5, 0.0, 12.5, 11000, 400, "T4711-1", "Stadtwerke", "Trafo AG", "2010-03-01");
        PtyPort port = new PtyPort(p => TR1Device.Program.Run(p, device));
        // The caller owns the returned port and disposes it; the tests do this with using.
        form.Dispose();
        form = Open();
        return port;
    }

    [Fact]
    public void AddInsOfTheDeviceProgramsAreListedByDeviceGroup()
    {
        string[] groups = Groups();
        Assert.Contains("TR-1", groups);
        Assert.Contains("WR50", groups);
        Assert.Contains("TR Mark II", groups);
        Assert.Equal("All add-ins", groups.Last());

        SelectGroup("TR-1");

        AddIn[] addIns = ListedAddIns();
        // The titles are sorted before comparing, so the order in which the list shows them does
        // not matter.
        Assert.Equal(new[] { "Data Export", "Name Plate" }, addIns.Select(a => a.Title).OrderBy(t => t));
        Assert.All(addIns, a => Assert.EndsWith("Peldetix.Toolbox.Device.TR1.exe", a.AssemblyFileName));
        // The status bar counts the add-ins of the selected group: two here.
        Assert.Equal("2 add-ins", Item<BarStaticItem>("bitmStatus").Caption);
    }

    [Fact]
    public void DeviceButtonHidesItsGroupAndTheToolboxRemembersIt()
    {
        RibbonPageGroup devices = Ui.Field<RibbonPageGroup>(form, "ribgrpDevice");
        // Single fails if the device group has no TR-1 button or more than one.
        BarButtonItem tr1 = (BarButtonItem)devices.ItemLinks.Select(l => l.Item).Single(i => i.Caption == "TR-1");

        tr1.PerformClick();

        Assert.False(tr1.Down);
        Assert.DoesNotContain("TR-1", Groups());
        SelectGroup("All add-ins");
        // Hiding a group also filters its add-ins out of the "All add-ins" list, not only its
        // button.
        Assert.DoesNotContain(ListedAddIns(), a => a.GroupName == "TR-1");

        form.Dispose();
        // A newly built window still lacks TR-1, which shows the hidden state was stored and not
        // only kept in the old window.
        form = Open();
        Assert.DoesNotContain("TR-1", Groups());
    }

    [Fact]
    public void ConnectOpensTheAddInsDriverOnTheChosenPortAndRunHandsItToTheAddIn()
    {
        using (PtyPort port = TR1())
        {
            SelectGroup("TR-1");
            // The add-in is selected by index. FindIndex gives -1 when Data Export is not listed.
            Ui.Field<ListBox>(form, "addIns").SelectedIndex = ListedAddIns().ToList().FindIndex(a => a.Title == "Data Export");
            SelectPort(port.PortName);

            Item<BarButtonItem>("bbtnConnect").PerformClick();

            Assert.True(Connected);
            // The driver that was opened uses the port picked in the connection list.
            Assert.Equal(port.PortName, Ui.Field<IDriver>(form, "_driver").PortName);

            using (ModalWindows dialogs = new ModalWindows(DialogResult.Cancel))
            {
                Item<BarButtonItem>("bbtnRun").PerformClick();
                // Running the add-in opens exactly one modal window, its export dialog, which
                // Cancel closes.
                Assert.Equal("DataExportDialog", dialogs.Seen.Single().GetType().Name);
                // The dialog read the device's serial number through the driver it was given.
                Assert.Contains("271000", dialogs.Texts.Single());
            }
            // Closing the add-in's dialog leaves the connection open; only the Disconnect button
            // clears it.
            Assert.True(Connected);

            Item<BarButtonItem>("bbtnDisconnect").PerformClick();
            Assert.False(Connected);
        }
    }

    [Fact]
    public void RunWithoutConnectionAsksFirstAndNoRunsNothing()
    {
        SelectGroup("TR-1");
        // The box is answered No. Exactly one window is seen, so No leads to no connect and no
        // run.
        using (ModalWindows boxes = new ModalWindows(DialogResult.No))
        {
            Item<BarButtonItem>("bbtnRun").PerformClick();

            Assert.Single(boxes.Seen);
            Assert.StartsWith("No connection:", boxes.Texts[0]);
        }
        Assert.False(Connected);
    }

    [Fact]
    public void FailedConnectIsReportedAndLeavesTheToolboxDisconnected()
    {
        SelectGroup("TR-1");
        Item<BarListItem>("bitmConnection").Caption = "COM4711";
        using (ModalWindows boxes = new ModalWindows(DialogResult.OK))
        {
            Item<BarButtonItem>("bbtnConnect").PerformClick();

            Assert.Single(boxes.Seen);
            Assert.StartsWith("Connection error", boxes.Texts[0]);
        }
        Assert.False(Connected);
        // After the failure the Connect button is enabled again, so the user can retry.
        Assert.True(Item<BarButtonItem>("bbtnConnect").Enabled);
    }

    [Fact]
    public void LanguageButtonStoresTheLanguageAndClosesTheWindowForAReload()
    {
        Item<BarButtonItem>("bbtnLanguageDE").PerformClick();

        Assert.True(form.ReloadForm);
        Assert.False(form.Visible);
        // The DE button stores the value the test expects for German under
        // Toolbox/ProductLanguage.
        Assert.Equal(1031, Config.GetInstance().GetValueAsInteger("Toolbox", "ProductLanguage"));

        // Program shows the window again in the stored language.
        Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-DE");
        form.Dispose();
        // The new window reads the German culture. ReloadForm starts false on a fresh window.
        form = Open();
        Assert.Equal("Verbinden", Item<BarButtonItem>("bbtnConnect").Caption);
        Assert.True(Item<BarButtonItem>("bbtnLanguageDE").Down);
        Assert.False(form.ReloadForm);
    }

    [Fact]
    public void ResetDeletesTheStoredSettingsOnlyAfterYes()
    {
        // A stored value is seeded so the test can see whether the reset removed it.
        Config.GetInstance().SetValue("Toolbox", "SelectedPort", "COM7");

        using (new ModalWindows(DialogResult.No))
            Item<BarButtonItem>("bitmDefaultSettings").PerformClick();
        Assert.Equal("COM7", Config.GetInstance().GetValueAsString("Toolbox", "SelectedPort"));

        using (new ModalWindows(DialogResult.Yes))
            Item<BarButtonItem>("bitmDefaultSettings").PerformClick();
        Assert.Equal(string.Empty, Config.GetInstance().GetValueAsString("Toolbox", "SelectedPort"));
    }

    [Fact]
    public void InfoShowsTheVersion()
    {
        using (ModalWindows dialogs = new ModalWindows(DialogResult.OK))
        {
            Item<BarButtonItem>("bitmInfo").PerformClick();

            Assert.IsType<About>(dialogs.Seen.Single());
            // The version comes from MainForm's assembly, so the test follows any version change.
            Assert.Contains("Version " + typeof(MainForm).Assembly.GetName().Version, dialogs.Texts[0]);
        }
    }

    [Fact]
    public void ExitWithAnOpenConnectionAsksAndNoKeepsTheWindowAndTheConnection()
    {
        using (PtyPort port = TR1())
        {
            SelectGroup("TR-1");
            SelectPort(port.PortName);
            Item<BarButtonItem>("bbtnConnect").PerformClick();

            using (ModalWindows boxes = new ModalWindows(DialogResult.No))
            {
                // With a connection open, Exit asks first. No keeps the window visible and the
                // driver connected, while Yes hides the window and disconnects.
                Item<BarButtonItem>("bitmExit").PerformClick();
                Assert.Single(boxes.Seen);
            }
            Assert.True(form.Visible);
            Assert.True(Connected);

            using (new ModalWindows(DialogResult.Yes))
                Item<BarButtonItem>("bitmExit").PerformClick();
            Assert.False(form.Visible);
            Assert.False(Connected);
        }
    }

    [Fact]
    public void RemoteApplicationAddInOpensTheRemoteWindowWhichRefusesToMeasureWithoutALicence()
    {
        SelectGroup("WR14");
        AddIn remote = ListedAddIns().Single(a => a.Title == "Remote");
        Assert.EndsWith("Peldetix.Toolbox.RemoteApp.exe", remote.AssemblyFileName);
        Ui.Field<ListBox>(form, "addIns").SelectedItem = remote;
        // Simulation is checked, so Connect succeeds without any port.
        Item<BarCheckItem>("bbtnSimulation").Checked = true;
        Item<BarButtonItem>("bbtnConnect").PerformClick();
        Assert.True(Connected);

        Peldetix.Toolbox.RemoteApp.Remote.Main main = null;
        // Main creates a new profile and then starts a measurement; later ticks answer the windows
        // this opens. NewProfilQuick is given a transformer type and a name and then finished. Any
        // other window, such as the licence box, is answered No.
        using (ModalWindows windows = new ModalWindows(f =>
        {
            if (f is Peldetix.Toolbox.RemoteApp.Remote.Main)
            {
                main = (Peldetix.Toolbox.RemoteApp.Remote.Main)f;
                Ui.Field<DevExpress.XtraEditors.SimpleButton>(f, "btnNewProfil").PerformClick();
                Control control = Ui.Field<SplitContainer>(f, "sCMeasurement").Panel2.Controls[0];
                // The start handler is called directly with a null sender.
                Ui.Call(control, "btnStart_Click", null, EventArgs.Empty);
                return DialogResult.Cancel;
            }
            if (f is Peldetix.Toolbox.RemoteApp.Remote.TrafoConfig.New.NewProfilQuick)
            {
                LibMain.ProfilIdentificationExt id = Ui.Field<LibMain.ProfilIdentificationExt>(f, "profilIdentification");
                id.TrafoType = "Dyn5";
                Ui.Field<DevExpress.XtraEditors.TextEdit>(id, "txtName").Text = "W1";
                Ui.Field<DevExpress.XtraEditors.SimpleButton>(f, "btnFinish").PerformClick();
                // The result is whatever btnFinish set, so the profile dialog closes as its own
                // button decides.
                return f.DialogResult;
            }
            return DialogResult.No;
        }))
        {
            Item<BarButtonItem>("bbtnRun").PerformClick();

            Assert.NotNull(main);
            // Texts are recorded as "title: text", so a box titled Licence shows that the
            // measurement was refused.
            Assert.Contains(windows.Texts, t => t.StartsWith("Licence:"));
        }
    }
}

