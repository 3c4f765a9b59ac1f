using System;
using System.Windows.Forms;

namespace Peldetix.Toolbox.Library.AddIn
{
   /// <summary>
   /// Preview data for multiple records, shown in Multi Master Detail Table
   /// </summary>
   public partial class DataPreviewDialog : FormBase
   {
      /// <summary>
      /// Headers and Details are 2-D string arrays. Row 0 holds the column titles, column 0 holds
      /// the record key, and the data starts at [1,1].
      /// </summary>
      private PreviewData _PreviewData;
      /// <summary>
      /// Initializes a new instance of the <see cref="DataPreviewDialog"/> class.
      /// </summary>
      /// <param name="data">The data.</param>
      public DataPreviewDialog(PreviewData data)
      {
         this._PreviewData = data;
         this.InitializeComponent();
      }
      /// <summary>
      /// Handles the Load event of the DataPreview control.
      /// </summary>
      /// <param name="sender">The source of the event.</param>
      /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
      private void DataPreview_Load(object sender, EventArgs e)
      {
         this.lstRecord.Items.Clear();
         // Starting at row 1 skips the title row. Each header row adds its key, so a key used by
         // several header rows appears several times.
         for (int i = 1; i < this._PreviewData.Headers.GetLength(0); i++){
            this.lstRecord.Items.Add(this._PreviewData.Headers[i, 0]);
         }
         if (this.lstRecord.Items.Count > 0)
         {
            this.lstRecord.SelectedIndex = 0;
            this.lstRecord_SelectedIndexChanged(null, null);
         }
      }
      /// <summary>
      /// Handles the SelectedIndexChanged event of the lstRecord control.
      /// </summary>
      /// <param name="sender">The source of the event.</param>
      /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
      private void lstRecord_SelectedIndexChanged(object sender, EventArgs e)
      {
         this.lvwHeader.Items.Clear();
         this.lvwHeader.Columns.Clear();
         // Keys are compared as integers, so every key in column 0 must parse as an int or Convert
         // throws. For example, "007" matches "7".
         int key = Convert.ToInt32(this.lstRecord.Text);
         //build header columns
         for (int i = 1; i < this._PreviewData.Headers.GetLength(1); i++){
            this.lvwHeader.Columns.Add(this._PreviewData.Headers[0, i]);
         }
         for (int i = 1; i < this._PreviewData.Headers.GetLength(0); i++)
         {
            if (Convert.ToInt32(this._PreviewData.Headers[i, 0]) == key){
               // One shorter than the column count because the key column is not shown.
               string[] line = new string[this._PreviewData.Headers.GetLength(1) - 1];
               for (int j = 0; j < line.Length; j++)
               {
                  line[j] = this._PreviewData.Headers[i, j + 1];
               }
               ListViewItem item = new ListViewItem(line);
               this.lvwHeader.Items.Add(item);
            }
         }
         if (this.lvwHeader.Items.Count > 0)
         {
            // Selecting the first header row also fills the detail list for this record.
            this.lvwHeader.Items[0].Selected = true;
            this.lvwHeader_SelectedIndexChanged(null, null);
         }
      }
      /// <summary>
      /// Handles the SelectedIndexChanged event of the lvwHeader control.
      /// </summary>
      /// <param name="sender">The source of the event.</param>
      /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
      private void lvwHeader_SelectedIndexChanged(object sender, EventArgs e)
      {
         this.lvwDetail.Items.Clear();
         this.lvwDetail.Columns.Clear();
         // Details are filtered by the record key, not by the selected header row, so every header
         // row of a record shows the same details.
         int key = Convert.ToInt32(this.lstRecord.Text);
         //build detail columns
         for (int i = 1; i < this._PreviewData.Details.GetLength(1); i++){
            this.lvwDetail.Columns.Add(this._PreviewData.Details[0, i]);
         }
         for (int i = 1; i < this._PreviewData.Details.GetLength(0); i++)
         {
            if (Convert.ToInt32(this._PreviewData.Details[i, 0]) == key)
            {
               string[] line = new string[this._PreviewData.Details.GetLength(1) - 1];
               for (int j = 0; j < line.Length; j++)
               {
                  line[j] = this._PreviewData.Details[i, j + 1];
               }
               ListViewItem item = new ListViewItem(line);
               this.lvwDetail.Items.Add(item);
            }
         }
      }
      /// <summary>
      /// Handles the Click event of the tsbCopy control.
      /// </summary>
      /// <param name="sender">The source of the event.</param>
      /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
      private void tsbCopy_Click(object sender, EventArgs e)
      {
         System.Text.StringBuilder sb = new System.Text.StringBuilder();
         sb.Append("Headers\r\n");
         // Unlike the views, the copy includes row 0 and column 0, so titles and keys are kept.
         // Fields are joined with ", " and the trailing separator is cut off: the row {"1","A"}
         // becomes "1, A".
         for (int i = 0; i < this._PreviewData.Headers.GetLength(0); i++){
            string tmp = string.Empty;
            for (int j = 0; j < this._PreviewData.Headers.GetLength(1); j++)
            {
               tmp += this._PreviewData.Headers[i, j] + ", ";
            }
            sb.Append(tmp.Substring(0, tmp.Length - 2) + "\r\n");
         }
         sb.Append("\r\nDetails\r\n");
         for (int i = 0; i < this._PreviewData.Details.GetLength(0); i++)
         {
            string tmp = string.Empty;
            for (int j = 0; j < this._PreviewData.Details.GetLength(1); j++)
            {
               tmp += this._PreviewData.Details[i, j] + ", ";
            }
            sb.Append(tmp.Substring(0, tmp.Length - 2) + "\r\n");
         }
         //copy to clipboard
         Clipboard.Clear();
         Clipboard.SetText(sb.ToString());
      }
   }
}
