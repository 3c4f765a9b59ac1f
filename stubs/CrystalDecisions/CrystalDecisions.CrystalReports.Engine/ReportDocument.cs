// Stand-in for CrystalDecisions.CrystalReports.Engine.ReportDocument (SAP Crystal Reports for
// .NET). No report layout engine: Load remembers the template file, SetDataSource keeps the data,
// ExportToDisk writes the data source (XML, or rows for the text formats; every layout format gets
// the XML of the data), PrintToPrinter prints nothing, Close and Dispose unload the report.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using CrystalDecisions.Shared;

namespace CrystalDecisions.CrystalReports.Engine
{
    public class ReportDocument : IDisposable
    {
        private DataSet dataSource;

        public ReportDocument()
        {
            DataDefinition = new DataDefinition();
        }

        public string FileName { get; private set; }

        public bool IsLoaded { get; private set; }

        public DataDefinition DataDefinition { get; }

        public void Load(string filename)
        {
            if (!File.Exists(filename))
            {
                throw new LoadSaveReportException("Load report failed: " + filename);
            }

            FileName = filename;
            IsLoaded = true;
        }

        public void SetDataSource(DataSet dataSet)
        {
            dataSource = dataSet;
        }

        public void Refresh()
        {
        }

        /// <summary>
        /// This stub sends nothing to any printer and ignores every argument, unlike Crystal
        /// Reports, which prints the given number of copies and page range of the laid-out report.
        /// </summary>
        public void PrintToPrinter(int nCopies, bool collated, int startPageN, int endPageN)
        {
        }

        /// <summary>
        /// No report layout is rendered here: the CSV and text formats get one line per data row,
        /// with byte-array columns left out, and every other format gets the data set's XML with
        /// its schema, where Crystal Reports writes the formatted report, for example a PDF for
        /// PortableDocFormat.
        /// </summary>
        public void ExportToDisk(ExportFormatType formatType, string fileName)
        {
            if (!IsLoaded)
            {
                throw new LoadSaveReportException("Report not loaded.");
            }

            var data = dataSource ?? new DataSet();
            switch (formatType)
            {
                case ExportFormatType.CharacterSeparatedValues:
                    File.WriteAllText(fileName, Rows(data, ","), Encoding.UTF8);
                    break;
                case ExportFormatType.Text:
                    File.WriteAllText(fileName, Rows(data, "\t"), Encoding.UTF8);
                    break;
                default:
                    data.WriteXml(fileName, XmlWriteMode.WriteSchema);
                    break;
            }
        }

        public void Close()
        {
            IsLoaded = false;
        }

        public void Dispose()
        {
            IsLoaded = false;
        }

        private static string Rows(DataSet data, string separator)
        {
            var text = new StringBuilder();
            foreach (DataTable table in data.Tables)
            {
                foreach (DataRow row in table.Rows)
                {
                    text.AppendLine(string.Join(separator, table.Columns.Cast<DataColumn>()
                        .Where(c => c.DataType != typeof(byte[]))
                        .Select(c => Convert.ToString(row[c], CultureInfo.InvariantCulture))));
                }
            }

            return text.ToString();
        }
    }

    public class DataDefinition
    {
        public ParameterFieldDefinitions ParameterFields { get; } = new ParameterFieldDefinitions();
    }

    /// <summary>The report's parameter fields by name; a name asked for is added on first use.</summary>
    public class ParameterFieldDefinitions
    {
        private readonly Dictionary<string, ParameterFieldDefinition> fields = new Dictionary<string, ParameterFieldDefinition>(StringComparer.OrdinalIgnoreCase);

        public ParameterFieldDefinition this[string fieldName]
        {
            get
            {
                ParameterFieldDefinition field;
                if (!fields.TryGetValue(fieldName, out field))
                {
                    field = new ParameterFieldDefinition(fieldName);
                    fields.Add(fieldName, field);
                }

                return field;
            }
        }
    }

    public class ParameterFieldDefinition
    {
        internal ParameterFieldDefinition(string name)
        {
            Name = name;
            CurrentValues = new ParameterValues();
        }

        public string Name { get; }

        public ParameterValues CurrentValues { get; private set; }

        public void ApplyCurrentValues(ParameterValues currentValues)
        {
            CurrentValues = currentValues;
        }
    }

    public class LoadSaveReportException : Exception
    {
        public LoadSaveReportException(string message) : base(message)
        {
        }
    }
}
