/*
 * Excel keeps an ordered list of Sheet objects, and each Sheet maps row index to column index to
 * Cell. Cells hold only text and a frame flag, and nothing becomes XML until Save. Save first adds
 * a default sheet if none exists. It then writes the package parts: content types, package
 * relationships, workbook, workbook relationships, styles, and one worksheet part per sheet. Each
 * sheet's list position i becomes part number i + 1, sheetId i + 1 and relationship id rId(i + 1),
 * so those three numbers stay aligned. Framed cells refer to style index 1 in the fixed
 * stylesheet.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace Peldetix.Toolbox.Library.Excel
{
    /// <summary>
    /// Builds a workbook in memory and saves it as an Office Open XML spreadsheet (.xlsx), written
    /// with the framework's zip classes; no Office installation is needed. Cells are addressed by
    /// zero-based row and column; WriteCell without a sheet index writes to the sheet created last.
    /// </summary>
    public class Excel
    {
        /// <summary>
        /// SpreadsheetML namespace for workbook, styles and worksheet elements; rel is used for the
        /// r:id attribute that links a workbook sheet entry to its relationship.
        /// </summary>
        private static readonly XNamespace ns = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
        private static readonly XNamespace rel = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";

        /// <summary>
        /// List order decides sheet order, part numbers and relationship ids; the last entry is the
        /// current sheet.
        /// </summary>
        private readonly List<Sheet> sheets = new List<Sheet>();

        /// <summary>
        /// Adds a sheet at the end of the workbook; later WriteCell calls without a sheet index go to
        /// this sheet.
        /// </summary>
        public void CreateSheet(string name)
        {
            sheets.Add(new Sheet(name));
        }

        public void WriteCell(int row, int column, string value)
        {
            // Throws InvalidOperationException through CurrentSheet when no sheet has been created
            // yet.
            CurrentSheet.Write(row, column, value, false);
        }

        /// <summary>
        /// Writes a table cell; with framed true the cell gets a thin border.
        /// </summary>
        public void WriteCell(int row, int column, object value, bool framed)
        {
            // Converting with the current culture gives local number formatting, and every value
            // ends up stored as text; a null value becomes an empty string.
            CurrentSheet.Write(row, column, Convert.ToString(value, CultureInfo.CurrentCulture), framed);
        }

        /// <summary>
        /// Writes into the sheet with the given zero-based index.
        /// </summary>
        public void WriteCell(int sheet, int row, int column, string value)
        {
            // An index outside the list throws ArgumentOutOfRangeException from the list indexer.
            sheets[sheet].Write(row, column, value, false);
        }

        /// <summary>
        /// Sets each column of each sheet as wide as its longest text.
        /// </summary>
        public void AutofitColumnes()
        {
            foreach (var sheet in sheets)
            {
                // This only sets a flag, and widths are measured in ToXml during Save, so cells
                // written later are still measured. Sheets created after this call are not
                // autofitted.
                sheet.Autofit = true;
            }
        }

        public void Save(string fileName)
        {
            // Gives the workbook at least one sheet, so saving an empty Excel still yields a sheet
            // named "Sheet1".
            if (sheets.Count == 0)
            {
                CreateSheet("Sheet1");
            }

            // The existing file is removed first because ZipArchiveMode.Create opens the file for
            // creation only.
            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }

            using (var archive = ZipFile.Open(fileName, ZipArchiveMode.Create))
            {
                Write(archive, "[Content_Types].xml", ContentTypes());
                Write(archive, "_rels/.rels", new XDocument(new XElement(XName.Get("Relationships", "http://schemas.openxmlformats.org/package/2006/relationships"),
                    Relationship("rId1", "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument", "xl/workbook.xml"))));
                Write(archive, "xl/workbook.xml", Workbook());
                Write(archive, "xl/_rels/workbook.xml.rels", WorkbookRelationships());
                Write(archive, "xl/styles.xml", Styles());
                // Part names use i + 1, matching the names listed by ContentTypes and the targets
                // in WorkbookRelationships.
                for (var i = 0; i < sheets.Count; i++)
                {
                    Write(archive, string.Format(CultureInfo.InvariantCulture, "xl/worksheets/sheet{0}.xml", i + 1), sheets[i].ToXml());
                }
            }
        }

        private Sheet CurrentSheet
        {
            get
            {
                if (sheets.Count == 0)
                {
                    throw new InvalidOperationException("No sheet has been created.");
                }

                // The sheet created last receives WriteCell calls that have no sheet index.
                return sheets[sheets.Count - 1];
            }
        }

        private XDocument ContentTypes()
        {
            XNamespace ct = "http://schemas.openxmlformats.org/package/2006/content-types";
            var types = new XElement(ct + "Types",
                new XElement(ct + "Default", new XAttribute("Extension", "rels"), new XAttribute("ContentType", "application/vnd.openxmlformats-package.relationships+xml")),
                new XElement(ct + "Default", new XAttribute("Extension", "xml"), new XAttribute("ContentType", "application/xml")),
                new XElement(ct + "Override", new XAttribute("PartName", "/xl/workbook.xml"), new XAttribute("ContentType", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml")),
                new XElement(ct + "Override", new XAttribute("PartName", "/xl/styles.xml"), new XAttribute("ContentType", "application/vnd.openxmlformats-officedocument.spreadsheetml.styles+xml")));
            // Each worksheet part needs its own content-type override; the default entry covers
            // only the generic xml type.
            for (var i = 0; i < sheets.Count; i++)
            {
                types.Add(new XElement(ct + "Override", new XAttribute("PartName", string.Format(CultureInfo.InvariantCulture, "/xl/worksheets/sheet{0}.xml", i + 1)),
                    new XAttribute("ContentType", "application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml")));
            }

            return new XDocument(types);
        }

        private XDocument Workbook()
        {
            // The set compares names ignoring case, so "Data" and "data" count as duplicates and
            // the second one is renamed.
            var names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            var sheetElements = new XElement(ns + "sheets");
            for (var i = 0; i < sheets.Count; i++)
            {
                // The r:id value must equal the Id that WorkbookRelationships gives the same
                // sheet's part.
                sheetElements.Add(new XElement(ns + "sheet",
                    new XAttribute("name", UniqueSheetName(sheets[i].Name, i, names)),
                    new XAttribute("sheetId", i + 1),
                    new XAttribute(rel + "id", "rId" + (i + 1))));
            }

            return new XDocument(new XElement(ns + "workbook", new XAttribute(XNamespace.Xmlns + "r", rel), sheetElements));
        }

        private XDocument WorkbookRelationships()
        {
            var root = new XElement(XName.Get("Relationships", "http://schemas.openxmlformats.org/package/2006/relationships"));
            for (var i = 0; i < sheets.Count; i++)
            {
                root.Add(Relationship("rId" + (i + 1), "http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet",
                    string.Format(CultureInfo.InvariantCulture, "worksheets/sheet{0}.xml", i + 1)));
            }

            // Styles takes the first id after the sheets; for example, with three sheets it
            // becomes rId4.
            root.Add(Relationship("rId" + (sheets.Count + 1), "http://schemas.openxmlformats.org/officeDocument/2006/relationships/styles", "styles.xml"));
            return new XDocument(root);
        }

        private static XDocument Styles()
        {
            // cellXfs index 0 is the plain default, and index 1 uses border 1, which has thin
            // left, right, top and bottom lines; CellElement refers to index 1 for framed cells.
            return new XDocument(new XElement(ns + "styleSheet",
                new XElement(ns + "fonts", new XAttribute("count", 1), new XElement(ns + "font", new XElement(ns + "sz", new XAttribute("val", 11)), new XElement(ns + "name", new XAttribute("val", "Calibri")))),
                new XElement(ns + "fills", new XAttribute("count", 2),
                    new XElement(ns + "fill", new XElement(ns + "patternFill", new XAttribute("patternType", "none"))),
                    new XElement(ns + "fill", new XElement(ns + "patternFill", new XAttribute("patternType", "gray125")))),
                new XElement(ns + "borders", new XAttribute("count", 2),
                    new XElement(ns + "border", new XElement(ns + "left"), new XElement(ns + "right"), new XElement(ns + "top"), new XElement(ns + "bottom"), new XElement(ns + "diagonal")),
                    new XElement(ns + "border",
                        new XElement(ns + "left", new XAttribute("style", "thin")), new XElement(ns + "right", new XAttribute("style", "thin")),
                        new XElement(ns + "top", new XAttribute("style", "thin")), new XElement(ns + "bottom", new XAttribute("style", "thin")), new XElement(ns + "diagonal"))),
                new XElement(ns + "cellStyleXfs", new XAttribute("count", 1), new XElement(ns + "xf", new XAttribute("numFmtId", 0), new XAttribute("fontId", 0), new XAttribute("fillId", 0), new XAttribute("borderId", 0))),
                new XElement(ns + "cellXfs", new XAttribute("count", 2),
                    new XElement(ns + "xf", new XAttribute("numFmtId", 0), new XAttribute("fontId", 0), new XAttribute("fillId", 0), new XAttribute("borderId", 0), new XAttribute("xfId", 0)),
                    new XElement(ns + "xf", new XAttribute("numFmtId", 0), new XAttribute("fontId", 0), new XAttribute("fillId", 0), new XAttribute("borderId", 1), new XAttribute("xfId", 0), new XAttribute("applyBorder", 1)))));
        }

        private static XElement Relationship(string id, string type, string target)
        {
            return new XElement(XName.Get("Relationship", "http://schemas.openxmlformats.org/package/2006/relationships"),
                new XAttribute("Id", id), new XAttribute("Type", type), new XAttribute("Target", target));
        }

        /// <summary>
        /// Sheet names are at most 31 characters, without []:*?/\ and unique in the workbook.
        /// </summary>
        private static string UniqueSheetName(string name, int index, HashSet<string> names)
        {
            // Forbidden characters are dropped and surrounding spaces trimmed; for example, "
            // Data: 2/3 " becomes "Data 23".
            var clean = new string((name ?? string.Empty).Where(c => "[]:*?/\\".IndexOf(c) < 0).ToArray()).Trim();
            if (clean.Length == 0)
            {
                // A name left empty falls back to its position; for example, index 0 gives
                // "Sheet1".
                clean = "Sheet" + (index + 1);
            }

            if (clean.Length > 31)
            {
                clean = clean.Substring(0, 31);
            }

            var candidate = clean;
            // HashSet.Add returns false for a name already taken, so the loop tries " (2)", " (3)"
            // and so on. The base is shortened so the result stays at 31 characters: a
            // 31-character name becomes its first 27 characters plus " (2)".
            for (var n = 2; !names.Add(candidate); n++)
            {
                var suffix = " (" + n + ")";
                candidate = (clean.Length + suffix.Length > 31 ? clean.Substring(0, 31 - suffix.Length) : clean) + suffix;
            }

            return candidate;
        }

        private static void Write(ZipArchive archive, string path, XDocument document)
        {
            var entry = archive.CreateEntry(path);
            // UTF8Encoding(false) writes the parts without a byte order mark.
            using (var stream = entry.Open())
            using (var writer = new StreamWriter(stream, new UTF8Encoding(false)))
            {
                document.Save(writer);
            }
        }

        private sealed class Sheet
        {
            /// <summary>
            /// Sorted maps make sheetData list rows and cells in ascending order, whatever order
            /// they were written in.
            /// </summary>
            private readonly SortedDictionary<int, SortedDictionary<int, Cell>> rows = new SortedDictionary<int, SortedDictionary<int, Cell>>();

            public Sheet(string name)
            {
                Name = name;
            }

            public string Name { get; }

            public bool Autofit { get; set; }

            public void Write(int row, int column, string value, bool framed)
            {
                if (row < 0 || column < 0)
                {
                    // The exception names whichever argument is negative, checking row first.
                    throw new ArgumentOutOfRangeException(row < 0 ? nameof(row) : nameof(column));
                }

                if (!rows.TryGetValue(row, out var cells))
                {
                    cells = new SortedDictionary<int, Cell>();
                    rows.Add(row, cells);
                }

                // Writing the same cell again replaces both its text and its frame flag.
                cells[column] = new Cell(value ?? string.Empty, framed);
            }

            public XDocument ToXml()
            {
                var worksheet = new XElement(ns + "worksheet");
                // An empty sheet gets no cols element even with Autofit set.
                if (Autofit && rows.Count > 0)
                {
                    var widths = new SortedDictionary<int, int>();
                    foreach (var cell in rows.Values.SelectMany(r => r))
                    {
                        // Multi-line text is measured by its longest line; for example, "ab\ncdef"
                        // counts as 4.
                        var length = cell.Value.Text.Split('\n').Max(l => l.Length);
                        widths[cell.Key] = Math.Max(widths.TryGetValue(cell.Key, out var w) ? w : 0, length);
                    }

                    // Column numbers here are one-based, and the width is the longest length plus
                    // 2, at least 3; for example, 10 characters in column 0 give col min=1 max=1
                    // width=12.
                    worksheet.Add(new XElement(ns + "cols", widths.Select(w => new XElement(ns + "col",
                        new XAttribute("min", w.Key + 1), new XAttribute("max", w.Key + 1),
                        new XAttribute("width", Math.Max(w.Value, 1) + 2), new XAttribute("customWidth", 1)))));
                }

                worksheet.Add(new XElement(ns + "sheetData", rows.Select(r => new XElement(ns + "row",
                    new XAttribute("r", r.Key + 1),
                    r.Value.Select(c => CellElement(r.Key, c.Key, c.Value))))));
                return new XDocument(worksheet);
            }

            private static XElement CellElement(int row, int column, Cell cell)
            {
                // Each cell is an inline string, so numbers written through WriteCell appear as
                // text in the sheet.
                var element = new XElement(ns + "c", new XAttribute("r", ColumnName(column) + (row + 1)), new XAttribute("t", "inlineStr"));
                if (cell.Framed)
                {
                    element.Add(new XAttribute("s", 1));
                }

                // xml:space="preserve" keeps leading and trailing spaces in the cell text.
                element.Add(new XElement(ns + "is", new XElement(ns + "t", new XAttribute(XNamespace.Xml + "space", "preserve"), cell.Text)));
                return element;
            }

            private static string ColumnName(int column)
            {
                var name = string.Empty;
                // Letters are computed from n = column + 1, taking (n - 1) % 26 for each letter
                // from the right. For example, column 25 gives "Z", column 26 gives "AA" (n = 27
                // yields 'A', then n = 1 yields 'A'), and column 701 gives "ZZ".
                for (var n = column + 1; n > 0; n = (n - 1) / 26)
                {
                    name = (char)('A' + ((n - 1) % 26)) + name;
                }

                return name;
            }
        }

        private sealed class Cell
        {
            public Cell(string text, bool framed)
            {
                Text = text;
                Framed = framed;
            }

            public string Text { get; }

            public bool Framed { get; }
        }
    }
}
