namespace Peldetix.Firmware.TR.Settings
{
    partial class DebugVariables
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Peldetix.Library.CE.Resources.ComponentResourceManager resources = new Peldetix.Library.CE.Resources.ComponentResourceManager(typeof(DebugVariables));
            this.tBVariables = new System.Windows.Forms.TabControl();
            this.PCU = new System.Windows.Forms.TabPage();
            this.lblPCUStatusValue = new System.Windows.Forms.Label();
            this.lblPCUStatusText = new System.Windows.Forms.Label();
            this.lblIUItestValue = new System.Windows.Forms.Label();
            this.lblIUItestText = new System.Windows.Forms.Label();
            this.lblPCUUoutValue = new System.Windows.Forms.Label();
            this.lblPCUUdutValue = new System.Windows.Forms.Label();
            this.lblPCUIsollValue = new System.Windows.Forms.Label();
            this.lblPCUUoutText = new System.Windows.Forms.Label();
            this.lblPCUUdutText = new System.Windows.Forms.Label();
            this.lblPCUIsollText = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnHold = new System.Windows.Forms.Button();
            this.btnPlay = new System.Windows.Forms.Button();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.btnPrint = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.tBVariables.SuspendLayout();
            this.PCU.SuspendLayout();
            this.SuspendLayout();
            // 
            // tBVariables
            // 
            this.tBVariables.Controls.Add(this.PCU);
            resources.ApplyResources(this.tBVariables, "tBVariables");
            this.tBVariables.Name = "tBVariables";
            this.tBVariables.SelectedIndex = 0;
            // 
            // PCU
            // 
            this.PCU.Controls.Add(this.lblPCUStatusValue);
            this.PCU.Controls.Add(this.lblPCUStatusText);
            this.PCU.Controls.Add(this.lblIUItestValue);
            this.PCU.Controls.Add(this.lblIUItestText);
            this.PCU.Controls.Add(this.lblPCUUoutValue);
            this.PCU.Controls.Add(this.lblPCUUdutValue);
            this.PCU.Controls.Add(this.lblPCUIsollValue);
            this.PCU.Controls.Add(this.lblPCUUoutText);
            this.PCU.Controls.Add(this.lblPCUUdutText);
            this.PCU.Controls.Add(this.lblPCUIsollText);
            resources.ApplyResources(this.PCU, "PCU");
            this.PCU.Name = "PCU";
            // 
            // lblPCUStatusValue
            // 
            resources.ApplyResources(this.lblPCUStatusValue, "lblPCUStatusValue");
            this.lblPCUStatusValue.Name = "lblPCUStatusValue";
            // 
            // lblPCUStatusText
            // 
            resources.ApplyResources(this.lblPCUStatusText, "lblPCUStatusText");
            this.lblPCUStatusText.Name = "lblPCUStatusText";
            // 
            // lblIUItestValue
            // 
            resources.ApplyResources(this.lblIUItestValue, "lblIUItestValue");
            this.lblIUItestValue.Name = "lblIUItestValue";
            // 
            // lblIUItestText
            // 
            resources.ApplyResources(this.lblIUItestText, "lblIUItestText");
            this.lblIUItestText.Name = "lblIUItestText";
            // 
            // lblPCUUoutValue
            // 
            resources.ApplyResources(this.lblPCUUoutValue, "lblPCUUoutValue");
            this.lblPCUUoutValue.Name = "lblPCUUoutValue";
            // 
            // lblPCUUdutValue
            // 
            resources.ApplyResources(this.lblPCUUdutValue, "lblPCUUdutValue");
            this.lblPCUUdutValue.Name = "lblPCUUdutValue";
            // 
            // lblPCUIsollValue
            // 
            resources.ApplyResources(this.lblPCUIsollValue, "lblPCUIsollValue");
            this.lblPCUIsollValue.Name = "lblPCUIsollValue";
            // 
            // lblPCUUoutText
            // 
            resources.ApplyResources(this.lblPCUUoutText, "lblPCUUoutText");
            this.lblPCUUoutText.Name = "lblPCUUoutText";
            // 
            // lblPCUUdutText
            // 
            resources.ApplyResources(this.lblPCUUdutText, "lblPCUUdutText");
            this.lblPCUUdutText.Name = "lblPCUUdutText";
            // 
            // lblPCUIsollText
            // 
            resources.ApplyResources(this.lblPCUIsollText, "lblPCUIsollText");
            this.lblPCUIsollText.Name = "lblPCUIsollText";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnHold
            // 
            resources.ApplyResources(this.btnHold, "btnHold");
            this.btnHold.Name = "btnHold";
            this.btnHold.Click += new System.EventHandler(this.btnHold_Click);
            // 
            // btnPlay
            // 
            resources.ApplyResources(this.btnPlay, "btnPlay");
            this.btnPlay.Name = "btnPlay";
            this.btnPlay.Click += new System.EventHandler(this.btnPlay_Click);
            // 
            // btnRefresh
            // 
            resources.ApplyResources(this.btnRefresh, "btnRefresh");
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // btnPrint
            // 
            resources.ApplyResources(this.btnPrint, "btnPrint");
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // btnSave
            // 
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Name = "btnSave";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // DebugVariables
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnPrint);
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.btnPlay);
            this.Controls.Add(this.btnHold);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.tBVariables);
            this.FullScreen = true;
            this.Name = "DebugVariables";
            this.tBVariables.ResumeLayout(false);
            this.PCU.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tBVariables;
        private System.Windows.Forms.TabPage PCU;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblPCUIsollText;
        private System.Windows.Forms.Label lblPCUUoutText;
        private System.Windows.Forms.Label lblPCUUdutText;
        private System.Windows.Forms.Label lblPCUUoutValue;
        private System.Windows.Forms.Label lblPCUUdutValue;
        private System.Windows.Forms.Label lblPCUIsollValue;
        private System.Windows.Forms.Button btnHold;
        private System.Windows.Forms.Button btnPlay;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.Label lblIUItestValue;
        private System.Windows.Forms.Label lblIUItestText;
        private System.Windows.Forms.Button btnPrint;
        private System.Windows.Forms.Label lblPCUStatusText;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Label lblPCUStatusValue;
    }
}
