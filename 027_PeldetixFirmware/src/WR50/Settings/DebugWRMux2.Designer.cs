namespace Peldetix.Firmware.WR50.Settings
{
    partial class DebugWRMux2
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Peldetix.Firmware.WR50.Controls.WRMuxControl WRMuxCtr;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        private void InitializeComponent( )
        {
            this.WRMuxCtr = new Peldetix.Firmware.WR50.Controls.WRMuxControl();
            this.SuspendLayout();
            // 
            // WRMuxCtr
            // 
            this.WRMuxCtr.Location = new System.Drawing.Point( 0, 0 );
            this.WRMuxCtr.Name = "WRMuxCtr";
            this.WRMuxCtr.Size = new System.Drawing.Size( 280, 180 );
            this.WRMuxCtr.TabIndex = 4;
            // 
            // DebugWRMux2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 96F, 96F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size( 638, 455 );
            this.Controls.Add( this.WRMuxCtr );
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DebugWRMux2";
            this.Text = "WRMux A";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.ResumeLayout( false );
        }

        #endregion
    }
}
