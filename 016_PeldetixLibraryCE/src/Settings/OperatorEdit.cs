/*
 * Shows a small popup dialog for editing a first and a last name. The caller sets the texts
 * through the constructor and the properties, shows the dialog, and reads FirstName and LastName
 * after the result comes back as OK.
 */
using System;
using System.Windows.Forms;
using Peldetix.Library.CE.Forms;

namespace Peldetix.Library.CE.Settings
{
    public partial class OperatorEdit : PopUpForm
    {
        #region Properties

        public string FirstName
        {
            get { return txtFirstName.Text; }
            set { txtFirstName.Text = value; }
        }
        public string LastName
        {
            get { return txtLastName.Text; }
            set { txtLastName.Text = value; }
        }

        #endregion Properties

        /// <summary>
        /// Title and ButtonText are always applied. Each label is replaced only when its text is
        /// non-empty, so otherwise the designer's defaults stay.
        /// </summary>
        public OperatorEdit(string Title, string ButtonText, string LblFirstName, string LblLastname)
        {
            InitializeComponent();

            this.Text = Title;
            btnModify.Text = ButtonText;

            if (!string.IsNullOrEmpty(LblFirstName))
                lblFirstName.Text = LblFirstName;

            if (!string.IsNullOrEmpty(LblLastname))
                lblLastName.Text = LblLastname;

            txtFirstName.Validation = Peldetix.Library.CE.Controls.SipEnums.eValidation.Text;
            txtLastName.Validation = Peldetix.Library.CE.Controls.SipEnums.eValidation.Text;
        }


        /// <summary>
        /// Closing with OK tells the caller to read the name fields.
        /// </summary>
        private void btnModify_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Hides the base ShowDialog with new and calls straight through to it.
        /// </summary>
        public new DialogResult ShowDialog()
        {
            return base.ShowDialog();
        }
    }
}
