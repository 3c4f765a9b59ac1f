/*
 * Manages temperature correction tables read from *.oct files. ScanFiles registers one table per
 * file and reads only its first line; a table's rows load when it is first selected or queried.
 * The selected table returns a correction factor by linear interpolation between the two rows
 * around a temperature. With no table selected, ActualTable yields a shared null table whose
 * factor is always 1, so callers never see null. Changing the selection raises OnTableChange.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Peldetix.Library.CE.Helper;
using Peldetix.Library.CE.Helper.Int32;
using Peldetix.Library.CE;

namespace Peldetix.Library.CTD {
    public class OilCorrection {
        
        /// <summary>
        /// Rows are kept sorted by temperature after loading, and interpolation needs at least two
        /// rows.
        /// </summary>
        public class OilCorrectionTable : IOilCorrectionTable {
            public List<ValuePair> CorrTable;

            public OilCorrectionTable(string Filename, string Caption) {
                this.Filename = Filename;
                this.Caption = Caption;
                CorrTable = new List<ValuePair>();
            }


            public string Filename { get; set; }
            public string Caption { get; set; }
            public string Remarks { get; set; }

            public bool isLoaded {
                get {
                    return (CorrTable != null) && (CorrTable.Count > 0);
                }
            }

            public override string ToString() {
                return Caption;
            }

            #region Table access

            /// <summary>
            /// Loads the rows on first use, then counts rows with a temperature at or below temp.
            /// On the sorted table this is the index of the first row above temp: 0 below the first
            /// row and Count at or above the last. Rows at 20, 40 and 60 with temp 45 give 2.
            /// </summary>
            private int GetIndex(float temp) {
                if (!isLoaded) {
                    LoadTable();
                }
                int idx = 0;
                for (int runner = 0; runner < CorrTable.Count; runner++) {
                    if (CorrTable[runner].x > temp) {
                        break;
                    } else {
                        idx++;
                    }
                }
                return idx;
            }

            public bool isInRange(float temp) {
                return Peldetix.Library.CE.Helper.Int32.Helper.IsInLimit(GetIndex(temp), 1, CorrTable.Count);
            }

            private ValuePair2<ValuePair, ValuePair> GetPair(float temp) {
                // Rows idx-1 and idx form the pair around temp, so temp 45 with rows 20, 40 and 60
                // uses the rows at 40 and 60.
                int idx = Peldetix.Library.CE.Helper.Int32.Helper.Limit( (GetIndex(temp)),1,CorrTable.Count-1); // < Count-1 because idx and idx-1 is used
                return new ValuePair2<ValuePair, ValuePair>(CorrTable[idx - 1], CorrTable[idx]);
            }

            public float GetFactor(float x) {
                // A NaN temperature means no correction.
                if (float.IsNaN(x)) {
                    return 1f;
                }

                return CalcFactor(x, GetPair(x));
            }

            /// <summary>
            /// loads the correction table from the file
            /// </summary>
            public void LoadTable() {
                // Lines up to and including the first one starting with "temp", in any case, are
                // skipped as the header; without such a line the table stays empty.
                try {
                    CorrTable.Clear();
                    string tmp;
                    using (StreamReader reader = new StreamReader(Filename)) {
                        while (!reader.EndOfStream) {
                            tmp = reader.ReadLine();
                            if (tmp.ToLower().StartsWith("temp")) {
                                break;
                            }
                        }

                        while (!reader.EndOfStream) {
                            tmp = reader.ReadLine();
                            // Fields are split on semicolons or tabs. The first two are read as
                            // temperature and factor with float.Parse, which follows the current
                            // culture, and lines with fewer fields are skipped.
                            string[] s = tmp.Split(new char[] { ';', '\t' });
                            if (s.Length > 1) {
                                float temp = float.Parse(s[0]);
                                float fac = float.Parse(s[1]);
                                CorrTable.Add(new ValuePair(temp, fac));
                            }
                        }
                    }
                    // OrderBy sorts by temperature and keeps file order among equal temperatures.
                    CorrTable = CorrTable.ToArray().OrderBy(vp => vp.x).ToList();
                } catch {
                    throw new Exception("Could not read file");
                }
            }

            #endregion
        }

        /// <summary>
        /// Stands for no correction: the factor is 1 and the table is always loaded and in range,
        /// so it can replace a real table anywhere.
        /// </summary>
        public class OilCorrectionNullTable : IOilCorrectionTable {

            public string Filename {
                get {
                    return "";
                }
            }

            public string Caption {
                get {
                    return "";
                }
            }

            public float GetFactor(float x) {
                return 1;
            }

            public bool isInRange(float temp) {
                return true;
            }

            public bool isLoaded {
                get {
                    return true;
                }
            }

            public void LoadTable() {
                
            }

            public override string ToString() {
                return "No Correction";
            }
        }

        /// <summary>
        /// Shared instance; isNullTable compares against it by reference.
        /// </summary>
        public static IOilCorrectionTable OilCorrNull = new OilCorrectionNullTable();
               
        /// <summary>
        /// contains correction factor for selected temperature
        /// </summary>
        public class ValuePair : ValuePair2<float, float> {
            public ValuePair(float temp, float factor)
                : base(temp, factor) {
            }
            public override string ToString() {
                return string.Format("{0:F1}° / {1:F4}", x, y);
            }
        }
        public class ValuePair2<T1,T2> {
            public T1 x;
            public T2 y;

            public ValuePair2(T1 x,T2 y) {
                this.x = x;
                this.y = y;
            }

            public override string ToString() {
                return string.Format("{0}° / {1}", x, y);
            }
        }

        #region events
        public event EventHandler<OilTableChangeEventArgs> OnTableChange;

        #endregion

        /// <summary>
        /// Holds the actual selected Oil Temperature Correction Table
        /// </summary>
        IOilCorrectionTable _ActualTable;
        /// <summary>
        /// Never returns null; with nothing selected, the shared null table comes back.
        /// </summary>
        public IOilCorrectionTable ActualTable {
            get {
                if (_ActualTable == null) {
                    return OilCorrNull;
                }
                return _ActualTable;
            }
            set {
                // Compares references against the stored field before it is overwritten.
                bool isChange = (value != _ActualTable);
                _ActualTable = value;
                // Rows load on selection. If loading throws, the nested assignment of null clears
                // the selection and raises OnTableChange itself, and this call raises it once more
                // if the selection had changed.
                if (!ActualTable.isLoaded) {
                    try {
                        ActualTable.LoadTable();
                    } catch {
                        ActualTable = null;
                    }
                }
                if (isChange) {
                    FireOnTableChange();
                }
            }
        }

        /// <summary>
        /// Active is true only while a table object is stored; Table is then that table, otherwise
        /// the null table.
        /// </summary>
        public void FireOnTableChange() {
            if (OnTableChange != null) {
                OnTableChange(this, new OilTableChangeEventArgs(_ActualTable != null, ActualTable));
            }
        }

        /// <summary>
        /// List of correction tables
        /// </summary>
        public List<IOilCorrectionTable> Tables = new List<IOilCorrectionTable>();

        /// <summary>
        /// Search path for oil temperature correction files
        /// </summary>
        public readonly string OilTablePath = Peldetix.Library.CE.BaseBoards.ActualBaseBoard.ActBaseBoard.PathConfig;

        /// <summary>
        /// Creates a new Temperature Correction System
        /// </summary>
        public OilCorrection() {
            // Tables are scanned from the configuration path, and the final assignment leaves no
            // table selected.
            DeleteTables();
            FileSystem.CheckAndCreateTransformerFolder(OilTablePath);
            ScanFiles(OilTablePath);
            ActualTable = null;
        }

        /// <summary>
        /// Creates a new Temperature Correction System
        /// </summary>
        /// <param name="Path">Path to OilCorr files (*.oct)</param>
        public OilCorrection(string Path) {
            DeleteTables();
            ScanFiles(Path);
            ActualTable = null;
        }

        /// <summary>
        /// returns the correct OilCorrTable
        /// </summary>
        /// <param name="SearchCaption">Caption for Oil Correction Table</param>
        /// <returns></returns>
        public IOilCorrectionTable FindTable(string SearchCaption) {
            // A null or empty caption clears the selection. Otherwise the first table with exactly
            // this caption is selected, or none if nothing matches, in which case the null table
            // is returned rather than null.
            if (string.IsNullOrEmpty(SearchCaption)) {
                ActualTable = null;
            } else {
                ActualTable = Tables.Find(o => o.Caption == SearchCaption);
            }
            return ActualTable;
        }

        /// <summary>
        /// Deletes the loaded temperature correction tables
        /// </summary>
        public void DeleteTables() {
            // Clearing the selection may raise OnTableChange before the list is emptied.
            this.ActualTable = null;
            Tables.Clear();
            ActualTable = null;
        }

        /// <summary>
        /// scans files for OilTableCorr
        /// </summary>
        /// <param name="Dir">Path to Oil Table corr</param>
        public void ScanFiles(string Dir) {
            // A missing directory leaves the list unchanged. Existing entries are kept, so
            // scanning the same folder twice lists each file twice, and FindTable then picks the
            // first.
            if (!Directory.Exists(Dir)) {
                return;
            }

            try {
                foreach (var item in Directory.GetFiles(Dir, "*.oct")) {
                    try {
                    using (TextReader reader = new StreamReader(item)) {
                        // The first line of each file is taken as remarks with the label markers
                        // removed; an empty file makes rem null and that file alone is skipped
                        // silently.
                        string rem = reader.ReadLine();
                        rem = rem.Replace("Name:", "").Replace("NAME:", "").Replace("Rem:", "").Replace("REM:", "").Replace("//", "");
                        // The caption is the file name without extension; the rows are not read
                        // until the table is used.
                        this.Tables.Add(new OilCorrectionTable(item, Path.GetFileNameWithoutExtension(item)) { Remarks = rem });
                    }
                    } catch {
                    }
                }
            } catch {
            }
        }

        #region Calc Corr Factor

        public bool isNullTable {
            get {
                // Also true when the null table was assigned explicitly.
                return this.ActualTable == OilCorrNull;
            }
        }
        
        /// <summary>
        /// Calculates the correct correction temerature factor for x inbetween two points
        /// uses linear interpolation
        /// </summary>
        /// <param name="x"></param>
        /// <param name="pair"></param>
        /// <returns></returns>
        public static float CalcFactor(float x, ValuePair2<ValuePair, ValuePair> pair) {
            // Draws a straight line through the two rows: (20°, 1.0) and (40°, 0.9) give m =
            // -0.005, so x = 30 yields 0.95. An x outside the pair is extrapolated along the same
            // line, and two rows with equal temperature make m infinite or NaN.
            float x1 = pair.x.x;
            float x2 = pair.y.x;
            float y1 = pair.x.y;
            float y2 = pair.y.y;
            float m = (y2 - y1) / (x2 - x1);
            return y1 + m * (x - x1);
        }
        #endregion
    }

    public class OilTableChangeEventArgs : EventArgs {

        public IOilCorrectionTable Table;
        public bool Active;
        public OilTableChangeEventArgs(bool Active, IOilCorrectionTable Table) {
            this.Active = Active;
            this.Table = Table;
        }
    }
}
