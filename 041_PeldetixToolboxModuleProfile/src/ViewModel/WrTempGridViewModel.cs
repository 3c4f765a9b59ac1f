/*
 * Keeps a single-row DataTable of formatted temperature readings for binding, with three columns
 * or six in ATOS mode. FullUpdatePreserveExisting merges incoming readings with the last valid
 * value per channel under a lock, then passes the merged set to Update. Update rebuilds the one
 * row through ExtendedDispatcher.CheckBeginInvokeOnUI, and Reset fills it with placeholders. A NaN
 * reading is shown as "--.-".
 */
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using GalaSoft.MvvmLight;

using Peldetix.Toolbox.Library.MVVM;
using Peldetix.Toolbox.Module.Profile.Common;

namespace Peldetix.Toolbox.Module.Profile.ViewModel
{
    public class WrTempGridViewModel : ViewModelBase
    {
        #region Members

        private const string DATA_SOURCE = "DataSource";

        /// <summary>
        /// Text shown in a cell whose value is NaN.
        /// </summary>
        private const string DEFAULT = "--.-";

        /// <summary>
        /// Static, so one lock is shared by every instance of this view model.
        /// </summary>
        private static readonly object mLock = new object();

        private readonly IMeasurementController controller;

        /// <summary>
        /// Last valid reading per channel; NaN until a channel reports a real value.
        /// </summary>
        private float t1Previous;

        private float t2Previous;

        private float t3Previous;

        private float t4Previous;

        private float t5Previous;

        private float t6Previous;

        #endregion

        #region Constructors

        public WrTempGridViewModel(IMeasurementController controller)
        {
            this.controller = controller;

            DataSource = new DataTable(DATA_SOURCE) { Locale = CultureInfo.InvariantCulture };

            ConfigurationMode mode = controller.Configuration.Mode;

            DataSource.Columns.Add(new DataColumn("T 1", typeof(string)));
            DataSource.Columns.Add(new DataColumn("T 2", typeof(string)));
            DataSource.Columns.Add(new DataColumn("T 3", typeof(string)));

            // The column count set here must match the row length that Update builds for the same
            // mode.
            if (controller.Configuration.Mode is ConfigurationMode.ATOS)
            {
                DataSource.Columns.Add(new DataColumn("T 4", typeof(string)));
                DataSource.Columns.Add(new DataColumn("T 5", typeof(string)));
                DataSource.Columns.Add(new DataColumn("T 6", typeof(string)));
            }

            // Reset does not read the previous-value fields, so calling it before they are set to
            // NaN has no effect on the displayed row.
            Reset();

            t1Previous = float.NaN;
            t2Previous = float.NaN;
            t3Previous = float.NaN;
            t4Previous = float.NaN;
            t5Previous = float.NaN;
            t6Previous = float.NaN;
        }

        #endregion

        #region Getters / Setters

        public DataTable DataSource { get; private set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Needs at least six elements, even outside ATOS mode, because all six are read. A null or
        /// NaN entry keeps the channel's previous value: with t1Previous 20.5 and args[0] null, T 1
        /// still shows "20.5". If the table has no rows, no new value is stored and only the
        /// previous values are shown.
        /// </summary>
        public void FullUpdatePreserveExisting(params float?[] args)
        {
            lock (mLock)
            {
                float p1 = t1Previous;
                float p2 = t2Previous;
                float p3 = t3Previous;
                float p4 = t4Previous;
                float p5 = t5Previous;
                float p6 = t6Previous;

                float? a1 = args[0];
                float? a2 = args[1];
                float? a3 = args[2];
                float? a4 = args[3];
                float? a5 = args[4];
                float? a6 = args[5];

                if (DataSource.Rows.Count > 0)
                {
                    if (a1 != null && !float.IsNaN((float)a1))
                    {
                        p1 = (float)a1;
                        t1Previous = p1;
                    }

                    if (a2 != null && !float.IsNaN((float)a2))
                    {
                        p2 = (float)a2;
                        t2Previous = p2;
                    }

                    if (a3 != null && !float.IsNaN((float)a3))
                    {
                        p3 = (float)a3;
                        t3Previous = p3;
                    }

                    // Channels 4 to 6 are merged only in ATOS mode; otherwise their previous
                    // values pass through and Update ignores them.
                    if (controller.Configuration.Mode is ConfigurationMode.ATOS)
                    {
                        if (a4 != null && !float.IsNaN((float)a4))
                        {
                            p4 = (float)a4;
                            t4Previous = p4;
                        }

                        if (a5 != null && !float.IsNaN((float)a5))
                        {
                            p5 = (float)a5;
                            t5Previous = p5;
                        }

                        if (a6 != null && !float.IsNaN((float)a6))
                        {
                            p6 = (float)a6;
                            t6Previous = p6;
                        }
                    }
                }

                Update(p1, p2, p3, p4, p5, p6);
            }
        }

        /// <summary>
        /// Only three values are passed; in ATOS mode the length checks in Update give columns 4 to
        /// 6 NaN as well.
        /// </summary>
        public void Reset()
        {
            Update(new[] { float.NaN, float.NaN, float.NaN });
        }

        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
        public void Update(params float[] args)
        {
            // Clearing before loading leaves exactly one row after each update. Needs at least
            // three values; missing ATOS values become NaN.
            ExtendedDispatcher.CheckBeginInvokeOnUI(delegate
            {
                DataSource.Rows.Clear();

                if (controller.Configuration.Mode is ConfigurationMode.ATOS)
                {
                    DataSource.LoadDataRow(new object[]
                        {
                            GetFormattedValue(args[0]), GetFormattedValue(args[1]), GetFormattedValue(args[2]),
                            GetFormattedValue(args.Length > 3 ? args[3] : float.NaN),
                            GetFormattedValue(args.Length > 4 ? args[4] : float.NaN),
                            GetFormattedValue(args.Length > 5 ? args[5] : float.NaN)
                        },
                        true);
                }
                else
                {
                    DataSource.LoadDataRow(new object[]
                        { GetFormattedValue(args[0]), GetFormattedValue(args[1]), GetFormattedValue(args[2]) }, true);
                }
            });
        }

        #endregion

        #region Statics

        /// <summary>
        /// Formats with one decimal and invariant group separators, so 1234.56 becomes "1,234.6"
        /// and NaN becomes the default text.
        /// </summary>
        private static string GetFormattedValue(float value)
        {
            string s = DEFAULT;

            if (!float.IsNaN(value))
                s = value.ToString("N1", CultureInfo.InvariantCulture);

            return s;
        }

        #endregion
    }
}
