using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Peldetix.DataAdapter;
using Peldetix.Toolbox.RemoteApp.Remote.DataAdapters;

namespace Peldetix.Toolbox.RemoteApp.Remote
{
    /// <summary>
    /// Edits an operator (first name, surname, remark). Without a row a new operator row is made;
    /// OK writes the fields into the row, Cancel leaves it.
    /// </summary>
    public class OperatorEdit : XtraForm
    {
        private OperatorStructure.OperatorsRow Operator;
        private readonly TextEdit txtFirstName = new TextEdit { Location = new Point(90, 10), Size = new Size(180, 20) };
        private readonly TextEdit txtSurName = new TextEdit { Location = new Point(90, 36), Size = new Size(180, 20) };
        private readonly TextEdit txtRemark = new TextEdit { Location = new Point(90, 62), Size = new Size(180, 20) };

        public OperatorEdit(Archiv Archiv)
            : this(Archiv, null)
        {
        }

        public OperatorEdit(Archiv Archiv, OperatorStructure.OperatorsRow Operator)
        {
            this.Operator = Operator;
            Text = "Operator";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(280, 124);
            Controls.Add(new LabelControl { Text = "First name", Location = new Point(8, 13) });
            Controls.Add(new LabelControl { Text = "Surname", Location = new Point(8, 39) });
            Controls.Add(new LabelControl { Text = "Remark", Location = new Point(8, 65) });
            Controls.Add(txtFirstName);
            Controls.Add(txtSurName);
            Controls.Add(txtRemark);
            SimpleButton btnOK = new SimpleButton { Text = "OK", Location = new Point(114, 92), Size = new Size(75, 23) };
            SimpleButton btnCancel = new SimpleButton { Text = "Cancel", Location = new Point(195, 92), Size = new Size(75, 23), DialogResult = DialogResult.Cancel };
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            CancelButton = btnCancel;
            if (Operator != null)
            {
                txtFirstName.Text = Operator.FirstName;
                txtSurName.Text = Operator.SurName;
                txtRemark.Text = Operator.Remark;
            }
            btnOK.Click += delegate
            {
                if (this.Operator == null)
                {
                    OperatorStructure.OperatorsDataTable table = new OperatorStructure().Operators;
                    this.Operator = (OperatorStructure.OperatorsRow)table.NewRow();
                    table.Rows.Add(this.Operator);
                }
                this.Operator.FirstName = txtFirstName.Text;
                this.Operator.SurName = txtSurName.Text;
                this.Operator.Remark = txtRemark.Text;
                DialogResult = DialogResult.OK;
                Close();
            };
        }
    }
}
