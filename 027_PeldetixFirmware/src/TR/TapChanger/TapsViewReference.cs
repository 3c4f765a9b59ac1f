/*
 * A modal wizard that fills in the nominal voltage of every tap row from three inputs: the nominal
 * voltage in kV at a chosen reference tap, a step size in V, kV or percent of nominal, and a step
 * direction. SetTapRef loads the rows into the reference combo box, which prefills the inputs from
 * the existing voltages. It then shows the form and, on OK, writes a linear voltage series back
 * into the same row array. The chosen step unit is stored in the shared configuration, so later
 * instances start with it.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using Resco.Controls.SmartGrid;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Controls;
using Peldetix.Firmware.TR.Controls;

namespace Peldetix.Firmware.TR.TapChanger
{
    public class tapsViewReference : Peldetix.Library.CE.Forms.PopUpForm
	{
		#region Designer
		private System.ComponentModel.IContainer components;
		private Label lblStepUnit;
		private Label lblStep;
		private Label lblUnom;
		private Label lblAt;
		private ComboBox cbTaps;
		private Button btnOK;
		private Button btnCancel;
		private Label lblStepDir;
		private ComboBox cbStepDir;
		private TextBox2NomVoltage txtUnom;
		private TextBox2 txtStep;
		private Label lblRefTap;
		private Label lblUnomUnit;
		private ComboBox cbxStepUnit;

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
			this.lblStepUnit = new System.Windows.Forms.Label();
			this.lblStep = new System.Windows.Forms.Label();
			this.lblUnom = new System.Windows.Forms.Label();
			this.lblAt = new System.Windows.Forms.Label();
			this.cbTaps = new System.Windows.Forms.ComboBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.lblStepDir = new System.Windows.Forms.Label();
			this.cbStepDir = new System.Windows.Forms.ComboBox();
			this.txtUnom = new Peldetix.Firmware.TR.Controls.TextBox2NomVoltage();
			this.txtStep = new Peldetix.Library.CE.Controls.TextBox2();
			this.lblRefTap = new System.Windows.Forms.Label();
			this.lblUnomUnit = new System.Windows.Forms.Label();
			this.cbxStepUnit = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// lblStepUnit
			// 
			this.lblStepUnit.Location = new System.Drawing.Point(166, 57);
			this.lblStepUnit.Name = "lblStepUnit";
			this.lblStepUnit.Size = new System.Drawing.Size(58, 20);
			this.lblStepUnit.Text = "V / Tap";
			// 
			// lblStep
			// 
			this.lblStep.Location = new System.Drawing.Point(18, 57);
			this.lblStep.Name = "lblStep";
			this.lblStep.Size = new System.Drawing.Size(60, 20);
			this.lblStep.Text = "Step";
			// 
			// lblUnom
			// 
			this.lblUnom.Location = new System.Drawing.Point(18, 25);
			this.lblUnom.Name = "lblUnom";
			this.lblUnom.Size = new System.Drawing.Size(60, 20);
			this.lblUnom.Text = "U Nom";
			// 
			// lblAt
			// 
			this.lblAt.Location = new System.Drawing.Point(187, 25);
			this.lblAt.Name = "lblAt";
			this.lblAt.Size = new System.Drawing.Size(20, 20);
			this.lblAt.Text = "@";
			// 
			// cbTaps
			// 
			this.cbTaps.Location = new System.Drawing.Point(213, 25);
			this.cbTaps.Name = "cbTaps";
			this.cbTaps.Size = new System.Drawing.Size(57, 23);
			this.cbTaps.TabIndex = 61;
			this.cbTaps.SelectedIndexChanged += new System.EventHandler(this.cbTaps_SelectedIndexChanged);
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
			this.btnOK.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			this.btnOK.Location = new System.Drawing.Point(197, 119);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(74, 25);
			this.btnOK.TabIndex = 73;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
			this.btnCancel.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			this.btnCancel.Location = new System.Drawing.Point(18, 119);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(74, 25);
			this.btnCancel.TabIndex = 74;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Visible = false;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// lblStepDir
			// 
			this.lblStepDir.Location = new System.Drawing.Point(18, 86);
			this.lblStepDir.Name = "lblStepDir";
			this.lblStepDir.Size = new System.Drawing.Size(60, 20);
			this.lblStepDir.Text = "Step Dir";
			// 
			// cbStepDir
			// 
			this.cbStepDir.Items.Add("Up");
			this.cbStepDir.Items.Add("Down");
			this.cbStepDir.Location = new System.Drawing.Point(94, 83);
			this.cbStepDir.Name = "cbStepDir";
			this.cbStepDir.Size = new System.Drawing.Size(70, 23);
			this.cbStepDir.TabIndex = 81;
			// 
			// txtUnom
			// 
			this.txtUnom.Location = new System.Drawing.Point(94, 26);
			this.txtUnom.Name = "txtUnom";
			this.txtUnom.Size = new System.Drawing.Size(70, 20);
			this.txtUnom.TabIndex = 87;
			this.txtUnom.Title = "U Nom [kV]";
			// 
			// txtStep
			// 
			this.txtStep.Location = new System.Drawing.Point(94, 55);
			this.txtStep.Name = "txtStep";
			this.txtStep.Size = new System.Drawing.Size(70, 20);
			this.txtStep.TabIndex = 88;
			this.txtStep.Title = "Step Voltage [V]";
			// 
			// lblRefTap
			// 
			this.lblRefTap.Location = new System.Drawing.Point(213, 2);
			this.lblRefTap.Name = "lblRefTap";
			this.lblRefTap.Size = new System.Drawing.Size(58, 20);
			this.lblRefTap.Text = "Ref Tap";
			// 
			// lblUnomUnit
			// 
			this.lblUnomUnit.Location = new System.Drawing.Point(170, 25);
			this.lblUnomUnit.Name = "lblUnomUnit";
			this.lblUnomUnit.Size = new System.Drawing.Size(23, 20);
			this.lblUnomUnit.Text = "kV";
			// 
			// cbxStepUnit
			// 
			this.cbxStepUnit.Location = new System.Drawing.Point(171, 52);
			this.cbxStepUnit.Name = "cbxStepUnit";
			this.cbxStepUnit.Size = new System.Drawing.Size(99, 23);
			this.cbxStepUnit.TabIndex = 93;
			this.cbxStepUnit.SelectedIndexChanged += new System.EventHandler(this.cbxStepUnit_SelectedIndexChanged);
			// 
			// tapsViewReference
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(286, 153);
			this.Controls.Add(this.cbxStepUnit);
			this.Controls.Add(this.cbTaps);
			this.Controls.Add(this.lblAt);
			this.Controls.Add(this.lblUnomUnit);
			this.Controls.Add(this.lblRefTap);
			this.Controls.Add(this.txtStep);
			this.Controls.Add(this.txtUnom);
			this.Controls.Add(this.cbStepDir);
			this.Controls.Add(this.lblStepDir);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.lblUnom);
			this.Controls.Add(this.lblStepUnit);
			this.Controls.Add(this.lblStep);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "tapsViewReference";
			this.Text = "Nominal Data Wizard";
			this.ResumeLayout(false);

		}
		#endregion

		#region Konstruktor
		public tapsViewReference()
		{
			InitializeComponent();
			// The step is entered as a positive magnitude; its sign comes from cbStepDir.
			txtStep.Validation = SipEnums.eValidation.SignedWithDecimals;
			txtStep.PosNeg = SipEnums.eNegPos.Pos;
			CenterForm();
			btnCancel.Text = Res.MainRes.MB_btnCancel;
			btnOK.Text = Res.MainRes.MB_btnOK;
			this.Text = Res.MainRes.TapsView_TitleForm;
			lblRefTap.Text = Res.MainRes.TapsView_RefTap;
			lblStepDir.Text = Res.MainRes.TapsView_LblStepDirection;
			lblStep.Text = Res.MainRes.TapsView_LblStep;
			lblUnom.Text = Res.MainRes.TapsView_LblUnom;
			cbStepDir.Items.Clear();
			cbStepDir.Items.Add(new TapDir(eTapStepDir.Up, Res.MainRes.TapsView_StepDirection_Up));
			cbStepDir.Items.Add(new TapDir(eTapStepDir.Down, Res.MainRes.TapsView_StepDirection_Down));
			// Down is preselected until a reference tap with a known voltage sets the direction.
			cbStepDir.SelectedIndex = 1;
			txtUnom.Text = "0";
			txtStep.Text = "0";
			BackColor = WR50.Config.GetInstance.ColorPanel.Value;

			cbxStepUnit.Items.Clear();
			cbxStepUnit.Items.Add(TapStepUnit.S1);
			cbxStepUnit.Items.Add(TapStepUnit.S2);
			cbxStepUnit.Items.Add(TapStepUnit.S3);
			int index = WR50.Config.GetInstance.TapStepIndex.Value;
			// A stored index beyond the three units falls back to index 1, kV/Step.
			cbxStepUnit.SelectedIndex = (index < (int)cbxStepUnit.Items.Count) ? index : 1;

			// cbxStepUnit sits in this label's place and shows the unit instead.
			lblStepUnit.Visible = false;
		}

		private enum eTapStepDir
		{
			Up=0,
			Down=1
		}
		/// <summary>
		/// Combo item pairing a direction with its localized label; only the label is kept, so the
		/// direction is read from the item's position (0 Up, 1 Down).
		/// </summary>
		private class TapDir
		{
			public string Bez;
			public TapDir(eTapStepDir dir, string Bez)
			{
				this.Bez=Bez;
			}
			public override string ToString()
			{
				return Bez;
			}
		}

		/// <summary>
		/// One of three step units: ValueToStep turns an entered step into volts, and StepToValue
		/// turns volts back, both taking the nominal voltage in volts. Example for %/Step at 20000
		/// V: 1.5 becomes 1.5 × 20000 × 0.01 = 300 V, and 300 V becomes 300 / 20000 × 100 = 1.5.
		/// </summary>
		private class TapStepUnit
		{
			public enum eTapStepUnit
			{
				eVoltStep,
				ekVoltStep,
				eProzStep,
			}

			public eTapStepUnit Unit;
			public string Bez;
			public string UnitBez;

			private TapStepUnit(eTapStepUnit Unit, string Bez, string BezUnit)
			{
				this.Unit = Unit;
				this.Bez = Bez;
				this.UnitBez = BezUnit;
			}
			public override string ToString()
			{
				return Bez;
			}

			public float ValueToStep(float Nom, float step)
			{
				switch (Unit)
				{
					case eTapStepUnit.eVoltStep:
						return step;
					case eTapStepUnit.ekVoltStep:
						return step * 1000;
					case eTapStepUnit.eProzStep:
						return step * Nom * 0.01f;
					default:
						return 1.0f;
				}
			}
			public float StepToValue(float Nom, float step)
			{
				switch (Unit)
				{
					case eTapStepUnit.eVoltStep:
						return step;
					case eTapStepUnit.ekVoltStep:
						return step * 0.001f;
					case eTapStepUnit.eProzStep:
						return step / Nom * 100f;
					default:
						return 1.0f;
				}
			}

			public static TapStepUnit S1 = new TapStepUnit(eTapStepUnit.eVoltStep, "V/Step", " [V]");
			public static TapStepUnit S2 = new TapStepUnit(eTapStepUnit.ekVoltStep, "kV/Step", " [kV]");
			public static TapStepUnit S3 = new TapStepUnit(eTapStepUnit.eProzStep, "%/Step", " [%]");
		}
		#endregion

		#region Eigenschaften
		private cbTap cbRefTap
		{
			get { return (cbTap)cbTaps.SelectedItem; }
		}

		public DataAdapter.TrafoProfilStructure.SetupTapsRow refTap
		{
			get { return cbRefTap.Tap; }
		}

        /// <summary>
        /// Combo item for one tap row; index is the row's position in the array and is the origin
        /// of the voltage series.
        /// </summary>
        private struct cbTap
        {
            public DataAdapter.TrafoProfilStructure.SetupTapsRow Tap;
            public int index;
			public string RefTap;
            public cbTap(DataAdapter.TrafoProfilStructure.SetupTapsRow Tap, int index, string Ref)
            {
                this.Tap = Tap;
                this.index = index;
				RefTap = Ref;
            }
            public override string ToString()
            {
               return Tap.Bezeichnung;
            }
        }
        #endregion

		#region public Methoden
		/// <summary>
		/// Preselects the last row designated "0", or row 0 if there is none; setting SelectedIndex
		/// fires cbTaps_SelectedIndexChanged, which prefills the fields. The rows are changed in
		/// place, and only when the dialog closes with OK.
		/// </summary>
		public DialogResult SetTapRef(DataAdapter.TrafoProfilStructure.SetupTapsRow[] Taps)
		{
			int index = 0;
			cbTaps.Items.Clear();
			for (int i = 0; i < Taps.Length; i++)
			{
				if (Taps[i].Bezeichnung == "0") 
				{
					index = i;
				}
				cbTaps.Items.Add(new cbTap(Taps[i], i, string.Empty));
			}
			cbTaps.SelectedIndex = index;

			base.ShowDialog();
			if (this.DialogResult == DialogResult.OK)
			{
				TapStepUnit unit = (TapStepUnit)cbxStepUnit.SelectedItem;

				// A step or nominal voltage that fails to parse stays 0.
				float step = 0;
				try {step = Convert.ToSingle(txtStep.Text, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);}
				catch (FormatException) {}
				catch (OverflowException) {}

				float nom = 0;
				// Entered in kV and stored in V.
				try { nom = Convert.ToSingle(txtUnom.Text) * 1000.0f; }
				catch (FormatException) { }
				catch (OverflowException) { }

				step = unit.ValueToStep(nom, step); 
				step = (cbStepDir.SelectedIndex == 0) ? step : -step;
				int nRefTap = this.cbRefTap.index;
				for (int i = 0; i < Taps.Length; i++)
				{
					// Example: nom 20000 V, step 300 V Down and reference index 5, so row 7 gets
					// 20000 + 2 × -300 = 19400 V.
					int devTap = i - nRefTap; 
					Taps[i].Unom = nom + (devTap * step);
				}
			}
			return this.DialogResult;
		}
		#endregion

		#region events
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
			Close();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			Close();
		}
		#endregion

        /// <summary>
        /// Returns the row Updown positions away from the selected one.
        /// </summary>
        private DataAdapter.TrafoProfilStructure.SetupTapsRow GetRefTapDev(int Updown)
        {
            return  ((cbTap)cbTaps.Items[cbTaps.SelectedIndex + Updown]).Tap;
        }
        /// <summary>
        /// Voltage change per tap around the reference: the next row minus the selected one, or, at
        /// the last row, the selected one minus the previous, so the sign gives the direction.
        /// </summary>
        private float GetRefTapDev()
        {
            if ((cbTaps.SelectedIndex + 1) == cbTaps.Items.Count)
            {
                return refTap.Unom - GetRefTapDev(-1).Unom;
            }
            else
            {
                return GetRefTapDev(1).Unom - refTap.Unom;
            }
        }

		private void cbTaps_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// A reference voltage of 0 is taken as unset and leaves the fields as they are.
			if (refTap.Unom != 0)
			{
				TapStepUnit unit = (TapStepUnit)cbxStepUnit.SelectedItem;
				txtUnom.Text = ((float)refTap.Unom / 1000).ToString();
				float dev = GetRefTapDev();
				cbStepDir.SelectedIndex = (dev >= 0) ? 0 : 1;
				dev = Math.Abs(dev);

				// Shown as a magnitude in the current unit with invariant formatting, which is the
				// format SetTapRef uses when it parses the step.
				txtStep.Text = unit.StepToValue(refTap.Unom, dev).ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
			}
		}

		/// <summary>
		/// Changing the unit stores the choice and retitles the step input, but the number already
		/// entered is not converted.
		/// </summary>
		private void cbxStepUnit_SelectedIndexChanged(object sender, EventArgs e)
		{
			WR50.Config.GetInstance.TapStepIndex.Value = cbxStepUnit.SelectedIndex;
			txtStep.Title = Res.MainRes.TapsView_StepVoltageTitle + ((TapStepUnit)cbxStepUnit.SelectedItem).UnitBez;
		}
    }
}
