/*
 * A popup dialog that rewrites the nominal voltage of every tap from one reference tap, a nominal
 * voltage in kV, a step size and a direction. SetTapRef fills the tap list, preselects the tap
 * named "0" and shows the dialog modally. On OK, it converts the step to volts with the chosen
 * TapStepUnit and sets each tap's Unom in place. Choosing a reference tap that has a nonzero Unom
 * prefills the fields from that tap and its neighbour, and the chosen step unit is stored in
 * Config.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using Peldetix.Library.CE;
using Peldetix.Library.CE.Forms;
using static Peldetix.Library.CE.Controls.SipEnums;
using Peldetix.DataAdapter;

namespace Peldetix.Firmware.TR.TapChanger
{
	public class tapsViewReference :  PopUpForm 
	{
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
		private Controls.TextBox2NomVoltage txtUnom;
		private Library.CE.Controls.TextBox2 txtStep;	
		private Label lblRefTap;	
		private Label lblUnomUnit;
		private ComboBox cbxStepUnit;		
		
		#region tapsViewReference form helper structures
		/// <summary>
		/// A combo item that shows Bez. The direction is read from cbStepDir's selected index
		/// instead: index 0 is Up and index 1 is Down, matching the order the constructor adds the
		/// items.
		/// </summary>
		private class TapDir
		{
			public string Bez;
			public TapDir(eTapStepDir dir, string Bez)
			{
				this.Bez = Bez;
			}
			public override string ToString()
			{
				return Bez;
			}
		}
		
		/// <summary>
		/// The three shared instances are added to cbxStepUnit in the order S1, S2, S3, so the
		/// index saved in Config.TapStepIndex selects one of them.
		/// </summary>
		private class TapStepUnit
		{
			public eTapStepUnit Unit;
			public string Bez;
			public string UnitBez;
			
			public static TapStepUnit S1 = new TapStepUnit( eTapStepUnit.eVoltStep,"V/Step"," [V]");
			public static TapStepUnit S2 = new TapStepUnit( eTapStepUnit.ekVoltStep,"kV/Step"," [kV]");
			public static TapStepUnit S3 = new TapStepUnit( eTapStepUnit.eProzStep,"%/Step"," [%]");
			
			private TapStepUnit(eTapStepUnit Unit, string Bez, string BezUnit)
			{
				this.Unit = Unit;
				this.Bez = Bez;
				UnitBez = BezUnit;
			}
			
			public enum eTapStepUnit
			{
				eVoltStep,ekVoltStep,eProzStep
			}
			
			public override string ToString() {
				return Bez;
			}
			
			/// <summary>
			/// Converts the entered step into volts. For example, 2 kV/Step gives 2000 V, and 5
			/// %/Step with Nom 110000 V gives 5 * 110000 * 0.01 = 5500 V.
			/// </summary>
			public float ValueToStep(float Nom, float step)
			{
				switch(Unit)
				{
					case eTapStepUnit.eVoltStep:return step;
					case eTapStepUnit.ekVoltStep:return  step * 1000;
					case eTapStepUnit.eProzStep:return  step * Nom * 0.01f;
					default:return 1;
				}
			}
			
			/// <summary>
			/// The inverse of ValueToStep. For example, 5500 V with Nom 110000 gives 5500 / 110000
			/// * 100 = 5 %/Step. The caller only reaches this with a nonzero Nom, so the percent
			/// case never divides by zero.
			/// </summary>
			public float StepToValue(float Nom, float step)
			{
				switch(Unit)
				{
					case eTapStepUnit.eVoltStep:return step;
					case eTapStepUnit.ekVoltStep:return  step * 0.001f;
					case eTapStepUnit.eProzStep:return  (step / Nom) * 100f;
					default:return 1;
				}
			}
		}
		
		/// <summary>
		/// Holds the tap row together with its position in the Taps array. That position is the
		/// reference index used in the Unom formula.
		/// </summary>
		private struct cbTap
		{
			public TrafoProfilStructure.SetupTapsRow Tap;
			public int index;
			public string RefTap;
			public cbTap(TrafoProfilStructure.SetupTapsRow Tap, int index, string Ref) 
			{
				this.Tap = Tap;
				this.index = index;
				this.RefTap = Ref;
			}
			public override string ToString()
			{
				return Tap.Bezeichnung;
			}
		}
		
		private enum eTapStepDir
		{
			Up,Down
		}
		#endregion
		
		public tapsViewReference ()
		{
			InitializeComponent();

			txtStep.Validation = eValidation.Float;
			txtStep.PosNeg = eNegPos.Both;
			
			base.CenterForm();
			this.btnCancel.Text = Res.MainRes.MB_btnCancel;
			this.btnOK.Text = Res.MainRes.MB_btnOK;
			this.Text = Res.MainRes.TapsView_TitleForm;
			this.lblRefTap.Text = Res.MainRes.TapsView_RefTap;
			this.lblStepDir.Text = Res.MainRes.TapsView_LblStepDirection;
			this.lblStep.Text = Res.MainRes.TapsView_LblStep;
			this.lblUnom.Text = Res.MainRes.TapsView_LblUnom;
			this.cbStepDir.Items.Clear();
			this.cbStepDir.Items.Add(new TapDir(eTapStepDir.Up,Res.MainRes.TapsView_StepDirection_Up));
			this.cbStepDir.Items.Add(new TapDir(eTapStepDir.Down,Res.MainRes.TapsView_StepDirection_Down));
			// The direction defaults to Down.
			this.cbStepDir.SelectedIndex = 1;
			this.txtUnom.Text = "0";
			this.txtStep.Text="0";
			
			this.BackColor = Config.GetInstance.ColorPanel.Value;
			
			this.cbxStepUnit.Items.Clear();
			cbxStepUnit.Items.Add(TapStepUnit.S1);
			cbxStepUnit.Items.Add(TapStepUnit.S2);
			cbxStepUnit.Items.Add(TapStepUnit.S3);
			int index = Config.GetInstance.TapStepIndex.Value;
			// Restores the saved step unit, and a saved index at or above the item count falls
			// back to 1 (kV/Step). Setting the index raises cbxStepUnit_SelectedIndexChanged,
			// which writes the value back to Config and sets the step title.
			this.cbxStepUnit.SelectedIndex = ( index < cbxStepUnit.Items.Count ) ? index : 1 ;
			
			lblStepUnit.Visible = false;
		}
		
		/// <summary>
		/// This needs a selected item, because a null SelectedItem cannot be unboxed to the struct.
		/// </summary>
		private cbTap cbRefTap {
			get { return (cbTap)cbTaps.SelectedItem; }
		}
		
		///<summary>
		///Reference tap for update or change
		///</summary>
		public TrafoProfilStructure.SetupTapsRow refTap
		{
			get { return cbRefTap.Tap ;}
		}
		
		
		/// <summary>
		/// Changes the Unom of the passed rows in place, and only when OK is chosen. The return
		/// value is the dialog result.
		/// </summary>
		public DialogResult SetTapRef( TrafoProfilStructure.SetupTapsRow[] Taps )
		{
			//seach the reference tap index (normally tap 0)
			int refTapIndex = 0;
			this.cbTaps.Items.Clear();
			for(int i = 0; i < Taps.Length; i ++)
			{
				// If several taps are named "0", the last one wins. If none is, the first tap
				// becomes the reference.
				if ( Taps[i].Bezeichnung == "0") refTapIndex = i;
				
				cbTaps.Items.Add(new cbTap(Taps[i],i,string.Empty)) ;
			}
			// Selecting the item raises cbTaps_SelectedIndexChanged, which prefills Unom, step and
			// direction before the dialog appears.
			this.cbTaps.SelectedIndex = refTapIndex;
			ShowDialog();
			
			if (DialogResult == System.Windows.Forms.DialogResult.OK)
			{
				//Unit for step change
				TapStepUnit Unit = (TapStepUnit)cbxStepUnit.SelectedItem;
				
				//Get step voltage
				float step = 0; 
				try { 
					// The step is parsed with the current culture, like Unom; a parse
					// failure leaves the value 0.
					step = Convert.ToSingle(txtStep.Text);
				} catch (FormatException) {
				} catch (OverflowException) {
				}
				float Nom = 0; 
				try { 
					// Unom is entered in kV and stored in volts. A parse failure leaves it at 0.
					Nom = Convert.ToSingle(txtUnom.Text) * 1000;
				} catch (FormatException) {
				} catch (OverflowException) {
				}
				step = Unit.ValueToStep(Nom, step);
				
				// Up keeps the step's sign and Down negates it.
				step = ( cbStepDir.SelectedIndex == 0 )? step : -step;
				int iRefTap = cbRefTap.index;
				
				//Change voltage total; reference tap remains unchanged
				for( int i = 0 ; i < Taps.Length ; i++ )
				{
					// For example, with five taps, reference index 2, 110 kV and a 1 %/Step step
					// down (-1100 V), tap 0 gets 110000 + (-2)(-1100) = 112200, tap 2 stays 110000
					// and tap 4 gets 107800.
					int idx = (i - iRefTap);
					Taps[i].Unom = Nom + idx * step;
				}				
			}
			return DialogResult;
		}
		
		#region private GUI methods
		
		#region Buttons
		void BTN_OK_Click (object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}
		
		void BTN_Cancel_Click (object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}
		#endregion
		
		private TrafoProfilStructure.SetupTapsRow GetRefTapDev(int Updown)
		{
			// The caller ensures the neighbour at the offset exists.
			cbTap t = (cbTap)cbTaps.Items[cbTaps.SelectedIndex + Updown];
			return t.Tap;
		}
		
		private float GetRefTapDev()
		{
			// Uses the next tap's difference, or the previous one when the reference is the last
			// item; with a single tap there is no difference and 0 is returned.
			if (cbTaps.Items.Count < 2)
				return 0;
			// For example, with a reference at index 2 of 3 items and Unom values 112200, 111100
			// and 110000, the result is 110000 - 111100 = -1100.
			if ((cbTaps.SelectedIndex + 1) == cbTaps.Items.Count)
				return this.refTap.Unom - GetRefTapDev(-1).Unom;
			else 
				return GetRefTapDev(1).Unom - this.refTap.Unom;
		}
		
		void cbTaps_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Taps whose Unom is 0 leave the fields unchanged.
			if (refTap.Unom !=0) {
				TapStepUnit Unit = (TapStepUnit)cbxStepUnit.SelectedItem;
				this.txtUnom.Text = (refTap.Unom /1000).ToString();
				float refTapDev = GetRefTapDev();
				// A falling voltage toward the neighbour selects Down, and the step text gets the
				// magnitude only.
				this.cbStepDir.SelectedIndex = refTapDev < 0 ? 1 : 0;
	  			refTapDev = Math.Abs(refTapDev);
				// The reference Unom in volts is the same base that ValueToStep uses with Nom, so
				// a percent value prefilled here converts back to the same volts on OK.
				this.txtStep.Text = Unit.StepToValue(this.refTap.Unom, refTapDev).ToString();
			}
		}
		
		void cbxStepUnit_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The unit choice is saved on every change, including the selection made in the
			// constructor.
			Config.GetInstance.TapStepIndex.Value = cbxStepUnit.SelectedIndex;
			this.txtStep.Title = Res.MainRes.TapsView_StepVoltageTitle + ((TapStepUnit)cbxStepUnit.SelectedItem).UnitBez;
		}
		#endregion
		
		#region IDisposable implementation
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion
		
		#region Component Designer generated code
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
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			this.btnOK.Location = new System.Drawing.Point(197, 119);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(74, 25);
			this.btnOK.TabIndex = 73;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.BTN_OK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			this.btnCancel.Location = new System.Drawing.Point(18, 119);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(74, 25);
			this.btnCancel.TabIndex = 74;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Visible = false;
			this.btnCancel.Click += new System.EventHandler(this.BTN_Cancel_Click);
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
	}
}
