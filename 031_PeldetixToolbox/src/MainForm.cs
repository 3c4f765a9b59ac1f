/*
 * Hosts a ribbon window that lists discovered add-ins grouped by device, lets the user pick a
 * connection port, opens a driver connection and runs the selected add-in against it. On load,
 * AddInManager reflects the available add-ins, and the nested GroupManager turns their group names
 * into device buttons. The visible groups fill the outlook bar, and the selected bar button
 * decides which add-ins fill the list. Choosing an add-in rebuilds the port list from its
 * communication types and drops any open connection; Connect creates a driver from the add-in's
 * DriverType, and RunAddIn connects on demand before calling the add-in's Run. The selected
 * device, port, language and group visibility are persisted through the Config singleton, and
 * every handler routes its exceptions to handleError.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime;
using System.Reflection;
using System.Globalization;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Peldetix.Toolbox.Library.AddIn;
using Peldetix.Toolbox.Library.Driver;
using Peldetix.Toolbox.Library;
using Peldetix.Toolbox.Library.Controls;
using Peldetix.Toolbox.Library.Communication;
using Peldetix.Toolbox.Library.MessageHandling;
using Peldetix.Toolbox.Library.Driver.ExceptionHandling;

namespace Peldetix.Toolbox
{
    /// <summary>
    /// Main window. The fields below hold the shared connection state that Connect, Disconnect,
    /// SelectedAddInChanged and RunAddIn read and update, so those methods must keep _bIsConnected
    /// and the Connect/Disconnect button states in step.
    /// </summary>
    public class MainForm : DevExpress.XtraBars.Ribbon.RibbonForm
    {
        #region members

        /// <summary>
        /// Built in Main_Load from the reflected add-ins and null until then, so RefreshAddInGroups
        /// and DeviceItem_ItemClick depend on Main_Load having run.
        /// </summary>
        private GroupManager _groupManager;
        private AddInManager _addInManager = new AddInManager();
        /// <summary>
        /// Driver created by the latest Connect; it stays assigned after Disconnect, which only
        /// calls its Disconnect method.
        /// </summary>
        private IDriver _driver;
        private AppDomain appDomain;
        /// <summary>
        /// Last connection caption that started with COM. It is kept so that switching between
        /// add-ins restores the serial port even if an add-in selected in between only offered USB.
        /// </summary>
        private string _strLastSelectedComPort = String.Empty;
        /// <summary>
        /// True only between a successful driver Connect and the next Disconnect.
        /// </summary>
        private bool _bIsConnected;
        /// <summary>
        /// Mirrors the Simulation check button; Connect passes it to the driver only while that
        /// button is enabled.
        /// </summary>
        private bool _bSimulation;
        private bool _bReloadForm;
        /// <summary>
        /// Add-in that was selected when SelectedAddInChanged last rebuilt the port list; comparing
        /// against it keeps repeated selection events for the same add-in from disconnecting.
        /// </summary>
        private AddIn aiOld;

        #endregion

        #region constructor
        /// <summary>
        /// Subscribes handleError to both process-wide unhandled exceptions and exceptions thrown
        /// on the Windows Forms UI thread, so failures outside the per-handler try blocks still
        /// reach the error dialog.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();
            appDomain = AppDomain.CurrentDomain;
            appDomain.UnhandledException += new UnhandledExceptionEventHandler(
                    delegate(object sender, UnhandledExceptionEventArgs e)
                    {
                        // ExceptionObject is typed object; a thrown value that is not an Exception
                        // is ignored here.
                        Exception ex = e.ExceptionObject as Exception;
                        if (ex != null)
                            handleError("Unhandled Exception", ex);
                    });
            Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(
                    delegate(object sender, System.Threading.ThreadExceptionEventArgs e)
                    {
                        handleError("Unhandled Exception", e.Exception);
                    });
        }
        #endregion
        #region accessors

        /// <summary>
        /// True only after SetLanguage has saved a new culture and closed the form; otherwise it
        /// stays false.
        /// </summary>
        public bool ReloadForm
        {
            get { return _bReloadForm; }
        }

        #endregion

        #region properties
        /// <summary>
        /// Cast of the list's selected item, which is null when nothing is selected;
        /// SelectedAddInChanged checks the selection count before using it.
        /// </summary>
        private AddIn SelectedAddIn
        {
            get
            {
                return (AddIn)addIns.SelectedItem;
            }
        }
        /// <summary>
        /// Creates the add-in's entry object from the assembly file and class name stored on the
        /// selected AddIn description. RunAddIn treats a null result as a class that could not be
        /// found, and Connect reads DriverType from it.
        /// </summary>
        private IAddIn AddIn
        {
            get
            {
                AddIn ai = SelectedAddIn;
                return (IAddIn)AssemblySupport.GetInstance(ai.AssemblyFileName, ai.FullClassName);
            }
        }
        /// <summary>
        /// The ribbon list item's caption doubles as the chosen port: it holds either the localized
        /// USB entry or a serial port name.
        /// </summary>
        private string SelectedPortName
        {
            get
            {
                return bitmConnection.Caption;
            }
        }
        /// <summary>
        /// Loads the embedded icon resource at 32 by 32 pixels and converts it to a bitmap for the
        /// device buttons. On any failure the error dialog is shown and null is returned, which
        /// leaves the buttons without an image.
        /// </summary>
        private Bitmap DeviceBitmap
        {
            get
            {
                try
                {
                    Assembly a = Assembly.GetExecutingAssembly();
                    System.Drawing.Icon ic = new System.Drawing.Icon(a.GetManifestResourceStream("Peldetix.Toolbox.Resources.DeviceButton.ico"), new System.Drawing.Size(32, 32));
                    return ic.ToBitmap();
                }
                catch (Exception ex)
                {
                    handleError("DeviceBitmap", ex);
                }
                return null;
            }
        }
        #endregion


        #region events
        #region Main form events
        /// <summary>
        /// Startup sequence: restore the language toggle, reflect the add-ins, build the groups,
        /// fill the outlook bar and add-in list, and add one check button per device group. Last,
        /// it restores the saved port if the current port list still contains it.
        /// </summary>
        private void Main_Load(object sender, EventArgs e)
        {
            try
            {
                Application.ThreadException +=
                    new System.Threading.ThreadExceptionEventHandler(delegate(object sd, System.Threading.ThreadExceptionEventArgs ev)
                    {
                    });

                Config cfg = Config.GetInstance();

                #region set Command ribbonbutton whether the toolbox language is english or german

                // 1033 is the Windows LCID for en-US, the value SetLanguage stores for the English
                // button; any other stored value selects German.
                int productLanguage = cfg.GetValueAsInteger("Toolbox", "ProductLanguage");
                switch (productLanguage)
                {
                    case 1033:
                        bbtnLanguageEN.Down = true;
                        break;
                    default:
                        bbtnLanguageDE.Down = true;
                        break;
                }

                #endregion

                ribbon.SelectedPage = ribpgAddIns;

                // load last selected com port 
                string strSelectedPort = cfg.GetValueAsString("Toolbox", "SelectedPort");
                // The saved port is read before this point because SelectedAddInChanged below
                // writes its own chosen caption back to the same key.
                _addInManager.Reflect();
                _groupManager = new GroupManager(_addInManager.AddIns.ToArray());

                // RefreshAddInGroups fills the outlook bar and list first, so that
                // SelectedAddInChanged finds a selected add-in to build the port list from.
                RefreshAddInGroups();
                SelectedAddInChanged();

                // One bitmap instance is shared by all device buttons.
                Bitmap deviceImage = DeviceBitmap;
                foreach (GroupManager.Group grp in _groupManager.GetGroups())
                {
                    BarButtonItem deviceButton = new BarButtonItem();
                    deviceButton.Caption = grp.Name;
                    deviceButton.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
                    deviceButton.LargeGlyph = deviceImage;
                    deviceButton.LargeWidth = 80;
                    // Check style lets the button stay pressed. Its Down state mirrors the group's
                    // stored visibility and is read back in DeviceItem_ItemClick.
                    deviceButton.ButtonStyle = BarButtonStyle.Check;
                    deviceButton.Down = grp.Visible;
                    deviceButton.ItemClick += new ItemClickEventHandler(DeviceItem_ItemClick);
                    ribgrpDevice.ItemLinks.Add(deviceButton);
                }

                // set the last selected com port as !!initially!! selected item if it's in list
                if (!String.IsNullOrEmpty(strSelectedPort) && bitmConnection.Strings.Contains(strSelectedPort))
                {
                    // Applied only when the port is still offered: for example, a saved COM3 is
                    // ignored when SelectedAddInChanged has listed only USB and COM1. The caption
                    // is set directly, so the config keeps the value SelectedAddInChanged wrote
                    // until the user picks a port.
                    bitmConnection.Caption = strSelectedPort;
                }
            }
            catch (Exception ex)
            {
                handleError("Main_Load", ex);
            }
        }

        /// <summary>
        /// With an open connection the user must confirm. Answering No cancels the close; answering
        /// Yes disconnects before the form goes away. Closing without a connection goes through
        /// without a prompt.
        /// </summary>
        private void Main_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (_bIsConnected)
                {
                    if (XtraMessageBox.Show(Properties.Resources.FormClosingActiveConnectionMsg,
                                            Properties.Resources.FormClosingActiveConnectionMsgTitle,
                                            MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                    {
                        e.Cancel = true;
                        return;
                    }
                    Disconnect();
                }
            }
            catch (Exception ex)
            {
                handleError("Main_FormClosing", ex);
            }
        }

        #endregion

        #region Outlook bar events
        //################################################################
        private void outlookBar_Click(object sender, OutlookStyleControls.OutlookBar.ButtonClickEventArgs e)
        {
            try
            {
                Config cfg = Config.GetInstance();
                // Persists the chosen device button by its text so RefreshAddInGroups can reselect
                // it later. The list refresh and selection update that follow make the port list
                // match the add-in now selected in the new group.
                cfg.SetValue("Toolbox", "SelectedDevice", outlookBar.SelectedButton.Text);
                RefreshAddInList();
                SelectedAddInChanged();
            }
            catch (Exception ex)
            {
                handleError("outlookBar_Click", ex);
            }
        }

        #endregion
        #region error handling
        //################################################################
        private void handleError(string method, Exception ex)
        {
            // Shows a modal error box with the exception message and stack trace and also writes
            // them to the log, tagged with this form's type and the handler name passed in. Every
            // catch block in this form uses it.
            using (InfoBox ib = new InfoBox(
                Library.Common.Ressources.CommonMessages.APPLICATION_ERROR,
                    ex.Message,
                    ex.StackTrace,
                    Library.Common.LogType.Error,
                    true
               ))
            {
                ib.addToLog(this.GetType(), method, ex.Message, ex.StackTrace);
                ib.ShowDialog();
            }
        }
        #endregion
        #region AddIns group events
        //################################################################
        private void addIns_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                SelectedAddInChanged();
            }
            catch (Exception ex)
            {
                handleError("addIns_SelectedIndexChanged", ex);
            }
        }

        //################################################################
        private void addIns_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                RunAddIn();
            }
            catch (Exception ex)
            {
                handleError("addIns_DoubleClick", ex);
            }
        }

        //################################################################
        private void addIns_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                // Enter arrives as a carriage return in KeyPress, so pressing Enter on a list item
                // runs it just like a double-click.
                if (e.KeyChar == '\r')
                {
                    RunAddIn();
                }
            }
            catch (Exception ex)
            {
                handleError("addIns_keyPress", ex);
            }
        }
        #endregion

        private void addIns_MouseUp(object sender, MouseEventArgs e)
        {
            // A right-click opens the popup menu, which holds the Run item, at the screen cursor
            // position.
            if ((e.Button == MouseButtons.Right) == true)
            {
                popupAddIns.ShowPopup(new System.Drawing.Point(Cursor.Position.X, Cursor.Position.Y));
            }
        }

        #region Toolbar events
        //################################################################
        private void bbtnRun_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                RunAddIn();
            }
            catch (Exception ex)
            {
                handleError("bbtnRun_ItemClick", ex);
            }
        }

        //################################################################
        private void bbtnConnect_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                Connect();
            }
            catch (Exception ex)
            {
                handleError("bbtnConnect_ItemClick", ex);
            }
        }

        //################################################################
        private void bbtnDisconnect_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                Disconnect();
            }
            catch (Exception ex)
            {
                handleError("bbtnDisconnect_ItemClick", ex);
            }
        }

        //################################################################
        private void bbtnSimulation_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Only records the state; the driver receives it on the next Connect.
                _bSimulation = bbtnSimulation.Checked;
            }
            catch (Exception ex)
            {
                handleError("bbtnSimulation_CheckedChanged", ex);
            }
        }

        //################################################################
        private void bitmConnection_ListItemClick(object sender, ListItemClickEventArgs e)
        {
            try
            {
                // DataIndex is negative when no list entry was picked, which leaves the caption
                // and the saved port unchanged.
                if (bitmConnection.DataIndex >= 0)
                {
                    bitmConnection.Caption = bitmConnection.Strings[bitmConnection.DataIndex];

                    Config cfg = Config.GetInstance();
                    cfg.SetValue("Toolbox", "SelectedPort", bitmConnection.Caption);
                }
            }
            catch (Exception ex)
            {
                handleError("bitmConnection_ListItemClick", ex);
            }
        }

        //################################################################
        private void bitmInfo_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                About inf = new About();
                inf.ShowDialog(this);
            }
            catch (Exception ex)
            {
                handleError("bitmInfo_ItemClick", ex);
            }
        }

        //################################################################
        private void bitmDefaultSettings_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Button2 (No) is the default, so pressing Enter does not reset the configuration.
                if (XtraMessageBox.Show(Properties.Resources.ResetConfigurationMsg,
                                        Properties.Resources.ResetConfigurationMsgTitle,
                                        MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes
                    )
                {
                    Config cfg = Config.GetInstance();
                    cfg.Reset();
                }
            }
            catch (Exception ex)
            {
                handleError("bitmDefaultSettings_ItemClick", ex);
            }
        }

        //################################################################
        private void bitmExit_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Close raises FormClosing, so an open connection still triggers the confirmation
                // prompt.
                Close();
            }
            catch (Exception ex)
            {
                handleError("bitmExit_ItemClick", ex);
            }
        }

        private void DeviceItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // The button caption is the group name, so it identifies the group. The new Down
                // state is stored as that group's visibility, and the rebuild then drops or adds
                // its outlook bar entry.
                _groupManager.SetGroupVisible(e.Item.Caption, ((BarButtonItem)e.Item).Down);
                RefreshAddInGroups();
            }
            catch (Exception ex)
            {
                handleError("DeviceItem_ItemClick", ex);
            }
        }

        private void bbtnLanguageDE_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // SetLanguage saves the culture and closes the form instead of relocalizing it in
                // place.
                SetLanguage(new CultureInfo("de-DE", false));
            }
            catch (Exception ex)
            {
                handleError("bbtnLanguageDE_ItemClick", ex);
            }
        }

        private void bbtnLanguageEN_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                SetLanguage(new CultureInfo("en-US", false));
            }
            catch (Exception ex)
            {
                handleError("bbtnLanguageDE", ex);
            }
        }


        #endregion
        #region ribbon events

        //################################################################
        private void ribbon_ShowCustomizationMenu(object sender, DevExpress.XtraBars.Ribbon.RibbonCustomizationMenuEventArgs e)
        {
            try
            {
                // Suppresses the ribbon's right-click customization menu.
                e.ShowCustomizationMenu = false;
            }
            catch (Exception ex)
            {
                handleError("ribbon_ShowCustomizationMenu", ex);
            }
        }

        #endregion
        #endregion

        #region private methods
        /// <summary>
        /// Rebuilds the outlook bar from the visible groups and then refills the add-in list. Any
        /// open connection is closed first, because the add-in it belongs to may drop out of the
        /// list.
        /// </summary>
        private void RefreshAddInGroups()
        {
            if (_bIsConnected)
            {
                Disconnect();
            }
            outlookBar.Buttons.Clear();
            Bitmap deviceImage = DeviceBitmap;
            foreach (string name in _groupManager.GetVisibleGroupNames())
            {
                outlookBar.Buttons.Add(name, deviceImage);
            }
            // The extra All entry is appended only when there are at least two groups: three
            // visible groups give four buttons, while a single visible group gives just its own
            // button. RefreshAddInList treats the last button as the All entry.
            if (outlookBar.Buttons.Count > 1) outlookBar.Buttons.Add(Properties.Resources.DeviceGroupButtonAllAddIns);
            // Defaults to the first button; this is overridden below if the saved device is still
            // present.
            if (outlookBar.Buttons.Count > 0) outlookBar.SelectedButton = outlookBar.Buttons[0];

            // get last selected outlook bar item
            Config cfg = Config.GetInstance();
            string strSelSev = cfg.GetValueAsString("Toolbox", "SelectedDevice");
            if (!String.IsNullOrEmpty(strSelSev))
            {
                // Matching is by text, so a saved device that is now hidden or gone leaves the
                // first button selected.
                foreach (OutlookStyleControls.OutlookBarButton btn in outlookBar.Buttons)
                {
                    if (btn.Text == strSelSev)
                    {
                        outlookBar.SelectedButton = btn;
                        break;
                    }
                }
            }

            // renew addIns
            RefreshAddInList();
        }

        //################################################################
        private void RefreshAddInList()
        {
            // Items are removed from the end, one at a time, inside BeginUpdate/EndUpdate so the
            // list repaints once.
            addIns.BeginUpdate();
            // remove add-ins
            for (int i = addIns.Items.Count - 1; i >= 0; i--)
                addIns.Items.RemoveAt(i);
            addIns.EndUpdate();

            // add add-ins
            if (outlookBar.SelectedButton != null && outlookBar.Buttons.Count > 0)
            {
                // The last button counts as All. With one group there is no All button, and
                // treating that single button as All still yields only its add-ins, because it is
                // then the only visible group.
                bool isAllButton = outlookBar.SelectedButton == outlookBar.Buttons[outlookBar.Buttons.Count - 1];
                string selectedDevice = outlookBar.SelectedButton.Text;
                // An empty group name asks GroupManager for the add-ins of all visible groups.
                foreach (Library.AddIn.AddIn ai in _groupManager.GetVisibleAddInsForGroup(isAllButton ? String.Empty : selectedDevice))
                {
                    addIns.Items.Add(ai);
                }
                if (addIns.Items.Count > 0) addIns.SelectedIndex = 0;
            }
            // The singular text is chosen only for exactly one add-in; 0 or 2 and more use the
            // plural format, with the count passed as the format argument.
            bitmStatus.Caption = String.Format(
                (addIns.Items.Count != 1 ?
                Properties.Resources.StatusAddInCountMany :
                Properties.Resources.StatusAddInCountOne),
                addIns.Items.Count);

            // With an empty list, running, connecting, disconnecting, simulation and port
            // selection are all disabled.
            bool btnsEnabled = (addIns.Items.Count > 0);
            bbtnRun.Enabled = btnsEnabled;
            bbtnConnect.Enabled = btnsEnabled;
            bbtnDisconnect.Enabled = btnsEnabled;
            bbtnSimulation.Enabled = btnsEnabled;
            bitmConnection.Enabled = btnsEnabled;
        }

        //################################################################
        private void SelectedAddInChanged()
        {
            // Rebuilds the port list for a newly selected add-in and picks a port. The caption is
            // captured before anything changes so it can be compared afterwards.
            string strSelectedPortNew = bitmConnection.Caption;
            // Remembers the caption when it is a serial port (compared case-insensitively), so a
            // later add-in can return to it.
            if (strSelectedPortNew.StartsWith("COM", StringComparison.InvariantCultureIgnoreCase))
            {
                _strLastSelectedComPort = strSelectedPortNew;
            }
            // Runs only when the selection differs from aiOld; reselecting the same add-in keeps
            // the connection and the port.
            if (addIns.SelectedItems.Count > 0 && !SelectedAddIn.Equals(aiOld))
            {
                // add-in changed
                Disconnect();
                AddIn ai = SelectedAddIn;
                // ComPort items
                bitmConnection.Strings.Clear();
                // Each communication type contributes entries: USB adds one localized entry,
                // SERIAL adds every port name from GetSerialPortNames, and other types add
                // nothing. An add-in with no types leaves the list empty and the caption as it
                // was.
                foreach (CommunicationTypes ct in ai.ComTypes)
                {
                    CommunicationTypes tp = ct;
                    switch (tp)
                    {
                        case CommunicationTypes.USB:
                            bitmConnection.Strings.Add(Properties.Resources.USBConnector);
                            break;
                        case CommunicationTypes.SERIAL:
                            string[] ports = Peldetix.Toolbox.RemoteApp.Remote.Main.GetSerialPortNames();
                            foreach (string port in ports)
                            {
                                bitmConnection.Strings.Add(port);
                            }
                            break;
                        default:
                            break;
                    }
                }
                // Preference order: the remembered COM port, then the caption from before the
                // change, then the first entry. Example: remembered COM3, previous caption USB,
                // and list USB, COM1, COM3 gives COM3; with the list USB, COM1 it falls back to
                // USB.
                if (bitmConnection.Strings.Count > 0)
                {
                    if (bitmConnection.Strings.Contains(_strLastSelectedComPort))
                    {
                        bitmConnection.Caption = _strLastSelectedComPort;
                    }
                    else if (bitmConnection.Strings.Contains(strSelectedPortNew))
                    {
                        bitmConnection.Caption = strSelectedPortNew;
                    }
                    else
                    {
                        bitmConnection.Caption = bitmConnection.Strings[0];
                    }
                    // The chosen port is persisted at once, and if it differs from the caption
                    // before the change, any connection is dropped.
                    Config cfg = Config.GetInstance();
                    cfg.SetValue("Toolbox", "SelectedPort", bitmConnection.Caption);
                    if (bitmConnection.Caption != strSelectedPortNew)
                    {
                        Disconnect();
                    }
                }
                // Simulation is offered only if the add-in supports it; Connect reads this Enabled
                // state.
                bbtnSimulation.Enabled = ai.SimulationSupport;
                bbtnConnect.Enabled = !_bIsConnected;
                bbtnDisconnect.Enabled = _bIsConnected;
                // Recorded last, so a later event for the same add-in skips the rebuild.
                aiOld = SelectedAddIn;
            }
        }

        //################################################################

        //################################################################
        private void SetWaitCursor()
        {
            // DoEvents lets the cursor change paint before the blocking work that follows.
            Cursor = Cursors.WaitCursor;
            Application.DoEvents();
        }

        //################################################################
        private void SetDefaultCursor()
        {
            Cursor = Cursors.Default;
            Application.DoEvents();
        }

        //################################################################
        private void RunAddIn()
        {
            #region connection and driver instance handling

            // Without a connection the user is asked whether to connect, and declining aborts. A
            // connect attempt that fails also aborts, because Connect reports its own errors and
            // leaves _bIsConnected false.
            if (!_bIsConnected)
            {
                if (MessageBoxFactory.ShowSimpleQuestion(
                    Properties.Resources.RunAddInNoConnectionMsg,
                    Properties.Resources.RunAddInNoConnectionMsgTitle) == DialogResult.No)
                {
                    return;
                }
                else
                {
                    Connect();
                    if (!_bIsConnected) return;
                }
            }
            // Creates the add-in object through AssemblySupport; null means the class could not be
            // loaded.
            IAddIn ai = AddIn;
            if (ai == null)
            {
                MessageBoxFactory.ShowError(Properties.Resources.RunAddInClassNotFoundMsg,
                                            Properties.Resources.RunAddInErrorMsgTitle);
                return;
            }
            #endregion

            try
            {
                // Run receives the connected driver and this form. A false result is reported as
                // an execution error, but execution still continues to the close-connection check
                // below.
                if (!ai.Run(_driver, this))
                {
                    MessageBoxFactory.ShowError(
                        Properties.Resources.RunAddInExecutionErrorMsg,
                        Properties.Resources.RunAddInErrorMsgTitle);
                }
            }
            catch (CommunicationErrorAbortException ex2)
            {
                // A communication abort is shown and the method returns, so
                // CloseConnectionAfterExecution is not applied and the connection stays open.
                handleError("RunAddIn", ex2);
                return;
            }
            catch (Exception ex)
            {
                // Other exceptions propagate to the calling event handler's catch, which shows
                // them through handleError.
                throw ex;
            }

            // Add-ins that request it have their connection closed after Run returns, whether it
            // succeeded or not.
            if (ai.CloseConnectionAfterExecution)
            {
                Disconnect();
            }
        }

        //################################################################
        private void Connect()
        {
            // Creates a fresh driver for the selected add-in, applies the port and simulation
            // settings, and connects; on success the Connect button is disabled and _bIsConnected
            // is set. Failures are reported with a message box rather than thrown, so callers
            // check _bIsConnected afterwards.
            SetWaitCursor();
            try
            {
                // The driver type may lie in another assembly than the add-in (044's TR Mark II
                // add-in drives 035's driver), so it is created from the type itself.
                _driver =
                    (IDriver)Activator.CreateInstance(AddIn.DriverType);
            }
            catch (Exception ex)
            {
                SetDefaultCursor();
                handleError("Connect", ex);
            }

            if (_driver != null)
            {
                // If a connection is marked open and the driver's port differs from the selected
                // one, Disconnect runs before the new port is applied.
                if (_bIsConnected && _driver.PortName != SelectedPortName)
                {
                    Disconnect();
                }
                _driver.PortName = SelectedPortName;
                // Simulation applies only when the add-in allows it (the button is enabled) and
                // the user has checked it.
                _driver.Simulation = (_bSimulation && bbtnSimulation.Enabled);

                if (_driver.Connect())
                {
                    bbtnConnect.Enabled = false;
                    bbtnDisconnect.Enabled = true;
                    _bIsConnected = true;
                }
                else
                {
                    SetDefaultCursor();
                    // LastException carries the driver's reason for the failed connect.
                    MessageBoxFactory.ShowError(_driver.LastException.Message,
                                                Properties.Resources.ConnectConnectionErrorMsgTitle);
                }

            }
            else
            {
                SetDefaultCursor();
                MessageBoxFactory.ShowError(Properties.Resources.ConnectDriverInstanceErrorMsg,
                                            Properties.Resources.ConnectConnectionErrorMsgTitle);
            }
            // The cursor is reset on every path; the earlier resets in the failure branches
            // restore it before the message box appears.
            SetDefaultCursor();
        }

        //################################################################
        private void Disconnect()
        {
            // Works even when no driver exists yet, and resets the button states and flag either
            // way. That is why it can be called before switching add-ins or groups and before
            // closing.
            try
            {
                SetWaitCursor();
                if (_driver != null)
                {
                    _driver.Disconnect();
                }
                bbtnDisconnect.Enabled = false;
                bbtnConnect.Enabled = true;
                _bIsConnected = false;
                SetDefaultCursor();
            }
            catch (Exception ex)
            {
                handleError("Disconnect", ex);
            }
        }
        //################################################################
        private void SetLanguage(CultureInfo culture)
        {
            try
            {
                // Stores the culture's LCID (for example 1033 for en-US), which Main_Load reads
                // back as ProductLanguage. It then sets the reload flag and closes the form; the
                // form is not relocalized here.
                Config cfg = Config.GetInstance();
                cfg.SetValue("Toolbox", "ProductLanguage", culture.LCID);
                // set a flag which indicates whether the current form needs to be shown another time due to changes of the language 
                _bReloadForm = true;
                // close the current form
                Close();
            }
            catch (Exception ex)
            {
                handleError("SetLanguage", ex);
            }
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Container that owns the components created with it, such as the application menu, the
        /// look-and-feel component and the popup menu; Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraBars.Ribbon.RibbonControl ribbon;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribpgAddIns;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribgrpConnection;
        private DevExpress.XtraBars.Ribbon.RibbonStatusBar ribbonStatusBar;
        private DevExpress.XtraEditors.PanelControl clientPanel;
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl1;
        private DevExpress.XtraBars.BarButtonItem bbtnConnect;
        private DevExpress.XtraBars.BarButtonItem bbtnDisconnect;
        private DevExpress.XtraBars.BarCheckItem bbtnSimulation;
        private DevExpress.LookAndFeel.DefaultLookAndFeel defaultLookAndFeel1;
        private DevExpress.XtraBars.Ribbon.ApplicationMenu applicationMenu1;
        /// <summary>
        /// Holds one button per visible device group; RefreshAddInGroups clears the designer's
        /// buttons and adds its own.
        /// </summary>
        private OutlookStyleControls.OutlookBar outlookBar;
        private DevExpress.XtraBars.BarSubItem barSubItem1;
        private DevExpress.XtraBars.BarLinkContainerItem barLinkContainerItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem4;
        /// <summary>
        /// List of AddIn descriptions for the selected group; its events drive selection, running
        /// and the popup menu.
        /// </summary>
        private AddInListBox addIns;
        private DevExpress.XtraBars.BarButtonItem barButtonItem3;
        private DevExpress.XtraBars.BarButtonItem barButtonItem5;
        private DevExpress.XtraBars.BarButtonItem barButtonItem6;
        private DevExpress.XtraBars.BarButtonItem barButtonItem7;
        private DevExpress.XtraBars.BarButtonItem bbtnRun;
        private DevExpress.XtraBars.BarButtonGroup bgrpConnection;
        private DevExpress.XtraBars.BarCheckItem barCheckItem1;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribgrpConnector;
        /// <summary>
        /// Port chooser. Its Strings keep the designer defaults until SelectedAddInChanged rebuilds
        /// them, and its Caption is the selected port.
        /// </summary>
        private DevExpress.XtraBars.BarListItem bitmConnection;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private DevExpress.XtraBars.BarButtonItem bitmExit;
        private DevExpress.XtraBars.BarButtonItem bitmDefaultSettings;
        private DevExpress.XtraBars.BarButtonItem bitmInfo;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribpgOptions;
        /// <summary>
        /// Status bar text that shows the number of listed add-ins.
        /// </summary>
        private DevExpress.XtraBars.BarStaticItem bitmStatus;
        private DevExpress.XtraBars.PopupMenu popupAddIns;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribgrpLanguage;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit2;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit3;
        private DevExpress.XtraBars.BarEditItem barEditItem3;
        private DevExpress.XtraBars.BarEditItem barEditItem4;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit4;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit5;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit6;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox repositoryItemImageComboBox1;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox repositoryItemImageComboBox2;
        /// <summary>
        /// The German and English buttons share check group index 1 in InitializeComponent, so
        /// pressing one releases the other.
        /// </summary>
        private DevExpress.XtraBars.BarButtonItem bbtnLanguageDE;
        private DevExpress.XtraBars.BarButtonItem bbtnLanguageEN;
        /// <summary>
        /// Empty in the designer; Main_Load adds one check button per device group.
        /// </summary>
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribgrpDevice;

        /// <summary>
        /// Releases the components container when disposing explicitly, then lets the base form
        /// dispose its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the outlook bar and add-in list sit in a split container inside the
        /// client panel, the ribbon has an add-ins page and an options page, and the event handlers
        /// are wired here. The six empty outlook bar buttons and the default port entries are
        /// cleared and rebuilt at runtime once the add-ins are loaded.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            OutlookStyleControls.OutlookBarButton outlookBarButton1 = new OutlookStyleControls.OutlookBarButton();
            OutlookStyleControls.OutlookBarButton outlookBarButton2 = new OutlookStyleControls.OutlookBarButton();
            OutlookStyleControls.OutlookBarButton outlookBarButton3 = new OutlookStyleControls.OutlookBarButton();
            OutlookStyleControls.OutlookBarButton outlookBarButton4 = new OutlookStyleControls.OutlookBarButton();
            OutlookStyleControls.OutlookBarButton outlookBarButton5 = new OutlookStyleControls.OutlookBarButton();
            OutlookStyleControls.OutlookBarButton outlookBarButton6 = new OutlookStyleControls.OutlookBarButton();
            this.splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
            this.outlookBar = new OutlookStyleControls.OutlookBar();
            this.addIns = new AddInListBox();
            this.ribbon = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.applicationMenu1 = new DevExpress.XtraBars.Ribbon.ApplicationMenu(this.components);
            this.bitmInfo = new DevExpress.XtraBars.BarButtonItem();
            this.bitmDefaultSettings = new DevExpress.XtraBars.BarButtonItem();
            this.bitmExit = new DevExpress.XtraBars.BarButtonItem();
            this.bbtnConnect = new DevExpress.XtraBars.BarButtonItem();
            this.bbtnDisconnect = new DevExpress.XtraBars.BarButtonItem();
            this.bbtnSimulation = new DevExpress.XtraBars.BarCheckItem();
            this.barSubItem1 = new DevExpress.XtraBars.BarSubItem();
            this.barLinkContainerItem1 = new DevExpress.XtraBars.BarLinkContainerItem();
            this.barButtonItem4 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem5 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem6 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem7 = new DevExpress.XtraBars.BarButtonItem();
            this.bbtnRun = new DevExpress.XtraBars.BarButtonItem();
            this.bgrpConnection = new DevExpress.XtraBars.BarButtonGroup();
            this.barCheckItem1 = new DevExpress.XtraBars.BarCheckItem();
            this.bitmConnection = new DevExpress.XtraBars.BarListItem();
            this.bitmStatus = new DevExpress.XtraBars.BarStaticItem();
            this.bbtnLanguageDE = new DevExpress.XtraBars.BarButtonItem();
            this.bbtnLanguageEN = new DevExpress.XtraBars.BarButtonItem();
            this.ribpgAddIns = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribgrpConnection = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribgrpConnector = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribpgOptions = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribgrpDevice = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribgrpLanguage = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.repositoryItemCheckEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.repositoryItemCheckEdit3 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.repositoryItemCheckEdit4 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.repositoryItemCheckEdit5 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.repositoryItemCheckEdit6 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.repositoryItemImageComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.repositoryItemImageComboBox2 = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.ribbonStatusBar = new DevExpress.XtraBars.Ribbon.RibbonStatusBar();
            this.clientPanel = new DevExpress.XtraEditors.PanelControl();
            this.defaultLookAndFeel1 = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.components);
            this.barButtonItem3 = new DevExpress.XtraBars.BarButtonItem();
            this.popupAddIns = new DevExpress.XtraBars.PopupMenu(this.components);
            this.barEditItem3 = new DevExpress.XtraBars.BarEditItem();
            this.barEditItem4 = new DevExpress.XtraBars.BarEditItem();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).BeginInit();
            this.splitContainerControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ribbon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.applicationMenu1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.clientPanel)).BeginInit();
            this.clientPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.popupAddIns)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainerControl1
            // 
            resources.ApplyResources(this.splitContainerControl1, "splitContainerControl1");
            this.splitContainerControl1.Name = "splitContainerControl1";
            this.splitContainerControl1.Panel1.Controls.Add(this.outlookBar);
            resources.ApplyResources(this.splitContainerControl1.Panel1, "splitContainerControl1.Panel1");
            this.splitContainerControl1.Panel2.Controls.Add(this.addIns);
            resources.ApplyResources(this.splitContainerControl1.Panel2, "splitContainerControl1.Panel2");
            this.splitContainerControl1.SplitterPosition = 164;
            // 
            // outlookBar
            // 
            this.outlookBar.BackColor = System.Drawing.SystemColors.Window;
            this.outlookBar.ButtonHeight = 40;
            outlookBarButton1.Enabled = true;
            outlookBarButton1.Image = null;
            outlookBarButton1.Tag = null;
            outlookBarButton1.Text = "";
            outlookBarButton2.Enabled = true;
            outlookBarButton2.Image = null;
            outlookBarButton2.Tag = null;
            outlookBarButton2.Text = "";
            outlookBarButton3.Enabled = true;
            outlookBarButton3.Image = null;
            outlookBarButton3.Tag = null;
            outlookBarButton3.Text = "";
            outlookBarButton4.Enabled = true;
            outlookBarButton4.Image = null;
            outlookBarButton4.Tag = null;
            outlookBarButton4.Text = "";
            outlookBarButton5.Enabled = true;
            outlookBarButton5.Image = null;
            outlookBarButton5.Tag = null;
            outlookBarButton5.Text = "";
            outlookBarButton6.Enabled = true;
            outlookBarButton6.Image = null;
            outlookBarButton6.Tag = null;
            outlookBarButton6.Text = "";
            this.outlookBar.Buttons.Add(outlookBarButton1);
            this.outlookBar.Buttons.Add(outlookBarButton2);
            this.outlookBar.Buttons.Add(outlookBarButton3);
            this.outlookBar.Buttons.Add(outlookBarButton4);
            this.outlookBar.Buttons.Add(outlookBarButton5);
            this.outlookBar.Buttons.Add(outlookBarButton6);
            this.outlookBar.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.outlookBar, "outlookBar");
            this.outlookBar.GradientButtonHoverDark = System.Drawing.Color.FromArgb(247, 192, 91);
            this.outlookBar.GradientButtonHoverLight = System.Drawing.Color.FromArgb(255, 255, 220);
            this.outlookBar.GradientButtonNormalDark = System.Drawing.Color.FromArgb(178, 193, 140);
            this.outlookBar.GradientButtonNormalLight = System.Drawing.Color.FromArgb(234, 240, 207);
            this.outlookBar.GradientButtonSelectedDark = System.Drawing.Color.FromArgb(239, 150, 21);
            this.outlookBar.GradientButtonSelectedLight = System.Drawing.Color.FromArgb(251, 230, 148);
            this.outlookBar.Name = "outlookBar";
            this.outlookBar.SelectedButton = null;
            this.outlookBar.Click += new OutlookStyleControls.OutlookBar.ButtonClickEventHandler(this.outlookBar_Click);
            // 
            // addIns
            // 
            this.addIns.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.addIns, "addIns");
            this.addIns.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.addIns.FormattingEnabled = true;
            this.addIns.GradientButtonSelectedDark = System.Drawing.Color.FromArgb(239, 150, 21);
            this.addIns.GradientButtonSelectedLight = System.Drawing.Color.FromArgb(251, 230, 148);
            this.addIns.Name = "addIns";
            this.addIns.MouseUp += new System.Windows.Forms.MouseEventHandler(this.addIns_MouseUp);
            this.addIns.SelectedIndexChanged += new System.EventHandler(this.addIns_SelectedIndexChanged);
            this.addIns.DoubleClick += new System.EventHandler(this.addIns_DoubleClick);
            this.addIns.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.addIns_KeyPress);
            // 
            // ribbon
            // 
            this.ribbon.ApplicationButtonDropDownControl = this.applicationMenu1;
            resources.ApplyResources(this.ribbon, "ribbon");
            this.ribbon.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.bbtnConnect,
            this.bbtnDisconnect,
            this.bbtnSimulation,
            this.barSubItem1,
            this.barLinkContainerItem1,
            this.barButtonItem4,
            this.barButtonItem5,
            this.barButtonItem6,
            this.barButtonItem7,
            this.bbtnRun,
            this.bgrpConnection,
            this.barCheckItem1,
            this.bitmConnection,
            this.bitmExit,
            this.bitmDefaultSettings,
            this.bitmInfo,
            this.bitmStatus,
            this.bbtnLanguageDE,
            this.bbtnLanguageEN});
            this.ribbon.MaxItemId = 69;
            this.ribbon.Name = "ribbon";
            this.ribbon.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.ribpgAddIns,
            this.ribpgOptions});
            this.ribbon.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemComboBox1,
            this.repositoryItemCheckEdit1,
            this.repositoryItemCheckEdit2,
            this.repositoryItemCheckEdit3,
            this.repositoryItemCheckEdit4,
            this.repositoryItemCheckEdit5,
            this.repositoryItemCheckEdit6,
            this.repositoryItemImageComboBox1,
            this.repositoryItemImageComboBox2});
            this.ribbon.SelectedPage = this.ribpgAddIns;
            this.ribbon.ShowPageHeadersMode = DevExpress.XtraBars.Ribbon.ShowPageHeadersMode.ShowOnMultiplePages;
            this.ribbon.ShowToolbarCustomizeItem = false;
            this.ribbon.StatusBar = this.ribbonStatusBar;
            this.ribbon.Toolbar.ShowCustomizeItem = false;
            this.ribbon.ShowCustomizationMenu += new DevExpress.XtraBars.Ribbon.RibbonCustomizationMenuEventHandler(this.ribbon_ShowCustomizationMenu);
            // 
            // applicationMenu1
            // 
            this.applicationMenu1.BottomPaneControlContainer = null;
            this.applicationMenu1.ItemLinks.Add(this.bitmInfo);
            this.applicationMenu1.ItemLinks.Add(this.bitmDefaultSettings);
            this.applicationMenu1.ItemLinks.Add(this.bitmExit);
            this.applicationMenu1.Name = "applicationMenu1";
            this.applicationMenu1.Ribbon = this.ribbon;
            this.applicationMenu1.RightPaneControlContainer = null;
            // 
            // bitmInfo
            // 
            resources.ApplyResources(this.bitmInfo, "bitmInfo");
            this.bitmInfo.Id = 39;
            this.bitmInfo.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F1);
            this.bitmInfo.LargeGlyph = Properties.Resources.About;
            this.bitmInfo.Name = "bitmInfo";
            this.bitmInfo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bitmInfo_ItemClick);
            // 
            // bitmDefaultSettings
            // 
            resources.ApplyResources(this.bitmDefaultSettings, "bitmDefaultSettings");
            this.bitmDefaultSettings.Id = 38;
            this.bitmDefaultSettings.LargeGlyph = Properties.Resources.ResetSettings;
            this.bitmDefaultSettings.Name = "bitmDefaultSettings";
            this.bitmDefaultSettings.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bitmDefaultSettings_ItemClick);
            // 
            // bitmExit
            // 
            resources.ApplyResources(this.bitmExit, "bitmExit");
            this.bitmExit.Id = 37;
            this.bitmExit.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F4 | System.Windows.Forms.Keys.Alt);
            this.bitmExit.LargeGlyph = Properties.Resources.Exit;
            this.bitmExit.Name = "bitmExit";
            this.bitmExit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bitmExit_ItemClick);
            // 
            // bbtnConnect
            // 
            resources.ApplyResources(this.bbtnConnect, "bbtnConnect");
            this.bbtnConnect.Id = 0;
            this.bbtnConnect.LargeGlyph = Properties.Resources.Connect;
            this.bbtnConnect.Name = "bbtnConnect";
            this.bbtnConnect.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.bbtnConnect.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbtnConnect_ItemClick);
            // 
            // bbtnDisconnect
            // 
            resources.ApplyResources(this.bbtnDisconnect, "bbtnDisconnect");
            this.bbtnDisconnect.Glyph = Properties.Resources.Disconnect;
            this.bbtnDisconnect.Id = 1;
            this.bbtnDisconnect.Name = "bbtnDisconnect";
            this.bbtnDisconnect.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.bbtnDisconnect.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbtnDisconnect_ItemClick);
            // 
            // bbtnSimulation
            // 
            resources.ApplyResources(this.bbtnSimulation, "bbtnSimulation");
            this.bbtnSimulation.Glyph = Properties.Resources.Simulation;
            this.bbtnSimulation.Id = 2;
            this.bbtnSimulation.Name = "bbtnSimulation";
            this.bbtnSimulation.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.bbtnSimulation.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.bbtnSimulation_CheckedChanged);
            // 
            // barSubItem1
            // 
            resources.ApplyResources(this.barSubItem1, "barSubItem1");
            this.barSubItem1.Id = 14;
            this.barSubItem1.Name = "barSubItem1";
            // 
            // barLinkContainerItem1
            // 
            resources.ApplyResources(this.barLinkContainerItem1, "barLinkContainerItem1");
            this.barLinkContainerItem1.Id = 15;
            this.barLinkContainerItem1.Name = "barLinkContainerItem1";
            // 
            // barButtonItem4
            // 
            resources.ApplyResources(this.barButtonItem4, "barButtonItem4");
            this.barButtonItem4.Id = 16;
            this.barButtonItem4.Name = "barButtonItem4";
            // 
            // barButtonItem5
            // 
            resources.ApplyResources(this.barButtonItem5, "barButtonItem5");
            this.barButtonItem5.Id = 19;
            this.barButtonItem5.Name = "barButtonItem5";
            // 
            // barButtonItem6
            // 
            resources.ApplyResources(this.barButtonItem6, "barButtonItem6");
            this.barButtonItem6.Id = 20;
            this.barButtonItem6.Name = "barButtonItem6";
            // 
            // barButtonItem7
            // 
            resources.ApplyResources(this.barButtonItem7, "barButtonItem7");
            this.barButtonItem7.Id = 21;
            this.barButtonItem7.Name = "barButtonItem7";
            // 
            // bbtnRun
            // 
            resources.ApplyResources(this.bbtnRun, "bbtnRun");
            this.bbtnRun.Glyph = Properties.Resources.Run;
            this.bbtnRun.Id = 24;
            this.bbtnRun.LargeGlyph = Properties.Resources.Run;
            this.bbtnRun.Name = "bbtnRun";
            this.bbtnRun.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbtnRun_ItemClick);
            // 
            // bgrpConnection
            // 
            resources.ApplyResources(this.bgrpConnection, "bgrpConnection");
            this.bgrpConnection.Id = 26;
            this.bgrpConnection.Name = "bgrpConnection";
            // 
            // barCheckItem1
            // 
            resources.ApplyResources(this.barCheckItem1, "barCheckItem1");
            this.barCheckItem1.Id = 29;
            this.barCheckItem1.Name = "barCheckItem1";
            // 
            // bitmConnection
            // 
            resources.ApplyResources(this.bitmConnection, "bitmConnection");
            this.bitmConnection.Id = 33;
            this.bitmConnection.LargeGlyph = Properties.Resources.Connection;
            this.bitmConnection.Name = "bitmConnection";
            this.bitmConnection.Strings.AddRange(new object[] {
            "USB",
            "COM1",
            "COM2",
            "COM3"});
            this.bitmConnection.ListItemClick += new DevExpress.XtraBars.ListItemClickEventHandler(this.bitmConnection_ListItemClick);
            // 
            // bitmStatus
            // 
            this.bitmStatus.Id = 40;
            this.bitmStatus.Name = "bitmStatus";
            this.bitmStatus.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // bbtnLanguageDE
            // 
            this.bbtnLanguageDE.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.bbtnLanguageDE, "bbtnLanguageDE");
            this.bbtnLanguageDE.Down = true;
            this.bbtnLanguageDE.GroupIndex = 1;
            this.bbtnLanguageDE.Id = 67;
            this.bbtnLanguageDE.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F5 | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Control);
            this.bbtnLanguageDE.LargeGlyph = Properties.Resources.LanguageDE;
            this.bbtnLanguageDE.Name = "bbtnLanguageDE";
            this.bbtnLanguageDE.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbtnLanguageDE_ItemClick);
            // 
            // bbtnLanguageEN
            // 
            this.bbtnLanguageEN.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.bbtnLanguageEN, "bbtnLanguageEN");
            this.bbtnLanguageEN.GroupIndex = 1;
            this.bbtnLanguageEN.Id = 68;
            this.bbtnLanguageEN.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F6 | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Control);
            this.bbtnLanguageEN.LargeGlyph = Properties.Resources.LanguageEN;
            this.bbtnLanguageEN.Name = "bbtnLanguageEN";
            this.bbtnLanguageEN.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbtnLanguageEN_ItemClick);
            // 
            // ribpgAddIns
            // 
            this.ribpgAddIns.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribgrpConnection,
            this.ribgrpConnector});
            this.ribpgAddIns.Name = "ribpgAddIns";
            resources.ApplyResources(this.ribpgAddIns, "ribpgAddIns");
            // 
            // ribgrpConnection
            // 
            this.ribgrpConnection.AllowMinimize = false;
            this.ribgrpConnection.ItemLinks.Add(this.bbtnRun);
            this.ribgrpConnection.ItemLinks.Add(this.bbtnConnect, true);
            this.ribgrpConnection.ItemLinks.Add(this.bbtnDisconnect);
            this.ribgrpConnection.ItemLinks.Add(this.bbtnSimulation, true);
            this.ribgrpConnection.Name = "ribgrpConnection";
            this.ribgrpConnection.ShowCaptionButton = false;
            resources.ApplyResources(this.ribgrpConnection, "ribgrpConnection");
            // 
            // ribgrpConnector
            // 
            this.ribgrpConnector.AllowMinimize = false;
            this.ribgrpConnector.ItemLinks.Add(this.bitmConnection);
            this.ribgrpConnector.Name = "ribgrpConnector";
            this.ribgrpConnector.ShowCaptionButton = false;
            resources.ApplyResources(this.ribgrpConnector, "ribgrpConnector");
            // 
            // ribpgOptions
            // 
            this.ribpgOptions.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribgrpDevice,
            this.ribgrpLanguage});
            this.ribpgOptions.Name = "ribpgOptions";
            resources.ApplyResources(this.ribpgOptions, "ribpgOptions");
            // 
            // ribgrpDevice
            // 
            this.ribgrpDevice.Name = "ribgrpDevice";
            this.ribgrpDevice.ShowCaptionButton = false;
            resources.ApplyResources(this.ribgrpDevice, "ribgrpDevice");
            // 
            // ribgrpLanguage
            // 
            this.ribgrpLanguage.ItemLinks.Add(this.bbtnLanguageDE);
            this.ribgrpLanguage.ItemLinks.Add(this.bbtnLanguageEN);
            this.ribgrpLanguage.Name = "ribgrpLanguage";
            this.ribgrpLanguage.ShowCaptionButton = false;
            resources.ApplyResources(this.ribgrpLanguage, "ribgrpLanguage");
            // 
            // repositoryItemComboBox1
            // 
            resources.ApplyResources(this.repositoryItemComboBox1, "repositoryItemComboBox1");
            this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
            // 
            // repositoryItemCheckEdit1
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit1, "repositoryItemCheckEdit1");
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            // 
            // repositoryItemCheckEdit2
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit2, "repositoryItemCheckEdit2");
            this.repositoryItemCheckEdit2.Name = "repositoryItemCheckEdit2";
            // 
            // repositoryItemCheckEdit3
            // 
            this.repositoryItemCheckEdit3.AppearanceFocused.BackColor = System.Drawing.Color.Red;
            this.repositoryItemCheckEdit3.AppearanceFocused.Options.UseBackColor = true;
            this.repositoryItemCheckEdit3.LookAndFeel.SkinName = "Lilian";
            this.repositoryItemCheckEdit3.LookAndFeel.UseWindowsXPTheme = true;
            this.repositoryItemCheckEdit3.Name = "repositoryItemCheckEdit3";
            this.repositoryItemCheckEdit3.NullStyle = DevExpress.XtraEditors.Controls.StyleIndeterminate.Grayed;
            // 
            // repositoryItemCheckEdit4
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit4, "repositoryItemCheckEdit4");
            this.repositoryItemCheckEdit4.Name = "repositoryItemCheckEdit4";
            // 
            // repositoryItemCheckEdit5
            // 
            this.repositoryItemCheckEdit5.AllowFocused = false;
            resources.ApplyResources(this.repositoryItemCheckEdit5, "repositoryItemCheckEdit5");
            this.repositoryItemCheckEdit5.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Style11;
            this.repositoryItemCheckEdit5.Name = "repositoryItemCheckEdit5";
            // 
            // repositoryItemCheckEdit6
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit6, "repositoryItemCheckEdit6");
            this.repositoryItemCheckEdit6.Name = "repositoryItemCheckEdit6";
            // 
            // repositoryItemImageComboBox1
            // 
            resources.ApplyResources(this.repositoryItemImageComboBox1, "repositoryItemImageComboBox1");
            this.repositoryItemImageComboBox1.Name = "repositoryItemImageComboBox1";
            // 
            // repositoryItemImageComboBox2
            // 
            resources.ApplyResources(this.repositoryItemImageComboBox2, "repositoryItemImageComboBox2");
            this.repositoryItemImageComboBox2.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] {
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("repositoryItemImageComboBox2.Items"), resources.GetObject("repositoryItemImageComboBox2.Items1"), ((int)(resources.GetObject("repositoryItemImageComboBox2.Items2")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("repositoryItemImageComboBox2.Items3"), resources.GetObject("repositoryItemImageComboBox2.Items4"), ((int)(resources.GetObject("repositoryItemImageComboBox2.Items5"))))});
            this.repositoryItemImageComboBox2.Name = "repositoryItemImageComboBox2";
            // 
            // ribbonStatusBar
            // 
            this.ribbonStatusBar.ItemLinks.Add(this.bitmStatus);
            resources.ApplyResources(this.ribbonStatusBar, "ribbonStatusBar");
            this.ribbonStatusBar.Name = "ribbonStatusBar";
            this.ribbonStatusBar.Ribbon = this.ribbon;
            // 
            // clientPanel
            // 
            this.clientPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.clientPanel.Controls.Add(this.splitContainerControl1);
            resources.ApplyResources(this.clientPanel, "clientPanel");
            this.clientPanel.Name = "clientPanel";
            // 
            // barButtonItem3
            // 
            resources.ApplyResources(this.barButtonItem3, "barButtonItem3");
            this.barButtonItem3.Glyph = ((System.Drawing.Image)(resources.GetObject("barButtonItem3.Glyph")));
            this.barButtonItem3.Id = 13;
            this.barButtonItem3.Name = "barButtonItem3";
            this.barButtonItem3.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            // 
            // popupAddIns
            // 
            this.popupAddIns.ItemLinks.Add(this.bbtnRun);
            this.popupAddIns.Name = "popupAddIns";
            this.popupAddIns.Ribbon = this.ribbon;
            // 
            // barEditItem3
            // 
            resources.ApplyResources(this.barEditItem3, "barEditItem3");
            this.barEditItem3.Edit = this.repositoryItemCheckEdit2;
            this.barEditItem3.Id = 43;
            this.barEditItem3.Name = "barEditItem3";
            // 
            // barEditItem4
            // 
            resources.ApplyResources(this.barEditItem4, "barEditItem4");
            this.barEditItem4.Edit = this.repositoryItemCheckEdit2;
            this.barEditItem4.Id = 43;
            this.barEditItem4.Name = "barEditItem4";
            // 
            // MainForm
            // 
            this.AllowFormGlass = DevExpress.Utils.DefaultBoolean.False;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.clientPanel);
            this.Controls.Add(this.ribbonStatusBar);
            this.Controls.Add(this.ribbon);
            this.Name = "MainForm";
            this.Ribbon = this.ribbon;
            this.StatusBar = this.ribbonStatusBar;
            this.Load += new System.EventHandler(this.Main_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Main_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).EndInit();
            this.splitContainerControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ribbon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.applicationMenu1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.clientPanel)).EndInit();
            this.clientPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.popupAddIns)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Groups the reflected add-ins by their GroupName, tracks a persisted visibility flag per
        /// group, and answers which groups and add-ins the outlook bar and list should show.
        /// </summary>
        private class GroupManager
        {
            /// <summary>
            /// Shared Config singleton, used to read and persist each group's visibility.
            /// </summary>
            private Config _cfg = Config.GetInstance();
            private List<AddIn> _addIns = new List<AddIn>();
            private List<Group> _groups = new List<Group>();

            /// <summary>
            /// Groups are created in the order their names first appear among the add-ins; for
            /// example, add-ins in groups A, B, A yield groups A and B.
            /// </summary>
            public GroupManager(AddIn[] addIns)
            {
                _addIns.AddRange(addIns);
                // extend grouping
                foreach (AddIn ai in _addIns)
                {
                    bool bGroupExists = false;
                    foreach (Group group in _groups)
                    {
                        if (group.Name == ai.GroupName)
                        {
                            bGroupExists = true;
                            break;
                        }
                    }
                    if (!bGroupExists)
                    {
                        Group g = new Group();
                        g.Name = ai.GroupName;
                        // Visibility is read from the config section named by a resource string,
                        // keyed by the group name, and defaults to true so that new groups appear.
                        g.Visible = _cfg.GetValueAsBoolean(Properties.Resources.GroupManagerRegKeyVisibleDevices, g.Name, true);
                        _groups.Add(g);
                    }
                }
            }

            /// <summary>
            /// Unknown group names count as hidden.
            /// </summary>
            public bool IsGroupVisible(string groupName)
            {
                foreach (Group g in _groups)
                {
                    if (g.Name == groupName)
                        return g.Visible;
                }
                return false;
            }

            /// <summary>
            /// Group is a struct, so the list element is copied out, changed and written back;
            /// changing the copy alone would leave the list untouched. Unknown names are ignored
            /// and nothing is saved.
            /// </summary>
            public void SetGroupVisible(string groupName, bool visible)
            {
                for (int i = 0; i < _groups.Count; i++)
                {
                    if (_groups[i].Name == groupName)
                    {
                        Group g = _groups[i];
                        g.Visible = visible;
                        _groups[i] = g;
                        _cfg.SetValue(Properties.Resources.GroupManagerRegKeyVisibleDevices, groupName, visible);
                        return;
                    }
                }
            }

            /// <summary>
            /// Returns a new array of Group values, so changes to its elements do not affect the
            /// manager.
            /// </summary>
            public Group[] GetGroups()
            {
                return _groups.ToArray();
            }

            public string[] GetVisibleGroupNames()
            {
                List<string> list = new List<string>();
                foreach (Group g in _groups)
                {
                    if (g.Visible) list.Add(g.Name);
                }
                return list.ToArray();
            }

            /// <summary>
            /// A non-empty name returns that group's add-ins whatever its visibility. An empty name
            /// returns the add-ins of every visible group, in the order they were passed to the
            /// constructor.
            /// </summary>
            public AddIn[] GetVisibleAddInsForGroup(string groupName)
            {
                List<AddIn> list = new List<AddIn>();
                foreach (AddIn ai in _addIns)
                {
                    if (groupName.Length > 0)
                    {
                        if (ai.GroupName == groupName)
                        {
                            list.Add(ai);
                        }
                    }
                    else
                    {
                        if (IsGroupVisible(ai.GroupName))
                        {
                            list.Add(ai);
                        }
                    }
                }
                return list.ToArray();
            }

            /// <summary>
            /// Name and visibility of one device group; being a value type, it needs the
            /// copy-and-write-back in SetGroupVisible.
            /// </summary>
            public struct Group
            {
                public string Name;
                public bool Visible;
            }
        }

    }
}
