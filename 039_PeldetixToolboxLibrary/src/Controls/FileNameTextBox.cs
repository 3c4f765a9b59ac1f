using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.ComponentModel;	
using System.Drawing.Design;


namespace Peldetix.Toolbox.Library.Controls
{

    /// <summary>
    /// Peldetix Control FileNameTextBox implementation
    /// </summary>
    public partial class FileNameTextBox : UserControl
    {
        #region Members

        /// <summary>
        /// Dectect if TextBox was selected once
        /// </summary>
        private bool _bAutoCompleteInitialized = false;

        #endregion Members

        #region Constructor / Destructor

        /// <summary>
        /// Default constructor for class FileNameTextBox
        /// </summary>
        public FileNameTextBox()
        {
            this.InitializeComponent();

            // SHAutoComplete needs the text box window handle, so setup waits until the first
            // focus.
            this.TextBox.GotFocus += this.TextBox_GotFocus;
        }

        #endregion Constructor / Destructor

        #region Const & Structure & Enums

        /// <summary>
        /// Native Interaction with the TextBox AutoComplete feature 
        /// </summary>
        private enum AutoCompleteFlags : uint
        {
            /// <summary>
            /// Passed unchanged to SHAutoComplete as its dwFlags value, so the values must match
            /// shlwapi's flags.
            /// </summary>
            Default = 0x00000000,
            FileSystem = 0x00000001,
            AutoSuggestForceOn = 0x10000000,
            AutoAppendForceOn = 0x40000000
        } 

        #endregion Const & Structure & Enums

        #region Interop Prototypes (Native)

        /// <summary>
        /// Import Native function SHAutoComplete from shlwapi.dll
        /// <remarks>Initialize the TextBox for filepath autocompletion</remarks>
        /// </summary>
        /// <param name="hwndEdit"><see cref="IntPtr"/> Handle of TextBox</param>
        /// <param name="dwFlags"><see cref="uint"/> AutoCompleteFlags flag modifier values</param>
        /// <returns><see cref="int"/> 0 for succesful initialization, else an error occured.</returns>
        [DllImport("shlwapi.dll", EntryPoint = "SHAutoComplete")]
        private static extern int SHAutoComplete(IntPtr hwndEdit, uint dwFlags);

        #endregion Interop Prototypes (Native)

        #region Fields

        /// <summary>
        /// Read once at construction; drives added later are not seen as local when colouring.
        /// </summary>
        private string[] _strLocalDrives = System.Environment.GetLogicalDrives();
        private bool _bAllowFileDragDrop = true;
        private bool _bColorizeInvalidFileNames = true;
        private bool _bAutoComplete = true;
        private bool _bAutoCompleteForceAppend = true;
        private bool _bAutoCompleteForceSuggest = true;
        private string _strDialogDefaultExtension = string.Empty;
        private string _strDialogTitle = string.Empty;
        private string _strDialogFilters = string.Empty;
        private int _nDialogFilterIndex = 0;
        /// <summary>
        /// Save is the default, so callers that pick an existing file must set Open.
        /// </summary>
        private DialogTypes _dialogType = DialogTypes.Save;
        #endregion Fields


        #region Enums

        /// <summary>
        /// Indicate the Dialog to use
        /// </summary>
        public enum DialogTypes
        {
            /// <summary>
            /// Save file dialog.
            /// </summary>
            Save = 0,
            /// <summary>
            /// Open file dialog.
            /// </summary>
            Open = 1
        }
        #endregion Enums


        #region Properties

        /// <summary>
        /// Indicate whether the dialog box is in Save or Open mode
        /// </summary>
        [DefaultValue(DialogTypes.Save)]
        public DialogTypes DialogType
        {
            get { return this._dialogType; }
            set { this._dialogType = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating if the user can drag drop a file into/from the textbox.
        /// </summary>
        [DefaultValue(true)]
        public bool AllowFileDragDrop
        {
            get { return this._bAllowFileDragDrop; }
            set { this._bAllowFileDragDrop = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating if the TextBox should change color when entering a wrong file name
        /// </summary>
        [DefaultValue(true)]
        public bool ColorizeInvalidFileNames
        {

            get { return this._bColorizeInvalidFileNames; }
            set { this._bColorizeInvalidFileNames = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to enable autocomplete feature
        /// </summary>
        [DefaultValue(true)]
        public bool AutoComplete
        {
            get { return this._bAutoComplete; }
            // Read only on first focus; changing it after autocomplete is set up has no effect.
            set { this._bAutoComplete = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to disable fixing the value of the autocompleted text
        /// </summary>
        [DefaultValue(true)]
        public bool AutoCompleteForceAppend
        {
            // When true, AutoAppendForceOn is added on setup; read only on first focus.
            get { return this._bAutoCompleteForceAppend; }
            set { this._bAutoCompleteForceAppend = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to disable displaying suggestions in a dropdown list.
        /// </summary>
        [DefaultValue(true)]
        public bool AutoCompleteForceSuggest
        {
            // When true, AutoSuggestForceOn is added on setup; read only on first focus.
            get { return this._bAutoCompleteForceSuggest; }
            set { this._bAutoCompleteForceSuggest = value; }
        }

        /// <summary>
        /// Gets or sets the default file extension.
        /// It is added to the filename if the user does not specify an extension.
        /// </summary>
        public string DialogDefaultExtension
        {
            get { return this._strDialogDefaultExtension; }
            set { this._strDialogDefaultExtension = value; }
        }

        /// <summary>
        /// Gets or sets the dialog box title.
        /// </summary>
        public string DialogTitle
        {
            get { return this._strDialogTitle; }
            set { this._strDialogTitle = value; }
        }

        /// <summary>
        /// Gets or sets the filters used to display filetypes.
        /// Default "All Files (*.*)|*.*"
        /// Multiple filters 'Windows Bitmap (*.bmp)|*.bmp|Metafiles (*.emf, *.wmf)|*.emf;*.wjf'
        /// </summary>
        public string DialogFilters
        {
            get { return this._strDialogFilters; }

            set 
            {   // Strip last '|'
                // Leading and trailing bars are removed, so "Bin (*.bin)|*.bin|" becomes "Bin
                // (*.bin)|*.bin". The value must not be null.
                this._strDialogFilters = value.Trim("|".ToCharArray()); 
            }
        }

        /// <summary>
        /// Gets or sets filter that is currently selected in the file dialog box.
        /// </summary>
        public int DialogFilterIndex
        {
            get { return this._nDialogFilterIndex; }
            set { this._nDialogFilterIndex = value; }
        }

        /// <summary>
        /// Gets the path of the <see cref="FileNameTextBox"/> if valid.
        /// </summary>
        public string Path
        {
            get
            {
                try
                {
                    // Empty or malformed text throws here and yields String.Empty; a drive root
                    // such as C:\ yields null.
                    return System.IO.Path.GetDirectoryName(this.txtFileName.Text);
                }
                catch
                {
                    return String.Empty;
                }
            }
            set
            {
                // Writes the whole text as given, unlike the getter, which returns only the
                // directory part.
                this.txtFileName.Text = value;
                this.RefreshToolTip();
            }
        }

        /// <summary>
        /// Gets or sets the text/filename currently typed in the <see cref="FileNameTextBox"/>.
        /// </summary>
        public string FileName
        {
            get { return this.txtFileName.Text; }
            set 
            {
                this.txtFileName.Text = value;
                this.RefreshToolTip();
            }
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="FileName"/> property is valid and refers to an existing file.
        /// </summary>
        public bool IsValidFileName
        {
            get
            {
                try
                {
                    return File.Exists(this.txtFileName.Text);
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="Path"/> property is valid and refers to an existing path.
        /// </summary>
        public bool IsValidPathName
        {
            get
            {
                try
                {
                    // The whole text must name an existing directory, so a file path gives false.
                    // Relative text resolves against the process current directory.
                    return Directory.Exists(System.IO.Path.GetFullPath(this.txtFileName.Text));
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Gets the <see cref="FileNameTextBox"/> instance.
        /// </summary>
        public TextBox TextBox
        {
            get { return this.txtFileName; }
        }

        /// <summary>
        /// Gets the <see cref="FileNameTextBox"/> browse <see cref="System.Windows.Forms.Button"/>.
        /// </summary>
        public System.Windows.Forms.Button SelectButton
        {
            get { return this.btnSelect; }
        }

        /// <summary>
        /// Gets the <see cref="SaveFileDialog"/> instance.
        /// </summary>
        public SaveFileDialog SaveFileDialog
        {
            get { return this.saveFileDialog; }
        }

        /// <summary>
        /// Gets the <see cref="OpenFileDialog"/> instance.
        /// </summary>
        public OpenFileDialog OpenFileDialog
        {
            get { return this.openFileDialog; }
        }

        #endregion Properties


        #region Event Handlers

        /// <summary>
        /// Event handler for <see cref="FileNameTextBox"/> GotFocus event
        /// <remarks>Handle the <see cref="FileNameTextBox.TextBox"/> autocompletion feature initialization</remarks>
        /// </summary>
        /// <param name="sender">Event sender <see cref="object"/></param>
        /// <param name="e">Event arguments <see cref="EventArgs"/></param>
        private void TextBox_GotFocus(object sender, EventArgs e)
        {
            // The flag is set only when SHAutoComplete returns 0, so a failed setup is tried again
            // on the next focus.
            if ((this._bAutoCompleteInitialized == false) && (this.AutoComplete == true))
            {
                AutoCompleteFlags autocompleteFlags = AutoCompleteFlags.FileSystem;
                if (this.AutoCompleteForceAppend)
                    autocompleteFlags |= AutoCompleteFlags.AutoAppendForceOn;

                if (this.AutoCompleteForceSuggest)
                    autocompleteFlags |= AutoCompleteFlags.AutoSuggestForceOn;

                // With both options on, this is FileSystem | AutoAppendForceOn |
                // AutoSuggestForceOn.
                int nResult = SHAutoComplete(this.TextBox.Handle, (uint)autocompleteFlags);
                this._bAutoCompleteInitialized = (nResult == 0);
            }
        }

        /// <summary>
        /// Event handler for btnSelect click event
        /// <remarks>Browse for a file</remarks>
        /// </summary>
        /// <param name="sender">Event sender <see cref="object"/></param>
        /// <param name="e">Event arguments <see cref="EventArgs"/></param>
        private void btnSelect_Click(object sender, EventArgs e)
        {
            this.SelectFileName();
        }

        /// <summary>
        /// Event handler for btnSelect enter event
        /// <remarks>Focus on text box.</remarks>
        /// </summary>
        /// <param name="sender">Event sender <see cref="object"/></param>
        /// <param name="e">Event arguments <see cref="EventArgs"/></param>
        private void btnSelect_Enter(object sender, EventArgs e)
        {
            // Focus is sent back to the text box so the browse button never keeps it; clicking
            // still works.
            this.txtFileName.Focus();
        }

        /// <summary>
        /// Event handler for txtFileName keydown event
        /// <remarks>Open the Dialog box when Alt + Down pressed.</remarks>
        /// </summary>
        /// <param name="sender">Event sender <see cref="object"/></param>
        /// <param name="e">Event arguments <see cref="EventArgs"/></param>
        private void txtFileName_KeyDown(object sender, KeyEventArgs e)
        {
            // Alt+Down opens the browser, as it opens a combo box drop-down.
            if ((e.Alt == true) && (e.KeyCode == Keys.Down))
                this.SelectFileName();
        }

        /// <summary>
        /// Event handler for txtFileName TextChanged event.
        /// </summary>
        /// <param name="sender">Event sender <see cref="object"/></param>
        /// <param name="e">Event arguments <see cref="EventArgs"/></param>
        private void txtFileName_TextChanged(object sender, EventArgs e)
        {
            this.RefreshToolTip();

            // With colouring off, the text keeps whatever colour it has.
            if (this._bColorizeInvalidFileNames == false)
                return;

            try
            {
                bool bIsLocalDrive = false;

                // UNC paths (\\server\...) are never treated as local, so they are never greyed.
                if (this.txtFileName.Text.StartsWith(@"\\") == false)
                {
                    foreach (string strDrive in this._strLocalDrives)
                    {
                        // Case-insensitive, so "c:\fw.bin" matches the drive "C:\".
                        if (this.txtFileName.Text.StartsWith(strDrive, StringComparison.CurrentCultureIgnoreCase) == true)
                        {
                            bIsLocalDrive = true;
                            break;
                        }
                    }
                }

                if (bIsLocalDrive == true)
                {
                    // Grey marks a local path that does not name an existing file.
                    this.txtFileName.ForeColor = File.Exists(this.txtFileName.Text) == true
                        ? SystemColors.WindowText 
                        : SystemColors.GrayText;
                }
                else
                {
                    this.txtFileName.ForeColor = SystemColors.WindowText;
                }
            }
            catch
            {
                this.txtFileName.ForeColor = SystemColors.WindowText;
            }
        }

        /// <summary>
        /// Event handler for txtFileName DragEnter event
        /// <remarks>Check if user activate the drag and drop function.</remarks>
        /// </summary>
        /// <param name="sender">Event sender <see cref="object"/></param>
        /// <param name="e">Event arguments <see cref="EventArgs"/></param>
        private void txtFileName_DragEnter(object sender, DragEventArgs e)
        {
            // Only file drops are accepted; text and other formats are refused.
            e.Effect = this.AllowFileDragDrop == true && e.Data.GetDataPresent(DataFormats.FileDrop)
                ? DragDropEffects.All
                : DragDropEffects.None;
        }

        /// <summary>
        /// Event handler for txtFileName DragDrop event
        /// <remarks>Get File Path from dragged file.</remarks>
        /// </summary>
        /// <param name="sender">Event sender <see cref="object"/></param>
        /// <param name="e">Event arguments <see cref="EventArgs"/></param>
        private void txtFileName_DragDrop(object sender, DragEventArgs e)
        {
            // When several files are dropped, only the first is kept.
            String[] dragFiles = (String[])e.Data.GetData(DataFormats.FileDrop, false);
            if (dragFiles.Length >= 1)
            {
                this.txtFileName.Text = dragFiles[0];
                this.RefreshToolTip();
            }
        }

        #endregion Event Handlers


        #region Methods

        /// <summary>
        /// Select a filename using a save/open <see cref="FileDialog"/>
        /// </summary>
        private void SelectFileName()
        {
            FileDialog saveDialog = null;

            switch (this.DialogType)
            {
                case DialogTypes.Save:
                    saveDialog = this.saveFileDialog;
                    ((SaveFileDialog)saveDialog).CheckFileExists = false;
                    break;
                case DialogTypes.Open:
                    saveDialog = this.openFileDialog;
                    break;
            }

            // Used only when the text itself is a directory; otherwise the dialog picks its own
            // start folder.
            if (this.IsValidPathName == true)
                saveDialog.InitialDirectory = this.Path;

            // A name is preset only when it refers to an existing file.
            if (this.IsValidFileName == true)
                saveDialog.FileName = this.FileName;

            saveDialog.DefaultExt = this.DialogDefaultExtension;
            saveDialog.Title = this.DialogTitle;
            saveDialog.Filter = this.DialogFilters;
            saveDialog.FilterIndex = this.DialogFilterIndex;
            if (saveDialog.ShowDialog() == DialogResult.OK)
            {
                // Setting Text raises TextChanged, which outside subscribers such as the update
                // dialog also receive.
                this.txtFileName.Text = saveDialog.FileName;
                this.RefreshToolTip();
            }
        }

        /// <summary>
        /// Refresh the <see cref="FileNameTextBox"/> ToolTip.
        /// </summary>
        private void RefreshToolTip()
        {
            // RemoveAll clears every tip on this ToolTip; only txtFileName uses it, so an empty
            // name just drops its tip.
            if (this.txtFileName.Text.Length > 0)
                this.toolTip.SetToolTip(this.txtFileName, this.txtFileName.Text);
            else
                this.toolTip.RemoveAll();
        }

        #endregion Methods
    }
}
