/*
 * Modal dialog that reads, edits, stores and clears the 16 name-plate data sets of a TR-1 through
 * the Driver methods NamePlateRecall, NamePlateStore and NamePlateClear. Opening the form fills
 * the set selector with "1" to "16" and immediately reads the first set. The device actions
 * disable both group boxes while they run and enable them again afterwards, and they catch
 * failures and show them in a message box. The two voltage boxes check their text and refresh the
 * displayed ratio as focus leaves them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Peldetix.Toolbox.Library;

// We need to do that to be sure we call the
// currect <DeviceCaption>_<AddIn>, this is important when working
// wiith multiple device having the same add-in but playing 
// different role. If we would not do that, then the following error
// would occur : Two classes with the same name is found.

using Peldetix.Toolbox.Device.TR1 ;

using Peldetix.Toolbox.Library.Driver;


// Never forget, your namespace must be free to have only resources
// for your Add-In. Put nothing else of code.
namespace Peldetix.Toolbox.Device.TR1.AddIn
{
	public class NamePlateForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Driver given at construction; every device call reaches it through the typed TR1
		/// property, which needs it to be a Driver.
		/// </summary>
		private Peldetix.Toolbox.Library.Driver.IDriver _driver;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnRead;
		private System.Windows.Forms.ComboBox cmbDataSet;
		private System.Windows.Forms.Button btnStore;
		private System.Windows.Forms.TextBox txtT1;
		private System.Windows.Forms.TextBox txtT2;
		private System.Windows.Forms.TextBox txtT3;
		private System.Windows.Forms.TextBox txtPrimVolt;
		private System.Windows.Forms.Button btnClrDataSet;
		private System.Windows.Forms.Button btnClrAll;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Button btnClr;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txbSecVolt;
		private System.Windows.Forms.TextBox txtT4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txbRatio;
		private System.Windows.Forms.Label Ratio;
		private System.Windows.Forms.GroupBox grpBox1;
		private System.Windows.Forms.GroupBox grpBox2;

		public NamePlateForm( IDriver _drv ) {

			this._driver		= _drv	 ;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// These entries "1" to "16" match the sets that btnClrAll_Click clears.
			for (int i=1;i<17;i++)
				cmbDataSet.Items.Add(i.ToString());
			cmbDataSet.SelectedIndex=0;
			this.Text = ResNamePlate.TitleForm;
			// Loads the selected set right away, so constructing the form already talks to the
			// device.
			btnRead_Click(null,null);

		}
		// When create AddIn, better to add this. It provide
		// A typed interface in addition to the generic one.
		private Driver TR1 { get { return (Driver) _driver ;  } }
		#region Ratio data treatment
		/// <summary>
		/// The number of decimals shrinks as the value grows, e.g. 1.23456 gives "1.2346", 123.456
		/// gives "123.46" and 12345.6 gives "12346". Negative values all take four decimals, and
		/// the output follows the current culture.
		/// </summary>
		private string FormatNumber(double d)
		{
			try
			{
				string fmt;
				if (d < 4.9995)
					fmt = "{0:F4}";
				else if (d< 49.995)
					fmt="{0:F3}";
				else if (d< 499.95)
					fmt = "{0:F2}";
				else if (d<4999.5)
					fmt = "{0:F1}";
				else 
					fmt = "{0:F0}";
				return string.Format(fmt,d);
			}
			catch
			{
				return "??";
			}
		}
		#endregion

		#region Dataset management
		/// <summary>
		/// Reads the selected set from the device into the text fields. When Connect returns false
		/// nothing is read and no message appears. The constructor also calls this handler with
		/// null arguments, which it does not use.
		/// </summary>
		private void btnRead_Click(object sender, System.EventArgs e)
		{
			grpBox1.Enabled=false;
			grpBox2.Enabled=false;
			if (TR1.Connect()==true)
			{
				NamePlateTemplates t;
				try
				{
					// Fields assigned before an exception keep their new text; the ones after it
					// keep their old text.
					t=TR1.NamePlateRecall(cmbDataSet.SelectedItem.ToString());
					txtT1.Text=t.SerialNumber;
					txtT2.Text=t.Subscriber;
					txtT3.Text=t.Manufacturer;
					txtT4.Text= t.ManuDate;
					txtPrimVolt.Text= FormatNumber(t.RatHighVoltage)  ;
					txbSecVolt.Text = FormatNumber(t.RatLowVoltage);
					// The ratio box shows the rated ratio stored in the device here, while
					// txtVolt_Validating later replaces it with the primary voltage divided by the
					// secondary voltage.
					txbRatio.Text = FormatNumber(t.RatedRatio)  ; 
				}
				catch
				{
					MessageBox.Show("Could not Read","Exception");
				
				}
				
				
				
			}

			grpBox1.Enabled=true;
			grpBox2.Enabled=true;
			
		}
		/// <summary>
		/// Builds a template from the text fields and writes it to the selected set. The voltages
		/// are parsed with the current culture and fall back to 0 when they cannot be parsed.
		/// RatedRatio stays 0, and Utest is sent as "0".
		/// </summary>
		private void btnStore_Click(object sender, System.EventArgs e)
		{
			if (TR1.Connect()==true)
			{
				try
				{
					grpBox1.Enabled=false;
					grpBox2.Enabled=false;

					NamePlateTemplates t;
					t = new NamePlateTemplates();
				
					t.SerialNumber=txtT1.Text;
					t.Subscriber=txtT2.Text;
					t.Manufacturer=txtT3.Text;
					t.ManuDate= txtT4.Text;
					try{
					t.RatHighVoltage=Convert.ToDouble(txtPrimVolt.Text) ;
					}
					catch{t.RatHighVoltage=0;}
					try
					{
						t.RatLowVoltage=Convert.ToDouble(txbSecVolt.Text);
					}
					catch{t.RatLowVoltage=0;}
					t.Utest="0";
				
				
					// NamePlateStore formats the voltages with en-US rules, so "1,5" typed under a
					// comma-decimal culture is parsed as 1.5 and stored as 1.500.
					TR1.NamePlateStore(cmbDataSet.SelectedItem.ToString(),t);
				}
				catch
				{
					MessageBox.Show("Could not Store the Data's","Exception");
				
				}
				

			}
			grpBox1.Enabled=true;
			grpBox2.Enabled=true;
			
		}
		/// <summary>
		/// Wired to btnClrDataSet. It resets only the form fields and sends nothing to the device,
		/// so the selected set keeps its contents until Store is pressed.
		/// </summary>
		private void button1_Click(object sender, System.EventArgs e)
		{
			txtT1.Text="";
			txtT2.Text="";
			txtT3.Text="";
			txtT4.Text="";
			txtPrimVolt.Text="0.0000";
			txbSecVolt.Text="0.0000";
			txbRatio.Text="0.0000";

		}
		/// <summary>
		/// Clears sets 1 to 16 one after another. An exception stops the loop, so sets cleared
		/// before it stay cleared and the later ones are untouched.
		/// </summary>
		private void btnClrAll_Click(object sender, System.EventArgs e)
		{
			grpBox1.Enabled=false;
			grpBox2.Enabled=false;
			if (TR1.Connect()==true)
			{
				try
				{
					for (int i=1;i<=16;i++)
						TR1.NamePlateClear(i.ToString());
				}
				catch
				{
					MessageBox.Show("Could not Clear","Exception");
				}
			}
			grpBox1.Enabled=true;
			grpBox2.Enabled=true;
			
		}
		/// <summary>
		/// Clears only the set named by the combo box text.
		/// </summary>
		private void btnClr_Click(object sender, System.EventArgs e)
		{
			grpBox1.Enabled=false;
			grpBox2.Enabled=false;
			try
			{
				TR1.NamePlateClear(cmbDataSet.Text);
			}
			catch
			{
				MessageBox.Show("Could not Clear","Exception");
			}
			grpBox1.Enabled=true;
			grpBox2.Enabled=true;
		}
		#endregion

		#region text box value checking
		/// <summary>
		/// Shared Validating handler for both voltage boxes. An entry that cannot be parsed shows a
		/// warning and sets e.Cancel, which keeps focus in that box. The ratio is then recomputed
		/// from both boxes: 11000 and 110 give 100, shown as "100.00". If either box cannot be
		/// parsed, the ratio box keeps its previous text. A secondary voltage of 0 yields an
		/// infinite double rather than an exception.
		/// </summary>
		private void txtVolt_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			TextBox t = (TextBox) sender;
			try
			{
				Convert.ToDouble(t.Text);
			}
			catch
			{
				MessageBox.Show(ResNamePlate.WarningNumber,ResNamePlate.WarningNumberT);
				e.Cancel=true;
			}
			try
			{
				double Ratio=Convert.ToDouble(txtPrimVolt.Text)/ Convert.ToDouble(txbSecVolt.Text);
				txbRatio.Text = FormatNumber(Ratio);
			}
			catch
			{
			
			}
		
		}
		#endregion


		/// <summary>
		/// Disposes the designer's component container only when disposing is true, then lets the
		/// base form release its own resources.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NamePlateForm));
			this.btnRead = new System.Windows.Forms.Button();
			this.cmbDataSet = new System.Windows.Forms.ComboBox();
			this.btnStore = new System.Windows.Forms.Button();
			this.txtT1 = new System.Windows.Forms.TextBox();
			this.txtT2 = new System.Windows.Forms.TextBox();
			this.txtT3 = new System.Windows.Forms.TextBox();
			this.txtPrimVolt = new System.Windows.Forms.TextBox();
			this.btnClrDataSet = new System.Windows.Forms.Button();
			this.btnClrAll = new System.Windows.Forms.Button();
			label5 = new System.Windows.Forms.Label();
			btnClr = new System.Windows.Forms.Button();
			label6 = new System.Windows.Forms.Label();
			label7 = new System.Windows.Forms.Label();
			label8 = new System.Windows.Forms.Label();
			label9 = new System.Windows.Forms.Label();
			label2 = new System.Windows.Forms.Label();
			this.txbSecVolt = new System.Windows.Forms.TextBox();
			this.txtT4 = new System.Windows.Forms.TextBox();
			label3 = new System.Windows.Forms.Label();
			this.txbRatio = new System.Windows.Forms.TextBox();
			Ratio = new System.Windows.Forms.Label();
			this.grpBox1 = new System.Windows.Forms.GroupBox();
			this.grpBox2 = new System.Windows.Forms.GroupBox();
			this.grpBox1.SuspendLayout();
			this.grpBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnRead
			// 
			resources.ApplyResources(this.btnRead, "btnRead");
			this.btnRead.Name = "btnRead";
			this.btnRead.UseVisualStyleBackColor = true;
			this.btnRead.Click += new System.EventHandler(this.btnRead_Click);
			// 
			// cmbDataSet
			// 
			this.cmbDataSet.FormattingEnabled = true;
			resources.ApplyResources(this.cmbDataSet, "cmbDataSet");
			this.cmbDataSet.Name = "cmbDataSet";
			// 
			// btnStore
			// 
			resources.ApplyResources(this.btnStore, "btnStore");
			this.btnStore.Name = "btnStore";
			this.btnStore.UseVisualStyleBackColor = true;
			this.btnStore.Click += new System.EventHandler(this.btnStore_Click);
			// 
			// txtT1
			// 
			resources.ApplyResources(this.txtT1, "txtT1");
			this.txtT1.Name = "txtT1";
			// 
			// txtT2
			// 
			resources.ApplyResources(this.txtT2, "txtT2");
			this.txtT2.Name = "txtT2";
			// 
			// txtT3
			// 
			resources.ApplyResources(this.txtT3, "txtT3");
			this.txtT3.Name = "txtT3";
			// 
			// txtPrimVolt
			// 
			resources.ApplyResources(this.txtPrimVolt, "txtPrimVolt");
			this.txtPrimVolt.Name = "txtPrimVolt";
			this.txtPrimVolt.Validating += new System.ComponentModel.CancelEventHandler(this.txtVolt_Validating);
			// 
			// btnClrDataSet
			// 
			resources.ApplyResources(this.btnClrDataSet, "btnClrDataSet");
			this.btnClrDataSet.Name = "btnClrDataSet";
			this.btnClrDataSet.UseVisualStyleBackColor = true;
			this.btnClrDataSet.Click += new System.EventHandler(this.button1_Click);
			// 
			// btnClrAll
			// 
			resources.ApplyResources(this.btnClrAll, "btnClrAll");
			this.btnClrAll.Name = "btnClrAll";
			this.btnClrAll.UseVisualStyleBackColor = true;
			this.btnClrAll.Click += new System.EventHandler(this.btnClrAll_Click);
			// 
			// label5
			// 
			resources.ApplyResources(label5, "label5");
			label5.Name = "label5";
			// 
			// btnClr
			// 
			resources.ApplyResources(btnClr, "btnClr");
			btnClr.Name = "btnClr";
			btnClr.UseVisualStyleBackColor = true;
			btnClr.Click += new System.EventHandler(this.btnClr_Click);
			// 
			// label6
			// 
			resources.ApplyResources(label6, "label6");
			label6.Name = "label6";
			// 
			// label7
			// 
			resources.ApplyResources(label7, "label7");
			label7.Name = "label7";
			// 
			// label8
			// 
			resources.ApplyResources(label8, "label8");
			label8.Name = "label8";
			// 
			// label9
			// 
			resources.ApplyResources(label9, "label9");
			label9.Name = "label9";
			// 
			// label2
			// 
			resources.ApplyResources(label2, "label2");
			label2.Name = "label2";
			// 
			// txbSecVolt
			// 
			resources.ApplyResources(this.txbSecVolt, "txbSecVolt");
			this.txbSecVolt.Name = "txbSecVolt";
			this.txbSecVolt.Validating += new System.ComponentModel.CancelEventHandler(this.txtVolt_Validating);
			// 
			// txtT4
			// 
			resources.ApplyResources(this.txtT4, "txtT4");
			this.txtT4.Name = "txtT4";
			// 
			// label3
			// 
			resources.ApplyResources(label3, "label3");
			label3.Name = "label3";
			// 
			// txbRatio
			// 
			resources.ApplyResources(this.txbRatio, "txbRatio");
			this.txbRatio.Name = "txbRatio";
			this.txbRatio.TabStop = false;
			// 
			// Ratio
			// 
			resources.ApplyResources(Ratio, "Ratio");
			Ratio.Name = "Ratio";
			// 
			// grpBox1
			// 
			this.grpBox1.Controls.Add(this.btnClrAll);
			this.grpBox1.Controls.Add(this.cmbDataSet);
			this.grpBox1.Controls.Add(label6);
			this.grpBox1.Controls.Add(this.btnStore);
			this.grpBox1.Controls.Add(btnClr);
			this.grpBox1.Controls.Add(this.btnRead);
			resources.ApplyResources(this.grpBox1, "grpBox1");
			this.grpBox1.Name = "grpBox1";
			this.grpBox1.TabStop = false;
			// 
			// grpBox2
			// 
			this.grpBox2.Controls.Add(this.btnClrDataSet);
			this.grpBox2.Controls.Add(Ratio);
			this.grpBox2.Controls.Add(label8);
			this.grpBox2.Controls.Add(this.txbRatio);
			this.grpBox2.Controls.Add(this.txtT1);
			this.grpBox2.Controls.Add(this.txbSecVolt);
			this.grpBox2.Controls.Add(this.txtT4);
			this.grpBox2.Controls.Add(this.txtPrimVolt);
			this.grpBox2.Controls.Add(label2);
			this.grpBox2.Controls.Add(label3);
			this.grpBox2.Controls.Add(label9);
			this.grpBox2.Controls.Add(label5);
			this.grpBox2.Controls.Add(this.txtT2);
			this.grpBox2.Controls.Add(label7);
			this.grpBox2.Controls.Add(this.txtT3);
			resources.ApplyResources(this.grpBox2, "grpBox2");
			this.grpBox2.Name = "grpBox2";
			this.grpBox2.TabStop = false;
			// 
			// NamePlateForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.grpBox2);
			this.Controls.Add(this.grpBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NamePlateForm";
			this.ShowInTaskbar = false;
			this.grpBox1.ResumeLayout(false);
			this.grpBox1.PerformLayout();
			this.grpBox2.ResumeLayout(false);
			this.grpBox2.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion



	}
}
