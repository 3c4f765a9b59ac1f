using System;
using System.Data;
using System.Windows.Forms;
using Peldetix.Toolbox.Library.Driver;

namespace Peldetix.Toolbox.Library.AddIn
{
    /// <summary>
    /// Base of the report data adapters: reads a device's stored measurements into dsReport, one
    /// header table (the first table) with a row per measurement and one result table whose rows
    /// point to their header row. The report preview shows the header table, loads the results of
    /// a measurement on demand and offers the device functions as menu items.
    /// </summary>
    public abstract class ReportDataAdapter
    {
        public delegate void ChangedEventHandler(object sender);

        /// <summary>
        /// Raised when the adapter starts reading from the device.
        /// </summary>
        public event ChangedEventHandler LoadingStarted;

        /// <summary>
        /// Raised when the adapter has finished reading from the device.
        /// </summary>
        public event ChangedEventHandler LoadingEnded;

        /// <summary>
        /// Raised when the device or the driver reports an error.
        /// </summary>
        public event ChangedEventHandler Error;

        /// <summary>
        /// The measurements read from the device.
        /// </summary>
        public DataSet dsReport;

        /// <summary>
        /// The device functions the preview offers for a measurement (PerformDeviceMethod).
        /// </summary>
        public FunctionDefinition[] _Functions = new FunctionDefinition[0];

        /// <summary>
        /// The driver the host connected: port name and simulation.
        /// </summary>
        protected IDriver _DriverSettings;

        /// <summary>
        /// True while the adapter reads from the device.
        /// </summary>
        protected bool _Busy;

        protected ReportDataAdapter()
        {
        }

        protected ReportDataAdapter(IDriver driverSettings)
        {
            _DriverSettings = driverSettings;
        }

        public abstract DataSetColumn[] getColumnsHeader();

        public abstract DataSetColumn[] getColumnsDetails();

        /// <summary>
        /// Reads the header of every stored measurement into the header table.
        /// </summary>
        public abstract void LoadHeaders(float MaxRatioDev);

        /// <summary>
        /// Reads the results of one measurement (index of its header row) into the result table.
        /// </summary>
        public abstract void LoadDetail(int MeasurementId);

        /// <summary>
        /// Computes the derived result columns of one measurement from its header values.
        /// </summary>
        public abstract void ReCalcDetails(int MeasurementId);

        /// <summary>
        /// Runs the device function with the given menu name on one measurement.
        /// </summary>
        public abstract void PerformDeviceMethod(string MethodName, int MeasurementId);

        /// <summary>
        /// Reads the results of every measurement in the header table.
        /// </summary>
        public void LoadDetails()
        {
            for (int i = 0; i < dsReport.Tables[0].Rows.Count; i++)
            {
                LoadDetail(i);
            }
        }

        /// <summary>
        /// Binds the table to the grid and shows the columns marked for the overview.
        /// </summary>
        public void FillGridView(DataGridView lvw, DataSetColumn[] cols, DataTable rows)
        {
            lvw.AllowUserToOrderColumns = false;
            lvw.AutoGenerateColumns = false;
            lvw.DataSource = rows;
            foreach (DataSetColumn column in cols)
            {
                if (!column.ShowOverview1)
                {
                    continue;
                }
                DataGridViewTextBoxColumn gridColumn = new DataGridViewTextBoxColumn();
                gridColumn.Name = column.ColumnName;
                gridColumn.HeaderText = column.DisplayName;
                gridColumn.DataPropertyName = column.ColumnName;
                gridColumn.Width = column.Width;
                gridColumn.DefaultCellStyle.Alignment = column.Alignment;
                gridColumn.ReadOnly = !column.EnableEdit;
                gridColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
                lvw.Columns.Add(gridColumn);
            }
        }

        /// <summary>
        /// True starts, false ends a device read: sets _Busy and raises LoadingStarted or LoadingEnded.
        /// </summary>
        protected void Event_Loading(bool loading)
        {
            _Busy = loading;
            ChangedEventHandler handler = loading ? LoadingStarted : LoadingEnded;
            if (handler != null)
            {
                handler(this);
            }
        }

        protected void Event_Error()
        {
            if (Error != null)
            {
                Error(this);
            }
        }

        /// <summary>
        /// One column of the report tables: data column name, shown name, type, grid width and
        /// alignment, format, whether it may be edited and in which overviews it is shown.
        /// </summary>
        public struct DataSetColumn
        {
            public string ColumnName;
            public string DisplayName;
            public Type Type;
            public int Width;
            public DataGridViewContentAlignment Alignment;
            public string Format;
            public bool EnableEdit;
            public bool ShowOverview1;
            public bool ShowOverview2;
            public string Description;

            public DataSetColumn(string ColumnName, string DisplayName, Type Type, int Width, DataGridViewContentAlignment Alignment, string Format, bool EnableEdit, bool ShowOverview1, bool ShowOverview2, string Description)
            {
                this.ColumnName = ColumnName;
                this.DisplayName = DisplayName;
                this.Type = Type;
                this.Width = Width;
                this.Alignment = Alignment;
                this.Format = Format;
                this.EnableEdit = EnableEdit;
                this.ShowOverview1 = ShowOverview1;
                this.ShowOverview2 = ShowOverview2;
                this.Description = Description;
            }
        }

        /// <summary>
        /// A device function: menu item name (passed to PerformDeviceMethod), menu text and
        /// description.
        /// </summary>
        public struct FunctionDefinition
        {
            public string MenuName;
            public string MenuDescription;
            public string Description;

            public FunctionDefinition(string MenuName, string MenuDescription, string Description)
            {
                this.MenuName = MenuName;
                this.MenuDescription = MenuDescription;
                this.Description = Description;
            }
        }
    }
}
