using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraBars;
using OutlookStyleControls;
using Peldetix.Toolbox;
using Peldetix.Toolbox.Library;
using Peldetix.Toolbox.Library.AddIn;
using Xunit;
using TRMark2Device = Peldetix.Stubs.TRMark2Device;

/// <summary>
/// The old Toolbox (031) with a TR Mark II on a COM port: its add-ins (035's Data Export, 044's
/// Remote) are chosen in the "TR Mark II" group, connected on the port and run.
/// </summary>
public sealed class ToolboxTRMark2Tests : IDisposable
{
    readonly TRMark2Device.Device device = new TRMark2Device.Device { Firmware = "2.45" };
    readonly PtyPort port;
    readonly MainForm form;

    public ToolboxTRMark2Tests()
    {
        Config.GetInstance().Reset();
        Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
        device.Store(new DateTime(2024, 3, 15, 9, 30, 0), 110f, 20f, -2, 5, 1.25f, 0.05f, "YNyn0", "TR-4711-1");
        // The ports are listed when an add-in is chosen, so the port comes before the window.
        port = new PtyPort(p => TRMark2Device.Program.Run(p, device));
        form = new MainForm();
        form.Show();
        Ui.Pump();
    }

    public void Dispose()
    {
        Ui.Call(form, "Disconnect");
        form.Dispose();
        port.Dispose();
    }

    /// <summary>Clicks the group's button in the outlook bar and picks the add-in.</summary>
    void Choose(string group, string title)
    {
        OutlookBar bar = Ui.Field<OutlookBar>(form, "outlookBar");
        int index = bar.Buttons.Select(b => b.Text).ToList().IndexOf(group);
        Ui.Call(bar, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 5, index * bar.ButtonHeight + 5, 0));
        ListBox addIns = Ui.Field<ListBox>(form, "addIns");
        addIns.SelectedIndex = addIns.Items.Cast<AddIn>().ToList().FindIndex(a => a.Title == title);
    }

    /// <summary>Picks the instrument's port in the connection list.</summary>
    void PickPort()
    {
        BarListItem ports = Ui.Field<BarListItem>(form, "bitmConnection");
        int index = ports.Strings.IndexOf(port.PortName.ToUpperInvariant());
        Assert.True(index >= 0, port.PortName + " is not listed: " + string.Join(", ", ports.Strings.Cast<string>()));
        ports.PerformListItemClick(index);
    }

    void Connect()
    {
        using (ModalWindows boxes = new ModalWindows(DialogResult.OK))
        {
            Ui.Field<BarButtonItem>(form, "bbtnConnect").PerformClick();
            Assert.Empty(boxes.Texts);
        }
        Assert.True(Ui.Field<bool>(form, "_bIsConnected"));
    }

    [Fact]
    public void DataExportConnectsOnTheComPortAndReadsTheDevice()
    {
        Choose("TR Mark II", "Data Export");
        PickPort();
        Connect();

        using (ModalWindows dialogs = new ModalWindows(DialogResult.Cancel))
        {
            Ui.Field<BarButtonItem>(form, "bbtnRun").PerformClick();
            Assert.Equal("DataExportDialog", dialogs.Seen.First().GetType().Name);
            // The dialog read the device's serial number through the driver it was given.
            Assert.Contains("214-101", dialogs.Texts.First());
        }
    }

    [Fact]
    public void RemoteConnectsOnTheComPortAndOpensTheRemoteApplication()
    {
        // The Remote add-in lists no ports of its own and keeps the port picked before.
        Choose("TR Mark II", "Data Export");
        PickPort();
        Choose("TR Mark II", "Remote");
        Connect();

        bool connected = false;
        using (ModalWindows windows = new ModalWindows(f =>
        {
            if (f is Peldetix.Toolbox.RemoteApp.Remote.Main)
                connected = !Ui.Field<BarButtonItem>(f, "btnConnect").Enabled;
            return DialogResult.No;
        }))
        {
            Ui.Field<BarButtonItem>(form, "bbtnRun").PerformClick();
            Assert.Single(windows.Seen.OfType<Peldetix.Toolbox.RemoteApp.Remote.Main>());
        }
        Assert.True(connected);
    }
}
