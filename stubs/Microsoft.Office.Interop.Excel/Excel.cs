// Stand-in for Microsoft.Office.Interop.Excel (Excel automation through COM), written from the calls
// of the RemoteApp (044). Excel itself is not started: the application holds workbooks of named
// worksheets whose cells keep their values, and SaveAs writes the workbook as an Excel 2003 XML
// spreadsheet (SpreadsheetML), which Excel opens. Deleting the last sheet of a workbook fails, as in
// Excel.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlFileFormat
    {
        xlWorkbookNormal = -4143,
        xlXMLSpreadsheet = 46,
        xlOpenXMLWorkbook = 51
    }

    public enum XlSaveAsAccessMode
    {
        xlNoChange = 1,
        xlShared = 2,
        xlExclusive = 3
    }

    public class Application
    {
        public Application()
        {
            Workbooks = new Workbooks(this);
        }

        public Workbooks Workbooks { get; }

        public Workbook ActiveWorkbook { get; internal set; }

        public void Quit()
        {
        }
    }

    public class Workbooks : IEnumerable
    {
        private readonly Application _app;
        private readonly List<Workbook> _books = new List<Workbook>();

        internal Workbooks(Application app)
        {
            _app = app;
        }

        /// <summary>
        /// A new workbook with one empty sheet, which becomes the active workbook.
        /// </summary>
        public Workbook Add(object template)
        {
            Workbook book = new Workbook();
            _books.Add(book);
            _app.ActiveWorkbook = book;
            return book;
        }

        public IEnumerator GetEnumerator()
        {
            return _books.GetEnumerator();
        }
    }

    public class Workbook
    {
        internal Workbook()
        {
            Worksheets = new Sheets(this);
            Worksheets.Add(Type.Missing, Type.Missing, Type.Missing, Type.Missing);
        }

        public Sheets Worksheets { get; }

        public Sheets Sheets
        {
            get { return Worksheets; }
        }

        /// <summary>
        /// Writes the workbook to the file as an XML spreadsheet; the arguments after the name are
        /// accepted and not used.
        /// </summary>
        public void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword, object ReadOnlyRecommended, object CreateBackup,
            XlSaveAsAccessMode AccessMode, object ConflictResolution, object AddToMru, object TextCodepage, object TextVisualLayout, object Local)
        {
            XNamespace ss = "urn:schemas-microsoft-com:office:spreadsheet";
            XElement workbook = new XElement(ss + "Workbook", new XAttribute(XNamespace.Xmlns + "ss", ss.NamespaceName));
            foreach (Worksheet sheet in Worksheets.List)
            {
                XElement table = new XElement(ss + "Table");
                foreach (var row in sheet.CellValues.GroupBy(c => c.Key.Item1).OrderBy(g => g.Key))
                {
                    XElement r = new XElement(ss + "Row", new XAttribute(ss + "Index", row.Key));
                    foreach (var cell in row.OrderBy(c => c.Key.Item2))
                    {
                        bool number = cell.Value is double || cell.Value is float || cell.Value is int || cell.Value is decimal;
                        r.Add(new XElement(ss + "Cell", new XAttribute(ss + "Index", cell.Key.Item2),
                            new XElement(ss + "Data", new XAttribute(ss + "Type", number ? "Number" : "String"),
                                Convert.ToString(cell.Value, CultureInfo.InvariantCulture))));
                    }
                    table.Add(r);
                }
                workbook.Add(new XElement(ss + "Worksheet", new XAttribute(ss + "Name", sheet.Name), table));
            }
            new XDocument(new XDeclaration("1.0", "utf-8", null), new XProcessingInstruction("mso-application", "progid=\"Excel.Sheet\""), workbook)
                .Save(Convert.ToString(Filename));
        }

        public void Close(object SaveChanges, object Filename, object RouteWorkbook)
        {
        }
    }

    public class Sheets : IEnumerable
    {
        private readonly Workbook _book;

        internal Sheets(Workbook book)
        {
            _book = book;
        }

        internal List<Worksheet> List { get; } = new List<Worksheet>();

        public int Count
        {
            get { return List.Count; }
        }

        /// <summary>
        /// The sheet at the 1-based index.
        /// </summary>
        public object get_Item(object Index)
        {
            return List[Convert.ToInt32(Index) - 1];
        }

        /// <summary>
        /// A new sheet before the sheet Before, after the sheet After, else first.
        /// </summary>
        public object Add(object Before, object After, object Count, object Type)
        {
            Worksheet sheet = new Worksheet(this) { Name = "Sheet" + (List.Count + 1) };
            Worksheet after = After as Worksheet;
            Worksheet before = Before as Worksheet;
            int index = after != null ? List.IndexOf(after) + 1 : before != null ? List.IndexOf(before) : 0;
            List.Insert(index, sheet);
            return sheet;
        }

        internal void Remove(Worksheet sheet)
        {
            if (List.Count <= 1)
                throw new InvalidOperationException("A workbook must contain at least one visible worksheet.");
            List.Remove(sheet);
        }

        public IEnumerator GetEnumerator()
        {
            return List.ToList().GetEnumerator();
        }
    }

    public class Worksheet
    {
        private readonly Sheets _sheets;

        internal Worksheet(Sheets sheets)
        {
            _sheets = sheets;
            Cells = new Range(this);
        }

        public string Name { get; set; }

        public Range Cells { get; }

        internal Dictionary<Tuple<int, int>, object> CellValues { get; } = new Dictionary<Tuple<int, int>, object>();

        public void Delete()
        {
            _sheets.Remove(this);
        }
    }

    /// <summary>
    /// The cells of a sheet, addressed by 1-based row and column.
    /// </summary>
    public class Range
    {
        private readonly Worksheet _sheet;

        internal Range(Worksheet sheet)
        {
            _sheet = sheet;
        }

        public object this[object RowIndex, object ColumnIndex]
        {
            get
            {
                object value;
                return _sheet.CellValues.TryGetValue(Key(RowIndex, ColumnIndex), out value) ? value : null;
            }
            set { _sheet.CellValues[Key(RowIndex, ColumnIndex)] = value; }
        }

        private static Tuple<int, int> Key(object row, object column)
        {
            return Tuple.Create(Convert.ToInt32(row), Convert.ToInt32(column));
        }
    }
}
