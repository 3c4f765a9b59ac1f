/*
 * A titled result tile that passes its Title and Value text straight through to two labels. It
 * also keeps the label backgrounds matched to the control and switches the value font between two
 * sizes.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Peldetix.Controls.Controls.CT1
{
    public partial class uCDisplayResults : UserControl
    {
        public uCDisplayResults()
        {
            this.InitializeComponent();
        }

        public string Title
        {
            get
            {
                return this.lblTitle.Text;
                
            }
            set
            {
                this.lblTitle.Text=value;
            }
        }
        public string Value
        {
            get
            {
                return this.lblValue.Text;
            }
            set
            {
                this.lblValue.Text = value;
            }
        }

        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                // Both labels take the new color so the tile looks uniform.
                this.lblTitle.BackColor=this.lblValue.BackColor=base.BackColor=value;
            }
        }
        public bool ValueLarge
        {
            get
            {
                // True only at exactly 10 points; the designer's 8-point font and any other size
                // read as false.
                return this.lblValue.Font.Size == 10;
            }
            set
            {
                // Builds a new Font that keeps the current name and style and changes only the
                // size, 10 or 8 points.
                if (value)
                    this.lblValue.Font = new Font(this.lblValue.Font.Name, 10f,this.lblValue.Font.Style);
                else
                    this.lblValue.Font = new Font(this.lblValue.Font.Name, 8f, this.lblValue.Font.Style);
            }
        }


    }
}
