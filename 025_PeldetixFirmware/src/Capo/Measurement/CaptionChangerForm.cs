/*
 * Pop-up dialog for entering a measurement caption, with a list of recent captions to pick from.
 * The list is read from captions.cfg in the board's config folder, or filled with a default set
 * when that file is missing. Confirming with OK moves the entered text to the front and writes
 * back at most 20 entries. The list box is bound to the Captions collection and rebound whenever
 * it changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using Peldetix.Library.CE.Controls;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CTD.Devices;
using Peldetix.Library.CE.Misc;
using Peldetix.Firmware.BaseBoards;
using Peldetix.Controls;

namespace Peldetix.Firmware.Capo.Measurement
{
    public class CaptionChangerForm : PopUpForm
    {
        /// <summary>
        /// Most recent first; this order is what SaveUserValues writes and what the list box shows.
        /// </summary>
        public Collection<string> Captions;

        private System.ComponentModel.IContainer components = null;
        private Peldetix.Controls.VistaButton btnOk;
        private Peldetix.Library.CE.Controls.TextBox2 txbCaption;
        private System.Windows.Forms.ListBox lxbCaptions;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button btnClear;

        string capfile = Path.Combine(Peldetix.Firmware.BaseBoards.ActualBoard.GetBoard.PathConfig, "captions.cfg"); 
        
        public CaptionChangerForm():base()
        {
            InitializeComponent();

            LoadUserValues();
            foreach (string caption in Captions)
            {
                lxbCaptions.DataSource = Captions;
            }
            
            // Remove then Insert at 0 puts the text at the front exactly once: for [CH, CL],
            // entering CL gives [CL, CH], and entering CA gives [CA, CH, CL].
            btnOk.Click += delegate(object s, EventArgs e)
            {
                Captions.Remove(ActualValue);
                Captions.Insert(0, ActualValue);
                SaveUserValues();
                DialogResult = System.Windows.Forms.DialogResult.OK;
            };
            txbCaption.Validation = SipEnums.eValidation.All;
           
            lxbCaptions.SelectedValueChanged += delegate(object s, EventArgs e)
            {
            };  
        }
        protected override void OnLoad(EventArgs e)
        {
            // Clearing DataSource before setting it again makes the list box rebind, as a plain
            // Collection raises no change events; index -1 leaves nothing selected.
            lxbCaptions.DataSource = null;
            lxbCaptions.DataSource = this.Captions;
            lxbCaptions.SelectedIndex = -1;
            base.OnLoad(e);
        }
        public string ActualValue
        {
            get{return(txbCaption.Text);}
            set{ txbCaption.Text=value;}
        }  
        public void LoadUserValues()
        {
            // Each file line becomes one entry, empty lines included; without the file, the 13
            // defaults below are used.
            if (Captions == null) Captions = new Collection<string>();
            Captions.Clear();

            if (File.Exists(capfile))
            {
                using (StreamReader reader = new StreamReader(capfile))
                {
                    while (!reader.EndOfStream)
                    {
                        Captions.Add(reader.ReadLine());
                    }
                }
            }
            else
            {
                // default list
                Captions.Add("CH+CHL");
                Captions.Add("CH");
                Captions.Add("CHL");
                Captions.Add("CL+CHL");
                Captions.Add("CL");
                Captions.Add("CL+CLT");
                Captions.Add("CLT");
                Captions.Add("CT+CHT");
                Captions.Add("CT");
                Captions.Add("CHT");
                Captions.Add("CA");
                Captions.Add("CB");
                Captions.Add("CA+CB");
               
            }
        }
        public void SaveUserValues()
        {
            using (StreamWriter writer = new StreamWriter(capfile, false))
            {
                // Entries past the 20th are left out of the file, so with 21 entries the oldest
                // one is lost on the next load.
                int max = Math.Min(20, Captions.Count);

                for (int i = 0; i < max; i++)
                {
                    writer.WriteLine(Captions[i]);
                }
            }
        }
        private void button1_Click(object sender, EventArgs e)
        {
            // Copies the selected entry into the text box; does nothing when no entry is selected.
            if (lxbCaptions.SelectedIndex >= 0)
            {
                txbCaption.Text = (string)lxbCaptions.SelectedItem;
            }
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            if (lxbCaptions.SelectedItem != null)
            {
                // The removal stays in memory until OK saves the list.
                Captions.Remove((string)lxbCaptions.SelectedItem);
                lxbCaptions.DataSource = null;
                lxbCaptions.SelectedIndex = -1;
                lxbCaptions.DataSource = this.Captions;
   
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnOk = new Peldetix.Controls.VistaButton();
            this.txbCaption = new Peldetix.Library.CE.Controls.TextBox2();
            this.lxbCaptions = new System.Windows.Forms.ListBox();
            this.button1 = new System.Windows.Forms.Button();
            this.btnClear = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.btnOk)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(226, 11);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(60, 24);
            this.btnOk.TabIndex = 0;
            this.btnOk.TextDefault = "Ok";
            // 
            // txbCaption
            // 
            this.txbCaption.Location = new System.Drawing.Point(17, 11);
            this.txbCaption.Name = "txbCaption";
            this.txbCaption.Size = new System.Drawing.Size(188, 23);
            this.txbCaption.TabIndex = 1;
            this.txbCaption.Text = "txb";
            // 
            // lxbCaptions
            // 
            this.lxbCaptions.Location = new System.Drawing.Point(17, 61);
            this.lxbCaptions.Name = "lxbCaptions";
            this.lxbCaptions.Size = new System.Drawing.Size(188, 130);
            this.lxbCaptions.TabIndex = 3;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(74, 36);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(64, 22);
            this.button1.TabIndex = 5;
            this.button1.Text = "^^^^^";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // btnClear
            // 
            this.btnClear.Location = new System.Drawing.Point(211, 61);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(27, 22);
            this.btnClear.TabIndex = 6;
            this.btnClear.Text = "x";
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // CaptionChangerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(298, 195);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.lxbCaptions);
            this.Controls.Add(this.txbCaption);
            this.Controls.Add(this.btnOk);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CaptionChangerForm";
            this.Text = "Enter Caption";
            ((System.ComponentModel.ISupportInitialize)(this.btnOk)).EndInit();
            this.ResumeLayout(false);
        }
  
    }
}
