/*
 * Hosts the main window: the user picks a transformer profile, one of its checks and one of that
 * check's measurements, while a device driver connects to the instrument. Selection cascades down
 * that chain: a profile change rebinds and selects a check, a check change rebuilds and selects a
 * measurement, and a measurement change swaps the viewer control in the lower panel. The setEnable
 * methods follow the same chain, so each level's buttons reflect whether a selection exists below
 * it. Device events toggle the connection and measuring controls, and removable-drive events
 * rebuild the USB import and export menus.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO.Ports;
using System.ComponentModel;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using Peldetix.Toolbox.Library.Driver;
using System.Reflection;
using Peldetix.Toolbox.RemoteApp.Library;
using Peldetix.DataAdapter;
using Peldetix.Toolbox.RemoteApp.Remote.Drivers.Base;
using Peldetix.Toolbox.Library;
using System.Windows.Forms;
using System.IO;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using Peldetix.Toolbox.RemoteApp.Remote.DataAdapters;
using System.Globalization;

namespace Peldetix.Toolbox.RemoteApp.Remote {
    public partial class Main : RibbonForm {
        /// <summary>
        /// Archive holding every transformer profile, check and measurement; created in the
        /// constructor and saved on request or on close.
        /// </summary>
        Archiv _adapter;
        /// <summary>
        /// True from the constructor until Main_Load finishes; btnConnect_ItemClick reads it to
        /// decide whether to keep the driver's simulation setting.
        /// </summary>
        Boolean FlagInit;
        IDriver _Driver;
        IDevice _CurrentDevice;
        Config _config;
        /// <summary>
        /// Cached viewer for measurements not served by the connected device; rebuilt by
        /// CurrentControl when the measurement's device type changes.
        /// </summary>
        IControl _currentControl;
        private DriveDetector _driveDetector;
        /// <summary>
        /// Last COM port shown in the connection list, so switching to a USB-only device and back
        /// restores the serial port choice.
        /// </summary>
        private string _strLastSelectedComPort;

        private IDevice CurrentDevice {
            get {
                return _CurrentDevice;
            }
            // Each assignment subscribes the form's four handlers to the new device's events;
            // connection and measuring state reach the UI only through these events.
            set {
                _CurrentDevice = value;
                _CurrentDevice.DeviceConnected += new EventHandler(_CurrentDevice_DeviceConnected);
                _CurrentDevice.DeviceDisconnected += new EventHandler(_CurrentDevice_DeviceDisconnected);
                _CurrentDevice.MeasureStarted += new EventHandler(_CurrentDevice_MeasureStarted);
                _CurrentDevice.MeasureEnded += new EventHandler(_CurrentDevice_MeasureEnded);
            }
        }

        private IControl CurrentControl {
            get {
                // The cache is rebuilt when empty or when the measurement's device type differs
                // from the cached control's type. Callers reach this only with a measurement
                // selected, since CurrentMeasurement is dereferenced here.
                if ( ( _currentControl == null ) ||  ( CurrentTransformer.GetMeasurementDeviceType( CurrentMeasurement ) != _currentControl.DeviceType ) ) {
                    // Rows from the winding-resistance header table get the winding-resistance
                    // viewer; any other row gets the turn-ratio viewer.
                    if ( CurrentMeasurement.Table == CurrentTransformer._structure.WRHeader ) {
                        _currentControl = new IWindingResistanceControl();
                    } else {
                        _currentControl = new ITurnRatioControl();
                    }
                }
                return _currentControl;
            }
        }

        private int CurrentProfilIndex {
            get {
                try {
                    // Finds the chooser's bound row by its key and reads the profile id column;
                    // any failure, such as no selection or no matching row, yields -1.
                    return Convert.ToInt32( ( ( DataRowView )cBProfileChooser.Properties.GetDataSourceRowByKeyValue( cBProfileChooser.EditValue ) ).Row[CurrentTransformer._structure.Profiles.ProfilIdColumn.ColumnName] );
                } catch {
                    return -1;
                }
            }
        }

        private Transformer CurrentTransformer {
            get {
                // Convert.ToInt32 turns a null edit value into 0, so with nothing selected the
                // archive is asked for index 0.
                Int32 index = Convert.ToInt32( cBProfileChooser.EditValue );
                return _adapter.GetTransformer( index );
            }
        }

        private TrafoProfilStructure.ProfilesRow CurrentProfil {
            get {
                try {
                    // Any exception from the transformer lookup or its profile is turned into
                    // null, which setEnableProfil uses to disable profile editing.
                    return CurrentTransformer.Profil;
                } catch {
                    return null;
                }
            }
        }

        private DateTime CurrentTrafoCheckIndex {
            get {
                try {
                    // A null or non-DateTime edit value makes the cast throw, which is reported as
                    // DateTime.MinValue.
                    return ( DateTime )cBTrafoChecks.EditValue;
                } catch {
                    return DateTime.MinValue;
                }
            }
        }

        private TrafoProfilStructure.TrafoCheckRow CurrentTrafoCheck {
            get {
                try {
                    // Null when no transformer or no matching check is found; many handlers test
                    // this to decide whether the check-level controls apply.
                    return CurrentTransformer.GetTrafoCheck( CurrentTrafoCheckIndex );
                } catch {
                    return null;
                }
            }
        }

        private DataRow CurrentMeasurement {
            get {
                // Measurement items are built with the header row as their value in
                // UpdateMeasurements, so the edit value is that row or null.
                return ( DataRow )cBMeasurements.EditValue;
            }
        }

        private Bitmap DeviceBitmap {
            get {
                Assembly ass = Assembly.GetExecutingAssembly();
                // Loads the embedded icon resource at 32 by 32 and converts it, creating a new
                // icon and bitmap on every read.
                Icon icon = new Icon( ass.GetManifestResourceStream("Peldetix.Toolbox.RemoteApp.Resources.device.gif"), 32, 32 );
                return icon.ToBitmap();
            }
        }

       
        public Main( IDriver driver,IDevice Device ) {
            FlagInit = true;
            // Controls must exist before any of the steps below touch them.
            InitializeComponent();
            // Fixes number and date formatting to en-US, which affects how dates and values are
            // shown in the combo boxes.
            Application.CurrentCulture = new CultureInfo( "en-US" );
            _Driver = driver;
            _strLastSelectedComPort = _Driver.PortName;
            _config = Config.getInstance();


            // Going through the property subscribes the connection and measuring handlers before
            // any connect attempt in Main_Load.
            CurrentDevice = Device;
            bitmConnection.Caption = driver.PortName;
            this.Text = "Peldetix Remote Application " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            
            // The same configured database folder is passed for both constructor arguments.
            _adapter = new Archiv(_config.DataBaseFolder, _config.DataBaseFolder);
            
            // Profiles are bound first because SetTrafoCheckView reads the check list of the
            // transformer the chooser now points at.
            SetProfilesView();
            SetTrafoCheckView();
           
			setEnableProfil();
            
            mnuDeviceSync.Visibility = BarItemVisibility.Always;

            SetUSBKeys();

            // Plugging in or removing a drive rebuilds the import and export menus through
            // SetUSBKeys.
            _driveDetector = new DriveDetector();
            _driveDetector.DeviceArrived += new DriveDetectorEventHandler( _driveDetector_DeviceArrived );
            _driveDetector.DeviceRemoved += new DriveDetectorEventHandler( _driveDetector_DeviceRemoved );
        }

        private void SetUSBKeys() {
            // All four menus are cleared first so repeated calls never pile up duplicate drive
            // entries; the two fixed Excel buttons are then re-added to the export menus.
            mnuDataExport.ItemLinks.Clear();
            mnuDataImport.ItemLinks.Clear();
            mnuTransformerExport.ItemLinks.Clear();
            mnuTransformerImport.ItemLinks.Clear();
            mnuDataExport.AddItem( btnDataExportExcel );
            mnuTransformerExport.AddItem( btnTransformerExportExcel );

            foreach ( System.IO.DriveInfo drive in System.IO.DriveInfo.GetDrives() ) {
                // Only removable drives that report ready and whose name does not start with A are
                // listed.
                if ( ( drive.DriveType == System.IO.DriveType.Removable ) && 
                    !drive.Name.StartsWith( "A" ) && ( drive.IsReady == true ) ) {
                    // Import entries need an existing PELDETIX\DATA folder, e.g.
                    // "E:\PELDETIX\DATA\"; export entries are offered for every listed drive.
                    if ( System.IO.Directory.Exists( drive.RootDirectory + @"PELDETIX\DATA\" ) ) {
                        BarButtonItem imp = new BarButtonItem();
                        // The item Name carries the drive root, which the click handlers use as
                        // the target path.
                        imp.Name = drive.Name;
                        imp.Caption = drive.Name;
                        imp.ItemClick += new ItemClickEventHandler( DataImportKey_ItemClick );
                        mnuDataImport.AddItem( imp );

                        BarButtonItem timp = new BarButtonItem();
                        timp.Name = drive.Name;
                        timp.Caption = drive.Name;
                        timp.ItemClick += new ItemClickEventHandler( TransformerImportKey_ItemClick );
                        mnuTransformerImport.AddItem( timp );
                    }

                    BarButtonItem exp = new BarButtonItem();
                    exp.Name = drive.Name;
                    exp.Caption = drive.Name;
                    exp.ItemClick += new ItemClickEventHandler( DataExportKey_ItemClick );
                    mnuDataExport.AddItem( exp );

                    BarButtonItem texp = new BarButtonItem();
                    texp.Name = drive.Name;
                    texp.Caption = drive.Name;
                    texp.ItemClick += new ItemClickEventHandler( TransformerExportKey_ItemClick );
                    mnuTransformerExport.AddItem( texp );
                }
            }
        }

        private void SetProfilesView() {
            cBProfileChooser.Properties.DataSource = _adapter.GetProfiles();
            cBProfileChooser.Properties.DisplayMember= "Name";
            // The Guid is the key, so later code selects profiles by assigning a Guid to
            // EditValue.
            cBProfileChooser.Properties.ValueMember = "Guid";
            cBProfileChooser.Properties.BestFitMode = BestFitMode.BestFitResizePopup;

            // Only an empty selection is reset to the first row, so rebinding after an import or
            // sync keeps the current profile.
            if ( cBProfileChooser.EditValue == null ) {
                cBProfileChooser.ItemIndex = 0;
            }
        }

        private void SetTrafoCheckView() {
            // Without a transformer the check list keeps its old binding.
            if ( CurrentTransformer != null ) {
                TrafoProfilStructure.TrafoCheckRow[] trafochecks = CurrentTransformer.TrafoChecks;
                cBTrafoChecks.Properties.DataSource = trafochecks;
                cBTrafoChecks.Properties.DisplayMember = "Date";
                cBTrafoChecks.Properties.ValueMember = "TrafoCheckId";
                if ( ( trafochecks != null ) && ( trafochecks.Length > 0 ) ) {
                    // Selects the last element of the array, which fires
                    // cBTrafoChecks_EditValueChanged and rebuilds the measurement list; an empty
                    // or null array clears the selection.
                    cBTrafoChecks.EditValue = trafochecks[trafochecks.Length - 1].TrafoCheckId;
                } else {
                    cBTrafoChecks.EditValue = null;
                }
            }
        }

        private void Main_Load( object sender, EventArgs e ) {
            // Builds one menu entry per IDevice implementation, keeping the type name in
            // Description so btnDevice_ItemClick can create an instance later.
            List<String> implementations = AssemblySupport.GetInterfaceImplementors(  typeof( IDevice ) );

            foreach ( String impl in implementations ) {
                try {
                    AssemblySupport ass = new AssemblySupport( impl );
                    IDevice device = ( IDevice )ass.GetInstance( impl );
                    BarButtonItem item = new BarButtonItem();
                    item.Caption = device.GroupName;
                    item.Description = impl;
                    item.ItemClick += new ItemClickEventHandler( btnDevice_ItemClick );
                    btnDevice.AddItem( item );

                    // The caption is taken from the implementation whose group matches the device
                    // passed to the constructor.
                    if ( device.GroupName == CurrentDevice.GroupName ) {
                        btnDevice.Caption = device.GroupName;
                    }
                } catch { }
            }

            bitmConnection.ListItemClick += new ListItemClickEventHandler( btnPort_ItemClick );

            // A null argument keeps the constructor's device and only refreshes the connection
            // list for it.
            btnDevice_ItemClick( this, null );
            // Attempts a connection at startup while FlagInit is still true, so the driver's
            // simulation setting is kept.
            btnConnect_ItemClick( this, null );
            cBProfileChooser.ItemIndex = 0;

            // From here on, connect clicks always switch simulation off.
            FlagInit = false;
        }

        /// <summary>
        /// Quick selects the short setup dialog, otherwise the expert dialog; both expose the
        /// created transformer afterwards.
        /// </summary>
        private void AddProfil( Boolean Quick ) {
            DialogResult dResult;
            Transformer tfo;
			if (Quick)
			{
				TrafoConfig.New.NewProfilQuick newProfil = new TrafoConfig.New.NewProfilQuick(_adapter);
				dResult = newProfil.ShowDialog();
				tfo = newProfil.CurrentTransformer;
			}
			else
			{
				TrafoConfig.New.NewProfil newProfil = new TrafoConfig.New.NewProfil(_adapter);
				dResult = newProfil.ShowDialog();
				tfo = newProfil.CurrentTransformer;
			}

            // On OK the list is rebound, the new profile selected by Guid, and a first check with
            // one measurement is created; any other result leaves everything unchanged.
            if ( dResult == DialogResult.OK ) {
                SetProfilesView();
                cBProfileChooser.EditValue = tfo.Profil.Guid;
                AddTrafoCheck();
            }
        }

        private void AddTrafoCheck() {
            // The new check starts with empty strings for both text arguments.
            TrafoProfilStructure.TrafoCheckRow currentTRC = CurrentTransformer.AddTrafoCheck(string.Empty, string.Empty);
            // Rebinding selects the last check; the explicit assignment afterwards ensures the
            // newly created one is selected.
            SetTrafoCheckView();
            cBTrafoChecks.EditValue = currentTRC.TrafoCheckId;
            
           
            // Every new check therefore starts with one measurement from the current device.
            AddMeasurement();
        }

        private void AddMeasurement()
        {
            // The device decides which kind of measurement row to create for the selected check
            // and transformer.
            DataRow DR=CurrentDevice.NewMeasurement( CurrentTrafoCheck, CurrentTransformer );

            // Rebuilding selects the newest measurement by date; the next line then selects the
            // row just created.
            UpdateMeasurements();

            cBMeasurements.EditValue = DR;
        }

        private void DeleteMeasurement() {
            // The list is rebuilt afterwards and selects the newest remaining measurement.
            CurrentTransformer.DeleteMeasurement( CurrentMeasurement );
            UpdateMeasurements();
        }
        private void UpdateMeasurements() {
            // Items are always cleared first; with no check selected the list stays empty and the
            // viewer is cleared through the change event.
            cBMeasurements.Properties.Items.Clear();

            if ( CurrentTrafoCheck == null ) {
                cBMeasurements.EditValue = null;
                return;
            }
            DataRow max = null;

            DevExpress.XtraEditors.Controls.ImageComboBoxItem item = new DevExpress.XtraEditors.Controls.ImageComboBoxItem();

           // A default DateTime is the minimum value, so any measurement with a later date becomes
           // the first candidate.
           DateTime date=new DateTime();

            foreach ( TrafoProfilStructure.TRHeaderRow tr in CurrentTransformer.GetMeasurementsTR( CurrentTrafoCheck ) ) {
                // A strict comparison means the first row seen keeps ties: with a turn-ratio and a
                // winding-resistance measurement both dated 10:00, the turn-ratio one is selected
                // because that list is scanned first.
                if ( tr.Date > date ) {
                    max = tr;
                    date = tr.Date;
                }
                item = new DevExpress.XtraEditors.Controls.ImageComboBoxItem( tr.Date.ToString(), tr );
                cBMeasurements.Properties.Items.Add( item );
            }

            // Winding-resistance rows replace the candidate only when strictly newer than every
            // row seen so far.
            foreach ( TrafoProfilStructure.WRHeaderRow wr in CurrentTransformer.GetMeasurementsWR( CurrentTrafoCheck ) ) {
                if ( wr.Date > date ) {
                    max = wr;
                    date = wr.Date;
                }
                item = new DevExpress.XtraEditors.Controls.ImageComboBoxItem( wr.Date.ToString(), wr );
                cBMeasurements.Properties.Items.Add( item );
            }

            // Null when the check has no measurements or all are dated at the minimum value.
            cBMeasurements.EditValue = max;
        }

        private void DeleteTrafoCheck() {
            CurrentTransformer.DeleteTrafoCheck( CurrentTrafoCheck );
            // Rebinding selects the last remaining check or clears the selection; the measurement
            // list is then rebuilt for whatever is now selected.
            SetTrafoCheckView();
            UpdateMeasurements();
        }

        private void CreateReport() {
            // Uses the cached viewer chosen from the measurement's table, not the connected
            // device's control.
            CurrentControl.ShowReport( CurrentMeasurement, CurrentTransformer );
        }
        private void EnableControls() {
        }

        void _driveDetector_DeviceArrived( object sender, DriveDetectorEventArgs e ) {
            SetUSBKeys();
        }

        void _driveDetector_DeviceRemoved( object sender, DriveDetectorEventArgs e ) {
            SetUSBKeys();
        }

        /// <summary>
        /// Yes saves, and a failed save reports the error and aborts the close. No discards. Cancel aborts the close before
        /// the device is disconnected.
        /// </summary>
        protected override void OnClosing( CancelEventArgs e ) {
            DialogResult drRes = XtraMessageBox.Show("Save Changes?", "Warning", MessageBoxButtons.YesNoCancel);
            switch ( drRes ) {
                case DialogResult.Yes:
                    try {
                        _adapter.Save();
                    } catch ( Exception ex ) {
                        XtraMessageBox.Show( ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error );
                        e.Cancel = true;
                        return;
                    }
                    break;

                case DialogResult.Cancel:
                    e.Cancel = true;
                    return;
            }

            // Reached after a successful save or a No answer; only a connected device is
            // disconnected.
            if ( CurrentDevice.Connected ) {
                CurrentDevice.Disconnect();
            }
            base.OnClosing( e );
        }

        private void SelectedAddInChanged() {
            // The uppercased caption is remembered when it is a COM port, before the list is
            // rebuilt for the new device.
            String caption = bitmConnection.Caption.ToUpper();
            if ( caption.StartsWith( "COM", StringComparison.InvariantCultureIgnoreCase ) ) {
                _strLastSelectedComPort = caption;
            }
            bitmConnection.Strings.Clear();
            // The list gets every serial port when the device supports serial and a single USB
            // entry when it supports USB.
            foreach ( Peldetix.Toolbox.Library.Communication.CommunicationTypes com in CurrentDevice.ComTypes ) {
                switch ( com ) {
                    case Peldetix.Toolbox.Library.Communication.CommunicationTypes.Serial:
                        String[] ports = GetSerialPortNames();
                        foreach ( String ss in ports ) {
                            bitmConnection.Strings.Add( ss );
                        }
                        break;

                    case Peldetix.Toolbox.Library.Communication.CommunicationTypes.usb:
                        bitmConnection.Strings.Add( "USB" );
                        break;
                    default:
                        break;
                }
            }

            // Restores the remembered COM port first, then the previous caption, else the first
            // entry; for example caption COM3 with a new list of COM1 and USB gives COM1. An empty
            // list leaves the caption unchanged.
            if ( bitmConnection.Strings.Count > 0 ) {
                if ( bitmConnection.Strings.Contains( _strLastSelectedComPort ) ) {
                    bitmConnection.Caption = _strLastSelectedComPort;
                } else if ( bitmConnection.Strings.Contains( caption ) ) {
                    bitmConnection.Caption = caption;
                } else {
                    bitmConnection.Caption = bitmConnection.Strings[0];
                }
            }
        }

        /// <summary>
        /// The serial ports of this machine. Mono on Linux lists tty device paths there, which the
        /// drivers cannot open (they take COMn and open it as a file in the current folder); on Linux
        /// the COMn entries of the current folder (links to ttys) are listed instead.
        /// </summary>
        public static String[] GetSerialPortNames() {
            if ( Environment.OSVersion.Platform != PlatformID.Unix ) {
                return SerialPort.GetPortNames();
            }
            List<String> ports = new List<String>();
            foreach ( String file in Directory.GetFileSystemEntries( Environment.CurrentDirectory ) ) {
                String name = Path.GetFileName( file );
                if ( System.Text.RegularExpressions.Regex.IsMatch( name, "^com[0-9]+$", System.Text.RegularExpressions.RegexOptions.IgnoreCase ) ) {
                    ports.Add( name.ToUpperInvariant() );
                }
            }
            // Ordinal sorting puts COM10 before COM2.
            ports.Sort( StringComparer.Ordinal );
            return ports.ToArray();
        }

        private void btnNewProfil_Click( object sender, EventArgs e ) {
            AddProfil( true );
        }

        private void btnTransformerAddQuick_ItemClick( object sender, ItemClickEventArgs e ) {
            AddProfil( true );
        }

        private void btnTransformerAddWizard_ItemClick(object sender, ItemClickEventArgs e) {
            AddProfil( false );
        }

        private void SelectLastProfil() {
            try {
                // Any failure, such as an empty array or a data source of another type, leaves the
                // selection unchanged.
                TrafoProfilStructure.ProfilesRow[] bind = ( TrafoProfilStructure.ProfilesRow[] )cBProfileChooser.Properties.DataSource;
                cBProfileChooser.EditValue = bind[bind.Length - 1].Guid;
            } catch { }
        }

        private void cBProfileChooser_EditValueChanged( object sender, EventArgs e ) {

            // Rebinds the check list, loads the selected transformer into the editor, then selects
            // its last check, which in turn rebuilds the measurements.
            cBTrafoChecks.Properties.DataSource = CurrentTransformer.TrafoChecks;
            trafoEditor.SetTrafo( CurrentTransformer, CurrentProfil );
            SetTrafoCheckView();
            setEnableProfil();
        }

        private void btnNewTrafoCheck_Click( object sender, EventArgs e ) {
            AddTrafoCheck();
        }

        private void cBTrafoChecks_EditValueChanged( object sender, EventArgs e ) {
            // Both branches rebuild the measurement list; only a selected check is also marked on
            // the transformer and bound to the two text boxes.
            bool isComplete = ( _adapter != null ) &&
                ( CurrentTrafoCheck != null );
            if ( isComplete ) {
                // The transformer is told which check is active before the text boxes are bound to
                // it.
                CurrentTransformer.SelectTrafoCheck( CurrentTrafoCheck );
                
                // Humidity and temperature text boxes are bound to the check's fields, so edits go
                // straight into the check row.
                Library.Forms.DataBind( txtAddInfoHumidity, CurrentTrafoCheck, "AddInfoRelativeHumidity" );
                Library.Forms.DataBind( txtAddInfoTemp, CurrentTrafoCheck, "AddInfoTemperature" );
                
                     
                UpdateMeasurements();
            } else {
                UpdateMeasurements();
            }
            setEnableTrafoCheck();
        }

        private void cBMeasurements_EditValueChanged( object sender, EventArgs e ) {
            if ( CurrentMeasurement != null ) {
                // When the connected device measures this type, its own live control is shown;
                // otherwise the cached viewer from CurrentControl is used.
                Peldetix.DataAdapter.DataAdapter.DeviceType dType = CurrentTransformer.GetMeasurementDeviceType( CurrentMeasurement );
                IControl control = CurrentControl;

                if ( ( CurrentDevice != null ) && ( dType == CurrentDevice.DeviceType ) ) {
                    control = CurrentDevice.Control;
                }
                control.SelectMeasurement( CurrentMeasurement, CurrentTransformer );
                // The control is sized to the panel and anchored on all sides so it follows later
                // resizes.
                control.Control.Height = sCMeasurement.Panel2.Height;
                control.Control.Width = sCMeasurement.Panel2.Width;
                control.Control.Anchor = ( AnchorStyles )( AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Bottom );
                // The panel holds one viewer at a time, so old contents are removed before adding.
                sCMeasurement.Panel2.Controls.Clear();
                sCMeasurement.Panel2.Controls.Add( control.Control);
            } else {
                sCMeasurement.Panel2.Controls.Clear();
            }
            setEnableMeasure();
        }

        private void mnuTrafoProfilNew_Click( object sender, EventArgs e ) {
            // Shows the expert dialog and ignores its result; the profile list is not rebound
            // here.
            TrafoConfig.New.NewProfil frmNewProfil = new Peldetix.Toolbox.RemoteApp.Remote.TrafoConfig.New.NewProfil(_adapter);
            frmNewProfil.ShowDialog();
        }

        private void btnDeleteTrafoCheck_Click( object sender, EventArgs e ) {
            DeleteTrafoCheck();
        }

        private void DeletCurrentProfil() {
            // Removes the selected transformer from the archive, then rebinds the list, which
            // reselects the first row when the selection became empty.
            _adapter.DeleteTransformer( CurrentTransformer, true );
            SetProfilesView();
            setEnableProfil();
        }

        private void btnDeleteProfil_Click( object sender, EventArgs e ) {
            DeletCurrentProfil();
            // Rerunning the check handler refreshes the check-dependent fields for whatever is
            // selected after the deletion.
            cBTrafoChecks_EditValueChanged( this, null );
        }

        private void btnQuickMeasurement_Click( object sender, EventArgs e ) {
            TrafoConfig.New.NewProfilQuick frmNewProfilQuick = new Peldetix.Toolbox.RemoteApp.Remote.TrafoConfig.New.NewProfilQuick(_adapter);
            frmNewProfilQuick.ShowDialog();
        }

        private void mnuDataSave_ItemClick( object sender, ItemClickEventArgs e ) {
            try {
                // Save errors are shown to the user and not rethrown.
                _adapter.Save();
            } catch ( Exception ex ) {
                XtraMessageBox.Show( ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error );
            }
        }

        private void mnuExtrasSettings_ItemClick( object sender, ItemClickEventArgs e ) {
            // The settings dialog receives the connected device's serial.
            new Settings().ShowOptions( _config, CurrentDevice.Serial );
        }

        private void btnCreateReport_Click( object sender, EventArgs e ) {
            CreateReport();
        }

        private void mnuMeasurementAdd_ItemClick( object sender, ItemClickEventArgs e ) {
            // The ribbon's measurement Add creates a whole check, which also adds its first
            // measurement.
            AddTrafoCheck();
        }

        private void mnuMeasurementDelete_ItemClick( object sender, ItemClickEventArgs e ) {
            DeleteTrafoCheck();
        }

        private void mnuMeasurementReport_ItemClick( object sender, ItemClickEventArgs e ) {
            CreateReport();
        }

        private void mnuDeviceSetTime_ItemClick( object sender, ItemClickEventArgs e ) {
            // Sends the local clock time of this machine to the device.
            CurrentDevice.SetTime( DateTime.Now );
        }

        private void mnuDeviceSetTemplate_ItemClick( object sender, ItemClickEventArgs e ) {
            CurrentDevice.SetTemplate( CurrentTransformer );
        }

        private void mnuDeviceSync_ItemClick( object sender, ItemClickEventArgs e ) {
            // Transformers read from the device are merged into the archive, then profile, check
            // and measurement views are refreshed in that order.
            CurrentDevice.ImportTransformers( _adapter );
            SetProfilesView();
            SetTrafoCheckView();
            UpdateMeasurements();
        }

        private void btnNewMeasurement_Click( object sender, EventArgs e ) {
            AddMeasurement();
        }

        private void btnDeleteMeasurement_Click( object sender, EventArgs e ) {
            DeleteMeasurement();
        }

        private void DataExportKey_ItemClick( object sender, ItemClickEventArgs e ) {
            // The item name is the drive root set in SetUSBKeys; a drive that has gone away is
            // reported.
            if ( !Directory.Exists( e.Item.Name ) ) {
                XtraMessageBox.Show( String.Format( "Device {0} not available", e.Item.Name ) );
            }
        }

        private void TransformerExportKey_ItemClick( object sender, ItemClickEventArgs e ) {
            if ( Directory.Exists( e.Item.Name ) ) {
                // Writes a copy of the selected transformer under PELDETIX\DATA on the chosen
                // drive and saves all its data there.
                Transformer trafo = new Transformer( e.Item.Name + "\\PELDETIX\\DATA\\", CurrentTransformer, true );
                trafo.SaveAll();
            } else {
                XtraMessageBox.Show( String.Format( "Device {0} not available", e.Item.Name ) );
            }
        }

        private void btnDataExportExcel_ItemClick( object sender, ItemClickEventArgs e ) {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            if ( dialog.ShowDialog() == DialogResult.OK ) {
                String path = dialog.SelectedPath;
                foreach ( var item in _adapter.Transformers ) {
                    // One file per transformer, named from its caption and Guid, e.g.
                    // C:\out\T1_{guid}.xls for a transformer captioned T1.
                    String filename = String.Format( "{0}\\{1}_{2}.xls", path, item.Profil.Caption, item.Profil.Guid );
                    new Exporter().Export( item, filename );
                }
            }
        }

        private void btnTransformerExportExcel_ItemClick( object sender, ItemClickEventArgs e ) {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.AddExtension = true;
            dialog.Filter = "Excel Files (*.xls) | *.xls";
            // The suggested file name is the word Transformer followed by the profile name and
            // .xls.
            dialog.FileName = "Transformer " + CurrentTransformer.Profil.Name + ".xls";
            if ( dialog.ShowDialog() == DialogResult.OK ) {
                new Exporter().Export( CurrentTransformer, dialog.FileName );
            }
        }

        private void DataImportKey_ItemClick( object sender, ItemClickEventArgs e ) {
            ImportTransformers( e.Item.Name );
        }

        private void TransformerImportKey_ItemClick( object sender, ItemClickEventArgs e ) {
            ImportTransformers( e.Item.Name );
        }

        private void ImportTransformers( String USBDrive ) {
            // Both import menus use this importer with the drive root; afterwards only the profile
            // data source is replaced, keeping the current selection value.
            TRMark3Importer impo = new TRMark3Importer(_adapter, USBDrive);
            impo.ShowDialog();
            cBProfileChooser.Properties.DataSource = _adapter.GetProfiles();
        }

        private void btnNewOperator_Click( object sender, EventArgs e ) {
            
        }

        private void cBOperators_EditValueChanged( object sender, EventArgs e ) {
            
        }

        private void btnDevice_ItemClick( object sender, ItemClickEventArgs e ) {
            // Main_Load passes null to refresh the port list for the existing device without
            // replacing it.
            if ( e != null ) {
                AssemblySupport ass = new AssemblySupport( e.Item.Description );
                // The type name stored in the menu item's Description is instantiated, and
                // assigning it subscribes the form to its events.
                CurrentDevice = ( IDevice )ass.GetInstance( e.Item.Description );
                btnDevice.Caption = e.Item.Caption;
            }
            SelectedAddInChanged();
        }

        private void btnConnect_ItemClick( object sender, ItemClickEventArgs e ) {
			// The connection caption chosen in the list becomes the driver's port name.
			_Driver.PortName = bitmConnection.Caption;

			// Simulation is set to false whenever the form has finished loading; during the
			// initial connect a driver in simulation stays in simulation.
			if ( ( !FlagInit )||(_Driver.Simulation == false)) {
                _Driver.Simulation = false;
            }

            // Refreshes the measurement viewer before connecting so a measurement matching the
            // device's type is shown in the device's control.
            cBMeasurements_EditValueChanged( this, null );
			
            CurrentDevice.SetPort(_Driver); 
            // UI state changes only once the device raises DeviceConnected.
            CurrentDevice.Connect(); 
        }

        private void btnDisconnect_ItemClick( object sender, ItemClickEventArgs e ) {
            CurrentDevice.Disconnect();
        }

        private void bitmConnection_ListItemClick( object sender, ListItemClickEventArgs e ) {
             
        }

        private void btnPort_ItemClick( object sender, ListItemClickEventArgs e ) {
            // Copies the chosen list entry into the caption, which btnConnect_ItemClick later uses
            // as the port name.
            String selPort = bitmConnection.Strings[bitmConnection.ItemIndex];
            bitmConnection.Caption = selPort;
        }

        void _CurrentDevice_DeviceConnected( object sender, EventArgs e ) {
            // Connected: connection choices are locked and the device functions become available.
            EnableConnect( false );
        }

        void _CurrentDevice_DeviceDisconnected( object sender, EventArgs e ) {
            EnableConnect( true );
        }

        void _CurrentDevice_MeasureStarted( object sender, EventArgs e ) {
            // While measuring, both left-hand selection panels are disabled so the selection
            // cannot change under the running measurement.
            EnableMeasuring( false );
        }

        void _CurrentDevice_MeasureEnded( object sender, EventArgs e ) {
            EnableMeasuring( true );
        }

        private void mnuTransformerRemove_ItemClick( object sender, ItemClickEventArgs e ) {
            DeletCurrentProfil();
        }

        /// <summary>
        /// True means disconnected: device choice, port and connect are enabled, while device
        /// functions and disconnect are disabled; false is the reverse.
        /// </summary>
        private void EnableConnect( bool enable ) {
            btnDevice.Enabled = enable;
            bitmConnection.Enabled = enable;
            btnConnect.Enabled = enable;

            mnuDeviceSetTime.Enabled = !enable;
            mnuDeviceSetTemplate.Enabled = !enable;
            mnuDeviceClear.Enabled = !enable;
            mnuDeviceSync.Enabled = !enable;
            btnDisconnect.Enabled = !enable;
        }

        private void EnableMeasuring( bool enable ) {
            sCProfilMeasurement.Panel1.Enabled = enable;
            sCMeasurement.Panel1.Enabled = enable;
        }

        /// <summary>
        /// Adding a profile is always allowed; removing it, editing it and working with its checks
        /// need a selected profile.
        /// </summary>
        private void setEnableProfil() {
             bool enabled = CurrentProfil != null;
            
             mnuTransformerAdd.Enabled = true; 
             
             btnNewProfil.Enabled = true;
             
             try {
                 mnuTransformerRemove.Enabled = enabled;
                 btnDeleteProfil.Enabled = enabled;
                 
                 trafoEditor.Enabled = enabled;
                 cBTrafoChecks.Enabled = enabled;


                 btnNewTrafoCheck.Enabled = enabled;
             } catch { }
             // Cascades to the check level and from there to the measurement level.
             setEnableTrafoCheck();
        }

        private void setEnableTrafoCheck() {
            // Operator, climate fields, the measurement list and adding measurements all require a
            // selected check.
            bool enabled = ( CurrentTrafoCheck != null );
            
            btnDeleteTrafoCheck.Enabled = enabled;
            
            cBOperators.Enabled = enabled;
            btnNewOperator.Enabled = enabled;
            
            txtAddInfoHumidity.Enabled = enabled;
            txtAddInfoTemp.Enabled = enabled;
            cBMeasurements.Enabled = enabled;
            
            btnNewMeasurement.Enabled = enabled;
            mnuMeasurementAdd.Enabled = enabled;
            
            setEnableMeasure();
        }

        private void setEnableMeasure() {
            // Deleting and reporting require a selected measurement.
            bool enabled = ( CurrentMeasurement != null );
            
            btnDeleteMeasurement.Enabled = enabled;
            mnuMeasurementDelete.Enabled = enabled;
            
            btnCreateReport.Enabled = enabled;
            mnuMeasurementReport.Enabled = enabled;
        }

    }
}
