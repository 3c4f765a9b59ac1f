// Stand-in for DevExpress.XtraReports (DevExpress report engine), written from the calls of the
// RemoteApp (044). A report engine is not rebuilt: a report holds its bands of labels, its
// parameters and its data source; LoadLayout takes a layout file (it must exist) without reading a
// layout from it; the preview is a window listing the labels, the parameter values and the rows of
// the data source tables.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraReports.Parameters;

namespace DevExpress.XtraReports.Parameters
{
    public class Parameter
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public Type Type { get; set; } = typeof(string);

        public object Value { get; set; }

        public bool Visible { get; set; } = true;
    }

    public class ParameterCollection : Collection<Parameter>
    {
        public void AddRange(Parameter[] parameters)
        {
            foreach (Parameter p in parameters) Add(p);
        }
    }
}

namespace DevExpress.XtraReports.UI
{
    public class XRControl
    {
        public string Name { get; set; }

        public string Text { get; set; } = string.Empty;
    }

    public class XRLabel : XRControl
    {
    }

    public class XRControlCollection : Collection<XRControl>
    {
        public void AddRange(XRControl[] controls)
        {
            foreach (XRControl c in controls) Add(c);
        }
    }

    public class Band
    {
        public string Name { get; set; }

        public XRControlCollection Controls { get; } = new XRControlCollection();
    }

    public class ReportHeaderBand : Band
    {
    }

    public class PageHeaderBand : Band
    {
    }

    public class DetailBand : Band
    {
    }

    public class BandCollection : Collection<Band>
    {
        public void AddRange(Band[] bands)
        {
            foreach (Band b in bands) Add(b);
        }
    }

    public class XtraReport : Component
    {
        public object DataSource { get; set; }

        public string DataMember { get; set; } = string.Empty;

        public BandCollection Bands { get; } = new BandCollection();

        public ParameterCollection Parameters { get; } = new ParameterCollection();

        /// <summary>
        /// The layout file given last.
        /// </summary>
        public string LayoutFile { get; private set; }

        /// <summary>
        /// Takes the layout file; a missing file throws as the engine does.
        /// </summary>
        public void LoadLayout(string fileName)
        {
            if (!File.Exists(fileName))
                throw new FileNotFoundException("Report layout not found.", fileName);
            LayoutFile = fileName;
        }

        /// <summary>
        /// The report as plain text: labels, parameters, then the data source's tables.
        /// </summary>
        private string Document()
        {
            StringBuilder sb = new StringBuilder();
            if (!string.IsNullOrEmpty(LayoutFile))
                sb.AppendLine("Layout: " + LayoutFile);
            foreach (Band band in Bands)
                foreach (XRControl c in band.Controls)
                    sb.AppendLine(c.Text);
            foreach (Parameter p in Parameters)
                sb.AppendLine(p.Name + " = " + p.Value);
            DataSet ds = DataSource as DataSet;
            if (ds != null)
            {
                foreach (DataTable t in ds.Tables)
                    sb.AppendLine(string.Format("{0}: {1} rows", t.TableName, t.Rows.Count));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Shows the report in a modal preview window.
        /// </summary>
        public DialogResult ShowPreviewDialog()
        {
            using (Form preview = new Form { Text = "Print Preview", ClientSize = new Size(600, 500), StartPosition = FormStartPosition.CenterScreen })
            {
                preview.Controls.Add(new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, Text = Document() });
                return preview.ShowDialog();
            }
        }
    }
}
