/*
 * Dialog for editing by hand up to three resistance results held in a DataRow, with the values
 * from the rows before and after shown beside each one. Edit maps channels 1 to 3 onto their
 * controls, and setChannels fills those controls or hides them according to the configured channel
 * count. After OK, changeChannels parses each edited text with its engineering prefix. It writes
 * the display string, the numeric value and a scaled previous value back into the row. Delete
 * removes the selected row, and both public methods show an error and return false when no row is
 * given.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;


namespace Peldetix.Firmware.WR50
{
	public class ResultEdit : Peldetix.Library.CE.Forms.ExtendedForm
	{
		/// <summary>
		/// Shown in a control whenever its column cannot be read.
		/// </summary>
		private const string NoData = "-";
		
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label							lblR1Caption;
		private Peldetix.Library.CE.Controls.TextBox2NumUnit			txtR1Value;
		private Peldetix.Library.CE.Controls.TextBox2NumUnit			txtR2Value;
		private Peldetix.Library.CE.Controls.TextBox2NumUnit			txtR3Value;
		private System.Windows.Forms.Button							btnOk;
		private System.Windows.Forms.Button							btnCancel;
		private System.Windows.Forms.Panel							pnlValues;
		private System.Windows.Forms.Label							lblR1Unit;

		private System.Windows.Forms.Label lblR1RefAfter;
		private System.Windows.Forms.Label lblR1RefBefore;
		private System.Windows.Forms.Label lblR3RefAfter;
		private System.Windows.Forms.Label lblR3RefBefore;
		private System.Windows.Forms.Label lblR3Unit;
		private System.Windows.Forms.Label lblR3Caption;
		private System.Windows.Forms.Label lblR2RefAfter;
		private System.Windows.Forms.Label lblR2RefBefore;
		private System.Windows.Forms.Label lblR2Unit;
		private System.Windows.Forms.Label lblR2Caption;

		public ResultEdit()
		{
			InitializeComponent();
			
			txtR1Value.Title = "R1 Value";
			txtR2Value.Title = "R2 Value";
			txtR3Value.Title = "R3 Value";

			pnlValues.Focus();

			// Centres the dialog on the screen.
			this.Left = Peldetix.Library.CE.WinCE.ScreenWidth / 2 - this.Width / 2;
			this.Top = Peldetix.Library.CE.WinCE.ScreenHeight / 2 - this.Height / 2;
		}

		/// <summary>
		/// Reads column R plus the channel number as a string. A missing row or column, or a value
		/// that is not a string, lands in the catch and shows NoData. TrimOhm removes the Ω sign so
		/// the editable box holds only the number and prefix.
		/// </summary>
		private void setTextColumn(System.Windows.Forms.Control ctrl, DataRow dr, int Channel, bool TrimOhm)
		{
			try
			{
				String Text = (String) dr["R" + Channel.ToString()];
				if (TrimOhm)
					Text = Text.Replace("Ω", "");	// cut of the ohm sign
				ctrl.Text = Text.Trim();
			}
			catch
			{
				ctrl.Text = NoData;
			}
		}

		/// <summary>
		/// ChannelStruct is a value type that foreach copies, but its control fields are
		/// references, so changes made through a copy still reach the form's controls.
		/// </summary>
		private struct ChannelStruct
		{
			public int Channel;
			public System.Windows.Forms.Control ResBeforeControl;
			public System.Windows.Forms.Control ResCurrentControl;
			public System.Windows.Forms.Control ResAfterControl;
			public System.Windows.Forms.Control ResCurrentControlUnit;
			public System.Windows.Forms.Control ResCurrentControlCaption;
		}
		private struct ChannelModStruct
		{
			public DataRow ResBefore;
			public DataRow ResCurrent;
			public DataRow ResAfter;
			public ChannelStruct[] Channels;
		}

		private void setChannels(ChannelModStruct Channels)
		{
			// Insert result texts or disable if channel not available
			foreach (ChannelStruct strChannel in Channels.Channels)
			{
				// Example: with two channels configured, channel 3's controls are hidden and its
				// value box is disabled.
				if (Config.GetInstance.UChannels.Num >= strChannel.Channel)
				{
					setTextColumn(strChannel.ResBeforeControl, Channels.ResBefore, strChannel.Channel, false);
					setTextColumn(strChannel.ResCurrentControl, Channels.ResCurrent, strChannel.Channel, true);
					setTextColumn(strChannel.ResAfterControl, Channels.ResAfter, strChannel.Channel, false);

					// ResCurrentControl already set
				}
				else
				{
					strChannel.ResCurrentControl.Enabled = false;
					strChannel.ResBeforeControl.Visible = false;
					strChannel.ResCurrentControl.Visible = false;
					strChannel.ResAfterControl.Visible = false;
					strChannel.ResCurrentControlCaption.Visible = false;
					strChannel.ResCurrentControlUnit.Visible = false;
				}
			}
		}

		private bool changeChannels(ChannelModStruct Channels, float Range)
		{
			int i=0;

			// Calculate outcome
			foreach (ChannelStruct strChannel in Channels.Channels)
			{
				// An exception on one channel leaves that channel's columns as they were, and the
				// loop moves on to the next channel.
				try
				{
					if (Config.GetInstance.UChannels.Num >= strChannel.Channel)
					{
						int intChannel = strChannel.Channel;
						string strChannel2 = intChannel.ToString();
					
						// Get tested current
						float flCurrent = (float) Convert.ToDouble(Channels.ResCurrent["I"]);

						// Calculate the factor between before and current value
						// this is used to calc the PreValue
						float flValueCurrent = (float)Convert.ToDouble(Channels.ResCurrent["R" + strChannel2 + "Value"]);
						float flValuePre = (float)Convert.ToDouble(Channels.ResCurrent["R" + strChannel2 + "PreValue"]);
						float flFactor;
						try
						{
							// Keeps the previous value's ratio to the current value. With Value 2
							// and PreValue 1 the factor is 2, so an edited 3 ohms stores PreValue
							// 1.5. Float division does not throw, so a NaN or zero factor is
							// thrown and caught here to fall back to 1.
							flFactor = flValueCurrent / flValuePre;
							if ((float.IsNaN(flFactor) || (flFactor == 0)))
								throw new System.ArgumentException("changeChannels");
						}
						catch
						{
							flFactor = 1f;
						}

						// Save currents edit content
						String txtCurrent = GetJustNumbersOhmWithEngUnit(strChannel.ResCurrentControl.Text);
						float flCurrentRes = GetJustNumbersOhm(txtCurrent);

						string test = Config.GetInstance.Format.FormatResult(flCurrent, flCurrentRes, Range);

						float flPreRes = flCurrentRes / flFactor;

						// A number part of at most one character with a value below 1, such as 0
						// or an empty entry, is stored as --.- with zero values.
						if ((GetNumberLength(txtCurrent) <= 1) && (flCurrentRes < 1))
						{
							test = "--.-";
							flCurrentRes = 0;
							flPreRes = 0f;
						}

						Channels.ResCurrent["R" + strChannel2] = test;
						Channels.ResCurrent["R" + strChannel2 + "Value"] = flCurrentRes;
						// Value is stored as a float, PreValue as text.
						Channels.ResCurrent["R" + strChannel2 + "PreValue"] = flPreRes.ToString();
					}
				}
				catch {}
			}

			return (i < Config.GetInstance.UChannels.Num);
		}

		/// <summary>
		/// Only a dialog closed with OK changes the row. header["Range"] must hold a boxed float,
		/// because the cast unboxes it.
		/// </summary>
		public bool Edit(DataRow tmpDataRow, DataRow rowBefore, DataRow rowAfter, DataRow header)
		{
			if (tmpDataRow != null)
			{
				ChannelModStruct strModChanel = new ChannelModStruct();

				strModChanel.Channels = new ChannelStruct[] {new ChannelStruct(), new ChannelStruct(), new ChannelStruct()};

				strModChanel.ResBefore = rowBefore;
				strModChanel.ResCurrent = tmpDataRow;
				strModChanel.ResAfter = rowAfter;

				strModChanel.Channels[0].Channel = 1;
				strModChanel.Channels[0].ResBeforeControl = lblR1RefBefore;
				strModChanel.Channels[0].ResCurrentControl = txtR1Value;
				strModChanel.Channels[0].ResAfterControl = lblR1RefAfter;
				strModChanel.Channels[0].ResCurrentControlCaption = lblR1Caption;
				strModChanel.Channels[0].ResCurrentControlUnit = lblR1Unit;

				strModChanel.Channels[1].Channel = 2;
				strModChanel.Channels[1].ResBeforeControl = lblR2RefBefore;
				strModChanel.Channels[1].ResCurrentControl = txtR2Value;
				strModChanel.Channels[1].ResAfterControl = lblR2RefAfter;
				strModChanel.Channels[1].ResCurrentControlCaption = lblR2Caption;
				strModChanel.Channels[1].ResCurrentControlUnit = lblR2Unit;

				strModChanel.Channels[2].Channel = 3;
				strModChanel.Channels[2].ResBeforeControl = lblR3RefBefore;
				strModChanel.Channels[2].ResCurrentControl = txtR3Value;
				strModChanel.Channels[2].ResAfterControl = lblR3RefAfter;
				strModChanel.Channels[2].ResCurrentControlCaption = lblR3Caption;
				strModChanel.Channels[2].ResCurrentControlUnit = lblR3Unit;

				setChannels(strModChanel);
			
				if (this.ShowDialog() == DialogResult.OK)
				{
					return changeChannels(strModChanel, (float)header["Range"]);
				}
			}
			else
			{
				Peldetix.Library.CE.Forms.MessageBox2.Show(ResWR.MainRes2.Status_Error, ResWR.MainRes2.ResultOpenDetails_SelectSomeThing_Msg, MessageBoxButtons.OK);
			}
			return false;
		}

		public bool Delete(DataRow tmpDataRow)
		{
			if (tmpDataRow != null)
			{
				// DataRow.Delete marks the row for deletion. The table keeps it until changes are
				// accepted, or removes it at once if the row was newly added.
				tmpDataRow.Delete();
				return true;
			}
			else
			{
				Peldetix.Library.CE.Forms.MessageBox2.Show(ResWR.MainRes2.Status_Error, ResWR.MainRes2.ResultOpenDetails_SelectSomeThing_Msg, MessageBoxButtons.OK);
			}

			return false;
		}

		/// <summary>
		/// Counts the leading characters that belong to a number; text starting with -- counts as
		/// 0. Example: 12.5 k gives 4.
		/// </summary>
		private int GetNumberLength(String Number)
		{
			int idx = 0;
			string strNumber = string.Empty;

			strNumber = Number.Trim();
			if (!strNumber.StartsWith("--"))
			{
				idx = 0;
				while (idx < strNumber.Length)
				{
					if ("-0123456789.".IndexOf(strNumber[idx]) == -1)
						break;
					idx++;

				}
			}

			return idx;
		}
		/// <summary>
		/// Splits off the leading number and the first m, k, u or μ found after it, joined by a
		/// space. Example: 4.7kΩ gives 4.7 k, while 100Ω gives 100 followed by a space.
		/// </summary>
		private String GetJustNumbersOhmWithEngUnit(String Number)
		{
			string strNumber = string.Empty;
			string strNumber2 = string.Empty;
			char chrEng;
			string strEng = string.Empty;

			strNumber = Number.Trim();
            int i = 0;
            while (i < strNumber.Length)
			{
				if ("-0123456789.".IndexOf(strNumber[i]) == -1)
					break;
				i++;
			}

			strNumber2 = strNumber.Substring(0, i);

			// Catch eng unit
			for (int j = i; j < strNumber.Length; j++)
			{
				chrEng = Number.Substring(j).Trim()[0];
				switch (chrEng)
				{
					case 'm':
					case 'k':
					case 'u':
						strEng = chrEng.ToString();
						break;
					// Well Micro can be written using μ or u
					default:
						// μ
						if (chrEng == (char)956)
							strEng = chrEng.ToString();
						break;
				}
				if (strEng.Length > 0)
					break;
			}

			return strNumber2 + " " + strEng;
		}
		/// <summary>
		/// Parses the leading number and scales it by the prefix that follows. Example: 4.7 k gives
		/// 4.7 × 1000 = 4700; m scales by 1E-03, and u or μ by 1E-06.
		/// </summary>
		private float GetJustNumbersOhm(String Number)
		{
			string strNumber = string.Empty;

            float flFactor = 1.0f;

			strNumber = Number.Trim();
            
            int i = 0;
            while (i < strNumber.Length)
            {
                if("-0123456789.".IndexOf(strNumber[i]) == -1)
                    break;
                i++;
            }
			// Catch eng unit
			try
			{
				// When only spaces follow the number, Trim()[0] throws and the catch keeps the
				// factor at 1.
				if (Number.Length > i)
				{
					char chrEng = Number.Substring(i).Trim()[0];
					switch (chrEng)
					{
						case 'm':
							flFactor = 1.0E-03f;
							break;
						case 'k':
							flFactor = 1.0E+03f;
							break;
						case 'u':
							flFactor = 1.0E-06f;
							break;
						default:
                            // μ
							if (chrEng == (char)956)
								flFactor = 1.0E-06f;
							break;
					}
				}
			}
			catch {}

			float flValue;
			try
			{
				// Convert.ToSingle uses the current culture's number format. Text that does not
				// parse, including an empty number part, gives 0.
				flValue = Convert.ToSingle(Number.Substring(0, i));
				flValue = flValue * flFactor;
			}
			catch
			{
				flValue = 0f;
			}
			return flValue;
		}

		#region Button events
		/// <summary>
		/// Edit checks the DialogResult set here after ShowDialog returns.
		/// </summary>
		private void btnOk_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}
		#endregion

		#region Form resizing
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Sizes, positions and texts come from the form's resources, and pnlValues holds every
		/// channel control.
		/// </summary>
		private void InitializeComponent() {
			Peldetix.Library.CE.Resources.ComponentResourceManager resources = new Peldetix.Library.CE.Resources.ComponentResourceManager(typeof(ResultEdit));
			this.lblR1Caption = new System.Windows.Forms.Label();
			this.txtR1Value = new Peldetix.Library.CE.Controls.TextBox2NumUnit();
			this.txtR2Value = new Peldetix.Library.CE.Controls.TextBox2NumUnit();
			this.txtR3Value = new Peldetix.Library.CE.Controls.TextBox2NumUnit();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.pnlValues = new System.Windows.Forms.Panel();
			this.lblR3RefAfter = new System.Windows.Forms.Label();
			this.lblR3RefBefore = new System.Windows.Forms.Label();
			this.lblR3Unit = new System.Windows.Forms.Label();
			this.lblR3Caption = new System.Windows.Forms.Label();
			this.lblR2RefAfter = new System.Windows.Forms.Label();
			this.lblR2RefBefore = new System.Windows.Forms.Label();
			this.lblR2Unit = new System.Windows.Forms.Label();
			this.lblR2Caption = new System.Windows.Forms.Label();
			this.lblR1RefAfter = new System.Windows.Forms.Label();
			this.lblR1RefBefore = new System.Windows.Forms.Label();
            this.lblR1Unit = new System.Windows.Forms.Label();
            this.pnlValues.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblR1Caption
            // 
            resources.ApplyResources(this.lblR1Caption, "lblR1Caption");
            this.lblR1Caption.Name = "lblR1Caption";
            // 
            // txtR1Value
            // 
            resources.ApplyResources(this.txtR1Value, "txtR1Value");
            this.txtR1Value.Name = "txtR1Value";
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // pnlValues
            // 
            resources.ApplyResources(this.pnlValues, "pnlValues");
            this.pnlValues.Controls.Add(this.txtR2Value);
            this.pnlValues.Controls.Add(this.txtR1Value);
            this.pnlValues.Controls.Add(this.txtR3Value);
            this.pnlValues.Controls.Add(this.lblR3RefAfter);
            this.pnlValues.Controls.Add(this.lblR3RefBefore);
            this.pnlValues.Controls.Add(this.lblR3Unit);
            this.pnlValues.Controls.Add(this.lblR3Caption);
            this.pnlValues.Controls.Add(this.lblR2RefAfter);
            this.pnlValues.Controls.Add(this.lblR2RefBefore);
            this.pnlValues.Controls.Add(this.lblR2Unit);
            this.pnlValues.Controls.Add(this.lblR2Caption);
            this.pnlValues.Controls.Add(this.lblR1RefAfter);
            this.pnlValues.Controls.Add(this.lblR1RefBefore);
            this.pnlValues.Controls.Add(this.lblR1Unit);
            this.pnlValues.Controls.Add(this.lblR1Caption);
            this.pnlValues.Name = "pnlValues";
            // 
            // txtR2Value
            // 
            resources.ApplyResources(this.txtR2Value, "txtR2Value");
            this.txtR2Value.Name = "txtR2Value";
            // 
            // txtR3Value
            // 
            resources.ApplyResources(this.txtR3Value, "txtR3Value");
            this.txtR3Value.Name = "txtR3Value";
            // 
            // lblR3RefAfter
            // 
            resources.ApplyResources(this.lblR3RefAfter, "lblR3RefAfter");
            this.lblR3RefAfter.Name = "lblR3RefAfter";
            // 
            // lblR3RefBefore
            // 
            resources.ApplyResources(this.lblR3RefBefore, "lblR3RefBefore");
            this.lblR3RefBefore.Name = "lblR3RefBefore";
            // 
            // lblR3Unit
            // 
            resources.ApplyResources(this.lblR3Unit, "lblR3Unit");
            this.lblR3Unit.Name = "lblR3Unit";
            // 
            // lblR3Caption
            // 
            resources.ApplyResources(this.lblR3Caption, "lblR3Caption");
            this.lblR3Caption.Name = "lblR3Caption";
            // 
            // lblR2RefAfter
            // 
            resources.ApplyResources(this.lblR2RefAfter, "lblR2RefAfter");
            this.lblR2RefAfter.Name = "lblR2RefAfter";
            // 
            // lblR2RefBefore
            // 
            resources.ApplyResources(this.lblR2RefBefore, "lblR2RefBefore");
            this.lblR2RefBefore.Name = "lblR2RefBefore";
            // 
            // lblR2Unit
            // 
            resources.ApplyResources(this.lblR2Unit, "lblR2Unit");
            this.lblR2Unit.Name = "lblR2Unit";
            // 
            // lblR2Caption
            // 
            resources.ApplyResources(this.lblR2Caption, "lblR2Caption");
            this.lblR2Caption.Name = "lblR2Caption";
            // 
            // lblR1RefAfter
            // 
            resources.ApplyResources(this.lblR1RefAfter, "lblR1RefAfter");
            this.lblR1RefAfter.Name = "lblR1RefAfter";
            // 
            // lblR1RefBefore
            // 
            resources.ApplyResources(this.lblR1RefBefore, "lblR1RefBefore");
            this.lblR1RefBefore.Name = "lblR1RefBefore";
            // 
            // lblR1Unit
            // 
            resources.ApplyResources(this.lblR1Unit, "lblR1Unit");
            this.lblR1Unit.Name = "lblR1Unit";
            // 
            // ResultEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.pnlValues);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ResultEdit";
            this.pnlValues.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
		#endregion
	}
}
