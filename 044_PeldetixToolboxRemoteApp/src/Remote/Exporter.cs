/*
 * Builds an Excel workbook through Office interop from a Transformer and saves it to a given path.
 * The first sheet, "Profil", lists the transformer profile as name/value pairs. Each trafo check
 * then gets its own sheet with the check's fields, followed by its WR and TR measurement headers
 * and result tables. PrintRow and PrintMeasurement each take a start row and return the next free
 * row, and that return value is what moves the write position down each sheet. The COM objects are
 * released after the file is saved and Excel has quit.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Drawing;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using System.Reflection;
using Excel =  Microsoft.Office.Interop.Excel;
using System.IO;
using Peldetix.DataAdapter;

namespace Peldetix.Toolbox.RemoteApp.Remote
{
    public class Exporter : DevExpress.XtraEditors.XtraForm
    {
        private System.ComponentModel.IContainer components;

        public Exporter()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        public void Export(Transformer Transformer, string FilePath)
        {
            // Missing.Value is passed for every optional COM parameter so that Excel uses its
            // defaults.
            object misValue = System.Reflection.Missing.Value;

            // An existing file is deleted first. If that fails, for example because the file is
            // open elsewhere, the user sees an error and the export stops before Excel is started.
            if (File.Exists(FilePath) == true)
                try
                {
                    File.Delete(FilePath);
                }
                catch
                {
                    XtraMessageBox.Show(MainRes.Export_FileOpened, MainRes.strError, MessageBoxButtons.OK);
                    return;
                }

            Excel.Application app = new Excel.Application();
            Excel.Workbook workbook = app.Workbooks.Add(misValue);
            // Excel will not delete a workbook's last sheet, so that failure is swallowed and one
            // sheet stays, which get_Item(1) below reuses.
            foreach (Excel.Worksheet worksheet in app.ActiveWorkbook.Sheets)
                try
                {
                    worksheet.Delete();				
                }
                catch {}
            
            Excel.Worksheet workSheet = (Excel.Worksheet)workbook.Worksheets.get_Item(1);
            workSheet.Name="Profil";
            workSheet.Cells[1,1] = "Profil";
            
			PrintRow(workSheet, Transformer.Profil, 1, 2);

			List<string> usedNames = new List<string>();
			foreach (TrafoProfilStructure.TrafoCheckRow CheckRow in Transformer.TrafoChecks)
			{
				int row = 0;
				// Each new sheet is added after the previous one, so the sheets follow the order
				// of the checks.
				workSheet = (Excel.Worksheet)workbook.Worksheets.Add(misValue, (Excel.Worksheet)workSheet, misValue, misValue);
				string str = string.Format("Check {0}", CheckRow.Date.ToString("MMddyy"));
				string sheetName = str;
				int n = 2;
				// Sheet names must be unique. If two checks fall on the same day, the second gets
				// " (2)", the third " (3)", and so on.
				while (usedNames.Contains(sheetName))
					sheetName = str + " (" + n++ + ")";
				usedNames.Add(sheetName);
				workSheet.Name=sheetName; 
				workSheet.Cells[1,1] = "Trafo Check";
                row = PrintRow(workSheet, CheckRow, 1, 2);
                // Leaves a gap of blank rows between the check fields and the first measurement
                // block.
                row += 5;

				foreach (TrafoProfilStructure.WRHeaderRow WRHeaderRow in Transformer.GetMeasurementsWR(CheckRow))
				{
                    row = PrintRow(workSheet, WRHeaderRow, 1, row);
                    row = PrintMeasurement(workSheet, Transformer.GetResultsWR(WRHeaderRow), 1, row);
                }
				foreach (TrafoProfilStructure.TRHeaderRow TRHeaderRow in Transformer.GetMeasurementsTR(CheckRow))
				{
                    row = PrintRow(workSheet, TRHeaderRow, 1, row);
                    row = PrintMeasurement(workSheet, Transformer.GetResultsTR(TRHeaderRow), 1, row);
                }
			}


            workbook.SaveAs(FilePath, Excel.XlFileFormat.xlWorkbookNormal, misValue, misValue, misValue, misValue, Excel.XlSaveAsAccessMode.xlExclusive, misValue, misValue, misValue, misValue, misValue);
            // Passing true saves any changes; app.Quit then ends the Excel process started above.
            workbook.Close(true, misValue, misValue);
            app.Quit();

            releaseObject(app);
            releaseObject(workbook);
			releaseObject(workSheet);
		}
		/// <summary>
		/// Writes the column captions of the rows' table on startrow and each data row below it.
		/// For 3 rows starting at row 20, the captions go on row 20, the data on rows 21–23, and
		/// the method returns 34. An empty array throws on Rows[0]; the catch absorbs that, nothing
		/// is written, and startrow+10 is still returned.
		/// </summary>
		private int PrintMeasurement(Excel.Worksheet WS, DataRow[] Rows, int startcolumn, int startrow)
		{
            try
            {
                for (int i = 0; i < Rows[0].Table.Columns.Count; i++)
                {
                    WS.Cells[startrow, i + 1] = Rows[0].Table.Columns[i].Caption;
                }
                startrow++;

                foreach (DataRow Row in Rows)
                {
                    for (int i = 0; i < Row.Table.Columns.Count; i++)
                    {
                        WS.Cells[startrow, i + 1] = Row[i].ToString();
                    }
                    startrow++;
                }
            }
            catch
            { }
            return startrow + 10;
		}

        /// <summary>
        /// Lays one DataRow out vertically, with one sheet row per table column. For 4 columns
        /// starting at row 2, it fills rows 2–5 and returns 6.
        /// </summary>
        private int PrintRow(Excel.Worksheet WS, DataRow Row, int startcolumn, int startrow)
		{
            int i = 0;
            for(i = 0; i < Row.Table.Columns.Count; i++)
			{
                string str1 = Row.Table.Columns[i].ColumnName;
                string str2 = Row[i].ToString();
                SetColumn(WS, str1, str2, startcolumn, startrow + i);
            }
            return startrow + i;
		}

        /// <summary>
        /// Puts the name in the given column and the value in the column to its right.
        /// </summary>
        private void SetColumn(Excel.Worksheet WS, string str1, string str2, int column, int row)
		{
			WS.Cells[row, column] = str1;
			WS.Cells[row, column + 1] = str2;
		}

        /// <summary>
        /// ReleaseComObject drops the runtime's reference to the Excel object, and the forced
        /// GC.Collect then cleans up the remaining wrappers.
        /// </summary>
        private void releaseObject(object obj)
        {
            try
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(obj);
                obj = null;
            }
            catch (Exception ex)
            {
                obj = null;
                XtraMessageBox.Show("Unable to release the Object " + ex.ToString());
            }
            finally
            {
                GC.Collect();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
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
			this.SuspendLayout();
			// 
			// Exporter
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(425, 244);
			this.Name = "Exporter";
			this.Text = "Exporter";
			this.ResumeLayout(false);

		}
        #endregion
    }
}
