/*
 * Shows a grid of text boxes for nominal values per winding pair, X1-X2 through X4-X5, plus one
 * secondary value, with each box identified by its Tag string. The constructor groups the ten pair
 * boxes and the secondary box into arrays and sets their validation ranges. Inom, InomSec and
 * Windings read values through TB2Double, so blank or too-small entries count as NaN. SetInom
 * writes values back, and AllowEdit toggles input.
 */
using Peldetix.Library.CT1;
using Peldetix.Library.CT1.MeasurementWinding;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Peldetix.Library.CE.Controls;
using Peldetix.DataAdapter;
using Peldetix.Firmware.CT1.Res;

namespace Peldetix.Firmware.CT1.MeasurementData
{
	public class TransformerViewSetup : UserControl
	{
		private static Font stdFont = new Font("Tahoma", 9f, FontStyle.Regular);

		private static Font stdFontB = new Font("Tahoma", 9f, FontStyle.Bold);

		private IContainer components;

		public TextBox2 tbX1X2;

		private Label lblHX1;

		private Label lblHX2;

		private Label lblHX3;

		private Label lblHX4;

		private Label lblLX2;

		private Label lblLX3;

		private Label lblLX4;

		private Label lblLX5;

		public TextBox2 tbX1X3;

		public TextBox2 tbX1X4;

		public TextBox2 tbX1X5;

		public TextBox2 tbX2X3;

		public TextBox2 tbX2X4;

		public TextBox2 tbX2X5;

		public TextBox2 tbX3X4;

		public TextBox2 tbX3X5;

		public TextBox2 tbX4X5;

		public TextBox2 tbSec;

		private Label lblSC;

		private Label lblSec;

		private Transformer Transformer;

		private TextBox2[] AllBoxes;

		private TextBox2[] XBoxes;

		private bool bAllowEdit = false;

		/// <summary>
		/// A new selection is built on each read. Every pair box holding a usable value adds a
		/// Winding named by its tag; for example, a valid entry in tbX2X4 adds "X2-X4". The
		/// secondary box is never included.
		/// </summary>
		public WindingSelection Windings
		{
			get
			{
				WindingSelection windingSelection = new WindingSelection();
				TextBox2[] xBoxes = XBoxes;
				foreach (TextBox2 textBox in xBoxes)
				{
					double num = TB2Double(textBox);
					if (!double.IsNaN(num))
					{
						windingSelection.Add(new Winding(textBox.Tag.ToString()));
					}
				}
				return windingSelection;
			}
		}

		public bool AllowEdit
		{
			get
			{
				return bAllowEdit;
			}
			set
			{
				bAllowEdit = value;
				foreach (System.Windows.Forms.Control control in base.Controls)
				{
					// Only direct children whose runtime type is exactly TextBox2 are toggled.
					// Labels and any type derived from TextBox2 are left unchanged.
					if (control.GetType() == typeof(TextBox2))
					{
						control.Enabled = AllowEdit;
					}
				}
			}
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			this.tbX1X2 = new Peldetix.Library.CE.Controls.TextBox2();
			this.lblHX1 = new System.Windows.Forms.Label();
			this.lblHX2 = new System.Windows.Forms.Label();
			this.lblHX3 = new System.Windows.Forms.Label();
			this.lblHX4 = new System.Windows.Forms.Label();
			this.lblLX2 = new System.Windows.Forms.Label();
			this.lblLX3 = new System.Windows.Forms.Label();
			this.lblLX4 = new System.Windows.Forms.Label();
			this.lblLX5 = new System.Windows.Forms.Label();
			this.tbX1X3 = new Peldetix.Library.CE.Controls.TextBox2();
			this.tbX1X4 = new Peldetix.Library.CE.Controls.TextBox2();
			this.tbX1X5 = new Peldetix.Library.CE.Controls.TextBox2();
			this.tbX2X3 = new Peldetix.Library.CE.Controls.TextBox2();
			this.tbX2X4 = new Peldetix.Library.CE.Controls.TextBox2();
			this.tbX2X5 = new Peldetix.Library.CE.Controls.TextBox2();
			this.tbX3X4 = new Peldetix.Library.CE.Controls.TextBox2();
			this.tbX3X5 = new Peldetix.Library.CE.Controls.TextBox2();
			this.tbX4X5 = new Peldetix.Library.CE.Controls.TextBox2();
			this.tbSec = new Peldetix.Library.CE.Controls.TextBox2();
			this.lblSC = new System.Windows.Forms.Label();
			this.lblSec = new System.Windows.Forms.Label();
			base.SuspendLayout();
			this.tbX1X2.Location = new System.Drawing.Point(34, 26);
			this.tbX1X2.Name = "tbX1X2";
			this.tbX1X2.Size = new System.Drawing.Size(48, 20);
			this.tbX1X2.TabIndex = 113;
			this.tbX1X2.Tag = "X1-X2";
			this.lblHX1.Font = new System.Drawing.Font("Tahoma", 9f);
			this.lblHX1.Location = new System.Drawing.Point(46, 3);
			this.lblHX1.Name = "lblHX1";
			this.lblHX1.Size = new System.Drawing.Size(24, 20);
			this.lblHX1.Text = "X1";
			this.lblHX1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.lblHX2.Font = new System.Drawing.Font("Tahoma", 9f);
			this.lblHX2.Location = new System.Drawing.Point(97, 3);
			this.lblHX2.Name = "lblHX2";
			this.lblHX2.Size = new System.Drawing.Size(24, 20);
			this.lblHX2.Text = "X2";
			this.lblHX2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.lblHX3.Font = new System.Drawing.Font("Tahoma", 9f);
			this.lblHX3.Location = new System.Drawing.Point(148, 3);
			this.lblHX3.Name = "lblHX3";
			this.lblHX3.Size = new System.Drawing.Size(24, 20);
			this.lblHX3.Text = "X3";
			this.lblHX3.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.lblHX4.Font = new System.Drawing.Font("Tahoma", 9f);
			this.lblHX4.Location = new System.Drawing.Point(199, 3);
			this.lblHX4.Name = "lblHX4";
			this.lblHX4.Size = new System.Drawing.Size(24, 20);
			this.lblHX4.Text = "X4";
			this.lblHX4.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.lblLX2.Font = new System.Drawing.Font("Tahoma", 9f);
			this.lblLX2.Location = new System.Drawing.Point(5, 26);
			this.lblLX2.Name = "lblLX2";
			this.lblLX2.Size = new System.Drawing.Size(24, 20);
			this.lblLX2.Text = "X2";
			this.lblLX2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.lblLX3.Font = new System.Drawing.Font("Tahoma", 9f);
			this.lblLX3.Location = new System.Drawing.Point(5, 52);
			this.lblLX3.Name = "lblLX3";
			this.lblLX3.Size = new System.Drawing.Size(24, 20);
			this.lblLX3.Text = "X3";
			this.lblLX3.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.lblLX4.Font = new System.Drawing.Font("Tahoma", 9f);
			this.lblLX4.Location = new System.Drawing.Point(5, 78);
			this.lblLX4.Name = "lblLX4";
			this.lblLX4.Size = new System.Drawing.Size(24, 20);
			this.lblLX4.Text = "X4";
			this.lblLX4.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.lblLX5.Font = new System.Drawing.Font("Tahoma", 9f);
			this.lblLX5.Location = new System.Drawing.Point(5, 104);
			this.lblLX5.Name = "lblLX5";
			this.lblLX5.Size = new System.Drawing.Size(24, 20);
			this.lblLX5.Text = "X5";
			this.lblLX5.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.tbX1X3.Location = new System.Drawing.Point(34, 52);
			this.tbX1X3.Name = "tbX1X3";
			this.tbX1X3.Size = new System.Drawing.Size(48, 20);
			this.tbX1X3.TabIndex = 121;
			this.tbX1X3.Tag = "X1-X3";
			this.tbX1X4.Location = new System.Drawing.Point(34, 78);
			this.tbX1X4.Name = "tbX1X4";
			this.tbX1X4.Size = new System.Drawing.Size(48, 20);
			this.tbX1X4.TabIndex = 122;
			this.tbX1X4.Tag = "X1-X4";
			this.tbX1X5.Location = new System.Drawing.Point(34, 104);
			this.tbX1X5.Name = "tbX1X5";
			this.tbX1X5.Size = new System.Drawing.Size(48, 20);
			this.tbX1X5.TabIndex = 123;
			this.tbX1X5.Tag = "X1-X5";
			this.tbX2X3.Location = new System.Drawing.Point(85, 52);
			this.tbX2X3.Name = "tbX2X3";
			this.tbX2X3.Size = new System.Drawing.Size(48, 20);
			this.tbX2X3.TabIndex = 124;
			this.tbX2X3.Tag = "X2-X3";
			this.tbX2X4.Location = new System.Drawing.Point(85, 78);
			this.tbX2X4.Name = "tbX2X4";
			this.tbX2X4.Size = new System.Drawing.Size(48, 20);
			this.tbX2X4.TabIndex = 125;
			this.tbX2X4.Tag = "X2-X4";
			this.tbX2X5.Location = new System.Drawing.Point(85, 104);
			this.tbX2X5.Name = "tbX2X5";
			this.tbX2X5.Size = new System.Drawing.Size(48, 20);
			this.tbX2X5.TabIndex = 126;
			this.tbX2X5.Tag = "X2-X5";
			this.tbX3X4.Location = new System.Drawing.Point(136, 78);
			this.tbX3X4.Name = "tbX3X4";
			this.tbX3X4.Size = new System.Drawing.Size(48, 20);
			this.tbX3X4.TabIndex = 127;
			this.tbX3X4.Tag = "X3-X4";
			this.tbX3X5.Location = new System.Drawing.Point(136, 104);
			this.tbX3X5.Name = "tbX3X5";
			this.tbX3X5.Size = new System.Drawing.Size(48, 20);
			this.tbX3X5.TabIndex = 128;
			this.tbX3X5.Tag = "X3-X5";
			this.tbX4X5.Location = new System.Drawing.Point(187, 104);
			this.tbX4X5.Name = "tbX4X5";
			this.tbX4X5.Size = new System.Drawing.Size(48, 20);
			this.tbX4X5.TabIndex = 129;
			this.tbX4X5.Tag = "X4-X5";
			this.tbSec.Location = new System.Drawing.Point(156, 136);
			this.tbSec.Name = "tbSec";
			this.tbSec.Size = new System.Drawing.Size(48, 20);
			this.tbSec.TabIndex = 130;
			this.tbSec.Tag = "H1-H2";
			this.tbSec.Text = "S";
			this.lblSC.Font = new System.Drawing.Font("Tahoma", 9f);
			this.lblSC.Location = new System.Drawing.Point(133, 136);
			this.lblSC.Name = "lblSC";
			this.lblSC.Size = new System.Drawing.Size(17, 20);
			this.lblSC.Text = ":";
			this.lblSC.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.lblSec.Font = new System.Drawing.Font("Tahoma", 9f);
			this.lblSec.Location = new System.Drawing.Point(34, 136);
			this.lblSec.Name = "lblSec";
			this.lblSec.Size = new System.Drawing.Size(95, 20);
			this.lblSec.Text = "Secondary";
			base.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			base.Controls.Add(this.lblSec);
			base.Controls.Add(this.tbSec);
			base.Controls.Add(this.tbX4X5);
			base.Controls.Add(this.tbX3X5);
			base.Controls.Add(this.tbX3X4);
			base.Controls.Add(this.tbX2X5);
			base.Controls.Add(this.tbX2X4);
			base.Controls.Add(this.tbX2X3);
			base.Controls.Add(this.tbX1X5);
			base.Controls.Add(this.tbX1X4);
			base.Controls.Add(this.tbX1X3);
			base.Controls.Add(this.lblLX5);
			base.Controls.Add(this.lblLX4);
			base.Controls.Add(this.lblLX3);
			base.Controls.Add(this.lblLX2);
			base.Controls.Add(this.lblHX4);
			base.Controls.Add(this.lblHX3);
			base.Controls.Add(this.lblHX2);
			base.Controls.Add(this.tbX1X2);
			base.Controls.Add(this.lblHX1);
			base.Controls.Add(this.lblSC);
			base.Name = "TransformerViewSetup";
			base.Size = new System.Drawing.Size(246, 176);
			base.ResumeLayout(false);
		}
		public TransformerViewSetup()
		{
			InitializeComponent();
			XBoxes = new TextBox2[10]
			{
				tbX1X2, tbX1X3, tbX1X4, tbX1X5, tbX2X3, tbX2X4, tbX2X5, tbX3X4, tbX3X5, tbX4X5
			};
			AllBoxes = new TextBox2[11]
			{
				tbX1X2, tbX1X3, tbX1X4, tbX1X5, tbX2X3, tbX2X4, tbX2X5, tbX3X4, tbX3X5, tbX4X5,
				tbSec
			};
			TextBox2[] allBoxes = AllBoxes;
			// Every box first gets the pair range 0.1 to 100000. The secondary box is narrowed to
			// 0.001 to 10 afterwards, so this order must be kept.
			foreach (TextBox2 textBox in allBoxes)
			{
				textBox.Title = textBox.Tag.ToString();
				textBox.LowerLimit = 0.1f;
				textBox.UpperLimit = 100000f;
				textBox.Validation = SipEnums.eValidation.Double;
			}
			tbSec.Title = tbSec.Tag.ToString();
			tbSec.LowerLimit = 0.001f;
			tbSec.UpperLimit = 10f;
			tbSec.Validation = SipEnums.eValidation.Double;
			lblSec.Text = MainResCT.TransformerInfo_Secondary;
		}
		private double TB2Double(TextBox2 tb)
		{
			// Empty text, unparsable text and values below the box's lower limit (0.1, the
			// secondary 0.001) all come back as NaN, meaning "not filled in".
			if (string.IsNullOrEmpty(tb.Text))
			{
				return double.NaN;
			}
			double result = double.NaN;
			try
			{
				result = double.Parse(tb.Text);
				// The comparison is made in float because the limits are floats. A parse exception
				// skips this check and leaves result at NaN.
				if ((float)result < tb.LowerLimit)
				{
					result = double.NaN;
				}
			}
			catch
			{
			}
			return result;
		}
		public double InomSec()
		{
			return TB2Double(tbSec);
		}
		/// <summary>
		/// This finds the pair box whose tag equals the winding's string form. tbSec is not
		/// searched, so the secondary value comes only from InomSec. A winding with no matching box
		/// yields NaN.
		/// </summary>
		public double Inom(Winding winding)
		{
			TextBox2[] xBoxes = XBoxes;
			foreach (TextBox2 textBox in xBoxes)
			{
				if (textBox.Tag.ToString() == winding.ToString())
				{
					return TB2Double(textBox);
				}
			}
			return double.NaN;
		}
		public void SetInom(Winding winding, double inom)
		{
			TextBox2[] allBoxes = AllBoxes;
			// Matches every box, including tbSec through its "H1-H2" tag. NaN or values below the
			// box's lower limit clear the box; otherwise the value is rounded to four places, e.g.
			// 2.345678 shows as 2.3457.
			foreach (TextBox2 textBox in allBoxes)
			{
				if (textBox.Tag.ToString() == winding.ToString())
				{
					if (double.IsNaN(inom) || (float)inom < textBox.LowerLimit)
					{
						textBox.Text = "";
					}
					else
					{
						textBox.Text = Math.Round(inom, 4).ToString();
					}
				}
			}
		}
		/// <summary>
		/// Applies the configured background color and keeps the transformer reference for this
		/// view.
		/// </summary>
		public void SetTrafoProfil(Transformer Transformer)
		{
			Config getInstance = Config.GetInstance;
			BackColor = getInstance.ColorBackground.Value;
			this.Transformer = Transformer;
			var WindingSystems = Transformer.WindingSystems;
		}
	}
}
