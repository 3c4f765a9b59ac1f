using System;
using System.Drawing;
using Peldetix.Controls;
using Peldetix.Device.Driver.CTxx.Format;
using Peldetix.Control.Controls.CT1.Model;

namespace Peldetix.Control.Controls.CT1.View
{
    public class uCRawData : System.Windows.Forms.UserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public event EventHandler OnRowClick
        {
            add { rowClick += value; }
            remove { rowClick -= value; }
        }

        private EventHandler rowClick;

        /// <summary>
        /// Internal Variables that were put here
        /// </summary>

        private const int widthScrollbar = 20;
        
        private Resco.Controls.SmartGrid.Column cUx;
        private Resco.Controls.SmartGrid.Column cIx;
        private Resco.Controls.SmartGrid.Column cTR;
        private Resco.Controls.SmartGrid.Column cDiff;
        private Resco.Controls.SmartGrid.Column cImp;
        private Resco.Controls.SmartGrid.Column cCosB;
        private Resco.Controls.SmartGrid.Column cAngle;

        private Peldetix.Library.CT1.Devices.IDevice device;
        
        private DataSortHandle LastHandle;
        
        Font FntNorm = new Font("Tahoma", 8.25f, System.Drawing.FontStyle.Regular);
        Font FntBold = new Font("Tahoma", 8.25f, System.Drawing.FontStyle.Bold);

        public uCRawData()
        {
            device = Peldetix.Library.CT1.DeviceControlDev.GetInstance().Device.CTDevice;
            InitializeComponent();
        }

        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }

            set
            {
                grid.BackgroundColor = base.BackColor = value;
            }
        }

        public void InitComponent()
        {
            grid.Size = this.Size;
            grid.Styles.Clear();
            grid.Styles.Add(this.NewStyle("NormalC", Resco.Controls.SmartGrid.Alignment.Center, null));
            grid.Styles.Add(this.NewStyle("NormalR", Resco.Controls.SmartGrid.Alignment.Right, null));
            grid.Styles.Add(this.NewStyle("Bold", Resco.Controls.SmartGrid.Alignment.Center, FntBold));
            grid.Styles["Bold"].AutoResize = true;

            this.cIx = this.NewColumn("Ix [A]", "Ix", "NormalC");
            this.cUx = this.NewColumn("Ux [V]", "Ux", "NormalC");
            this.cTR = this.NewColumn("TR", "TR", "NormalC");
            this.cDiff = this.NewColumn("Diff", "Diff", "NormalC");
            this.cImp = this.NewColumn("Imp [Ω]", "Diff", "NormalC");
            this.cCosB = this.NewColumn("cosβ", "Diff", "NormalC");
            this.cAngle = this.NewColumn("Angle[°]", "Src", "NormalC");

            this.grid.AutoScroll = true;
            this.grid.BackgroundColor = Color.Transparent;
            this.grid.ColumnHeaderHeight = 17;
            this.grid.Columns.Clear();
            this.grid.Font = new Font("Tahoma", 8.25f, System.Drawing.FontStyle.Regular);
            this.grid.FullRowSelect = true;
            this.grid.HeaderBackColor = Color.Blue;
            this.grid.HeaderFont = new Font("Tahoma", 8.25f, System.Drawing.FontStyle.Bold);
            this.grid.HeaderForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.grid.Multiselect = false;
            this.grid.RowHeight = 17;
            this.grid.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.grid.ScrollHeight = 18;
            this.grid.ScrollWidth = widthScrollbar;
            

            this.grid.CustomizeCell += new Resco.Controls.SmartGrid.CustomizeCellHandler(this.sGPhases_CustomizeCell);
            this.grid.HeaderClick += new Resco.Controls.SmartGrid.CellClickHandler(this.sGPhases_HeaderClick);
            this.grid.SelectionChangedAfter += delegate(object s, Resco.Controls.SmartGrid.SelectionChangingEventArgs e) { if (rowClick != null) rowClick(s, e); };

            UpdateColumnWidth();
        }
        
        private void UpdateColumnWidth()
        {
            if (grid.Columns.Count == 0)
            {
                return;
            }

            int w = (this.Width - widthScrollbar) / grid.Columns.Count;

            foreach(Resco.Controls.SmartGrid.Column c in grid.Columns)
            {
                c.Width = w;
            }
        }

        public AdvSmartGrid Grid
        {
            get
            {
                return grid;
            }
        }

        private Resco.Controls.SmartGrid.Style NewStyle(string Name, Resco.Controls.SmartGrid.Alignment align, Font fnt)
        {

            return new Resco.Controls.SmartGrid.Style()
            {
                TextAlignment = align,
                Font = fnt != null ? fnt : FntNorm,
                Name = Name
            };

        }

        private Resco.Controls.SmartGrid.Column NewColumn(string HeaderText, string Name, string style)
        {
            Resco.Controls.SmartGrid.Column column = new Resco.Controls.SmartGrid.Column();
            column.AlternatingStyle = style;
            column.CustomizeCells = true;
            column.HeaderText = HeaderText;
            column.Name = Name;
            column.SelectionStyle = style;
            column.Style = style;
            column.CustomizeCells = true;
            return column;
        }


        private void RemoveCond(Resco.Controls.SmartGrid.Column col)
        {
            if (grid.Columns.IndexOf(col) >= 0)
            {
                grid.Columns.Remove(col);
            }
        }

        private void AddCond(Resco.Controls.SmartGrid.Column col)
        {
            if (grid.Columns.IndexOf(col) < 0)
            {
                grid.Columns.Add(col);
            }
        }

        public void SetData(Peldetix.Library.CT1.MeasurementData.MeasurementResultValuesSerie data, Peldetix.Library.CT1.MeasurementData.MeasurementState state)
        {
            dsIxUx ds = new dsIxUx();

            Peldetix.Library.CT1.MeasurementData.MeasurementResultValuesSerie values = data.GetValuesAll(state);

            grid.Columns.Clear();

            switch (state)
            {
                case Peldetix.Library.CT1.MeasurementData.MeasurementState.Turnsratio:
                    
                    foreach (Peldetix.Library.CT1.MeasurementData.MeasurementResultValues item in values)
                    {
                        Peldetix.Library.CT1.MeasurementData.MeasurementResultValuesAsTurnsratio val = item as Peldetix.Library.CT1.MeasurementData.MeasurementResultValuesAsTurnsratio;
                        if (val != null)
                        {
                            ds.dtIxUx.AdddtIxUxRow(0, val.MeasurementResultUx.ValueMeasurement, val.Turnsratio, val.TRErr, item, val.MeasurementResultAngle.ValueMeasurement);
                        }
                    }

                    this.AddCond(cUx);
                    this.AddCond(cTR);
                    this.AddCond(cDiff);
                    this.AddCond(cAngle);
                    grid.DataSource = ds.dtIxUx.Select("", "Ux ASC");
                    break;
                
                case Peldetix.Library.CT1.MeasurementData.MeasurementState.Excitation:
                    foreach (Peldetix.Library.CT1.MeasurementData.MeasurementResultValues val in values)
                    {
                        ds.dtIxUx.AdddtIxUxRow(val.MeasurementResultValue2.ValueMeasurement, val.MeasurementResultValue1.ValueMeasurement, 0, 0, val,0);
                    }

                    this.AddCond(cIx);
                    this.AddCond(cUx);
                    grid.DataSource = ds.dtIxUx.Select("", "Ix ASC"); 
                    break;

                case Peldetix.Library.CT1.MeasurementData.MeasurementState.UkneeRecalc:
                    
                    foreach (Peldetix.Library.CT1.MeasurementData.MeasurementResultValues val in values)
                    {
                        ds.dtIxUx.AdddtIxUxRow(val.MeasurementResultValue2.ValueMeasurement, val.MeasurementResultValue1.ValueMeasurement, 0, 0, val, 0);
                    }

                    this.AddCond(cIx);
                    this.AddCond(cUx);
                    grid.DataSource = ds.dtIxUx.Select("", "Ix ASC"); 
                    break;

                case Peldetix.Library.CT1.MeasurementData.MeasurementState.Impedance:
                    foreach (Peldetix.Library.CT1.MeasurementData.MeasurementResultValues item in values)
                    {
                        Peldetix.Library.CT1.MeasurementData.MeasurementResultValuesAsImpedance val = item as Peldetix.Library.CT1.MeasurementData.MeasurementResultValuesAsImpedance;
                        if (val != null)
                        {
                            ds.dtIxUx.AdddtIxUxRow(val.MeasurementResultValue2.ValueMeasurement, val.MeasurementResultValue1.ValueMeasurement, 0, val.MeasurementResultRx.ValueMeasurement, val, val.AngleValue);
                        }
                    }

                    this.AddCond(cIx);
                    this.AddCond(cUx);
                    this.AddCond(cImp);
                    this.AddCond(cCosB);
                    grid.DataSource = ds.dtIxUx.Select("", "Ix ASC");
                    break;
            }
        }

        private void sGPhases_CustomizeCell(object sender, Resco.Controls.SmartGrid.CustomizeCellEventArgs e)
        {
            try
            {
                if (e.Cell == null) return;
                if (e.Cell.Header) return;

                dsIxUx.dtIxUxRow row = (dsIxUx.dtIxUxRow)e.Cell.Row.Data;
                
                if (e.Cell.Column == cIx)
                {
                    e.Cell.Text = device.FormatKPIx.Format(row.Ix, "{0}{2}");
                }
                else
                    if (e.Cell.Column == cUx)
                    {
                        e.Cell.Text = device.FormatKPUx.Format(row.Ux, "{0}{2}");
                    }
                    else
                        if (e.Cell.Column == cTR)
                        {
                            e.Cell.Text = device.FormatTR.Format(row.TR, "{0}");
                        }
                        else
                            if (e.Cell.Column == cDiff)
                            {
                                e.Cell.Text = device.FormatProz.Format(row.Diff, "{0}");
                            }
                        else
                            if (e.Cell.Column == cCosB)
                            {
                                e.Cell.Text = device.FormatCosB_dbl.Format(row.Angle, "{0}");
                            }
                        else
                            if (e.Cell.Column == cAngle)
                            {
                                if (device.FormatTR.isInRange(row.TR))
                                {
                                    e.Cell.Text = device.FormatAngle_dbl.Format(row.Angle, "{0}");
                                }
                                else
                                {
                                    e.Cell.Text = "+++";
                                }
                            }
                        else
                            if (e.Cell.Column == cImp)
                            {
                                e.Cell.Text = device.FormatRx.Format(row.Diff, "{0}{2}");
                            }
            }
            catch 
            { 
            }

            UpdateColumnWidth();
        }

        private void sGPhases_HeaderClick(object sender, Resco.Controls.SmartGrid.CellEventArgs e)
        {

        }

        private void sGPhases_SortDataMember(ref DataSortHandle[] Handles)
        {
            DataSortHandle handle = Handles[0];
            if (LastHandle != null && LastHandle.Column != handle.Column)
            {
                Handles = new DataSortHandle[] {
                                handle,
                                LastHandle
                                };
            }
            LastHandle = handle;
        }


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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.grid = new Peldetix.Controls.AdvSmartGrid();
            this.SuspendLayout();
            // 
            // grid
            // 
            this.grid.Location = new System.Drawing.Point(0, 0);
            this.grid.Name = "grid";
            this.grid.Size = new System.Drawing.Size(261, 195);
            this.grid.TabIndex = 0;
            this.grid.TooltipBackColor = System.Drawing.Color.Empty;
            this.grid.TooltipForeColor = System.Drawing.Color.Empty;
            // 
            // uCRawData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.grid);
            this.Name = "uCRawData";
            this.Size = new System.Drawing.Size(853, 622);
            this.ResumeLayout(false);

        }

        #endregion

        #region Private Variables

        private Peldetix.Controls.AdvSmartGrid grid;

        #endregion
    }
}
