/*
 * A modal dialog that lists items supplied by a loader function and returns the one the user
 * picks. Select reloads the list, shows the form, and returns the highlighted item if the action
 * button closed it, or null otherwise. The Refresh button calls the loader again. When the form
 * loads, the last item in the list is preselected.
 */
using Peldetix.Library.CE.Res;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Peldetix.Library.CE.Forms
{
    public class FormSelector<T> : ExtendedForm where T : class , IFormSelector
    {
        /// <summary>
        /// Called on every ReLoad, so the list reflects the loader's current result each time the
        /// dialog opens or Refresh is pressed.
        /// </summary>
        public System.Func<IList<T>> LoadElements;

        private ListBox lstVersion;
        private Button btnRefresh;
        private Button btnInstall;
        private Button btnCancel;

        public string Title { get { return this.Text; } set { Text = value; } }

        public string ActionText { get { return btnInstall.Text; } set { btnInstall.Text = value; } }

        public FormSelector(System.Func<IList<T>> loader)
        {
            InitializeComponent();
            LoadElements = loader;

            // These resource strings and the title replace the designer's default button texts and
            // caption.
            btnRefresh.Text = LibCERes.MB_btnRefresh;
            btnInstall.Text = LibCERes.MB_btnInstall; 
            btnCancel.Text = LibCERes.MB_btnCancel;
            Text = "Please Select";
            CenterForm();
        }

        /// <summary>
        /// The cast returns null if the list was empty or nothing was selected when OK was chosen.
        /// </summary>
        public T Select()
        {
             ReLoad();
            if (ShowDialog() == DialogResult.OK)
            {
                return (T)lstVersion.SelectedItem;
            }
            return null;
        }

        public void ReLoad()
        {
            // The list is cleared first, so repeated loads replace the items instead of adding to
            // them.
            lstVersion.Items.Clear();
            foreach (T p in LoadElements())
            {
                lstVersion.Items.Add(p);
            }
        }

        private void FirmwareUpdateSelector_Load(object sender, System.EventArgs e)
        {
            if (lstVersion.Items.Count > 0)
            {
                // Selects the last item, which is the most recently added element from the loader.
                lstVersion.SelectedIndex = lstVersion.Items.Count - 1;
            }
        }

        private void btnInstall_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnRefresh_Click(object sender, System.EventArgs e)
        {
            ReLoad();
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            // Setting DialogResult on a modal form closes it, so Select then returns null.
            DialogResult = DialogResult.Cancel;
        }

        #region Dispose

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lstVersion = new System.Windows.Forms.ListBox();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.btnInstall = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lstVersion
            // 
            this.lstVersion.Location = new System.Drawing.Point(5, 5);
            this.lstVersion.Name = "lstVersion";
            this.lstVersion.Size = new System.Drawing.Size(287, 130);
            this.lstVersion.TabIndex = 2;
            // 
            // btnRefresh
            // 
            this.btnRefresh.Location = new System.Drawing.Point(144, 144);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(66, 25);
            this.btnRefresh.TabIndex = 1;
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // btnInstall
            // 
            this.btnInstall.Location = new System.Drawing.Point(216, 144);
            this.btnInstall.Name = "btnInstall";
            this.btnInstall.Size = new System.Drawing.Size(72, 25);
            this.btnInstall.TabIndex = 0;
            this.btnInstall.Text = "Install";
            this.btnInstall.Click += new System.EventHandler(this.btnInstall_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(5, 144);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(66, 25);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // FormSelector
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.DarkGray;
            this.ClientSize = new System.Drawing.Size(298, 175);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnInstall);
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.lstVersion);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSelector";
            this.Text = "Select";
            this.Load += new System.EventHandler(this.FirmwareUpdateSelector_Load);
            this.ResumeLayout(false);

        }


        #endregion    
    }


}
