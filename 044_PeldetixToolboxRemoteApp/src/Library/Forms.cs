/*
 * Binds a control property to one DataRow column, choosing the property from the control's type
 * and replacing any earlier binding on it; binding failures blank the control's text.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Security.Principal;

using System.Management;

using DevExpress.Data;
using DevExpress.XtraEditors;

namespace Peldetix.Toolbox.RemoteApp.Library
{
    public class Forms
    {

        #region "DataBind Related"
        /// <summary>
        /// 背景值繫結
        /// </summary>
        /// <param name="tmpControl"></param>
        /// <param name="DataSource"></param>
        /// <param name="Column"></param>
        public static void DataBind(Control tmpControl, object DataSource, string Column)
        {
            // Exact type match, so subclasses of CheckEdit or ImageComboBoxEdit fall through to
            // Text.
            Type tmpType = tmpControl.GetType();

            if (tmpType == typeof(CheckEdit))
            {
                DataBind(tmpControl, DataSource, Column, "Checked");
            }
            else if(tmpType == typeof(ImageComboBoxEdit))
            {
                DataBind(tmpControl, DataSource, Column, "EditValue");
            }
            else
            {
                DataBind(tmpControl, DataSource, Column, "Text");
            }
        }


        /// <summary>
        /// 背景值繫結
        /// </summary>
        /// <param name="tmpControl"></param>
        /// <param name="DataSource"></param>
        /// <param name="Column"></param>
        public static void DataBind(Control tmpControl, object DataSource, string Column, string Text)
        {

            try
            {
                // Removing the old binding first lets a repeat call rebind the same property to
                // another row without adding a duplicate.
                if (tmpControl.DataBindings[Text] != null)
                {
                    tmpControl.DataBindings.Remove(tmpControl.DataBindings[Text]);
                }
                // DataSource must be a DataRow whose table holds Column; otherwise this throws
                // into the catch, with the old binding already gone.
                Type tmpType = ((DataRow)DataSource).Table.Columns[Column].DataType;
                // Both cases bind with formatting on and write back to the row on each property
                // change.
                switch( tmpType.FullName )
                { 
                    case "System.Single":
                        tmpControl.DataBindings.Add(Text, DataSource, Column, true, DataSourceUpdateMode.OnPropertyChanged);
                        break;
                    default :
                        tmpControl.DataBindings.Add(Text, DataSource, Column, true, DataSourceUpdateMode.OnPropertyChanged);
                        break;
                }
            }
            catch 
            {
                // The control is left unbound.
                tmpControl.Text = string.Empty ;
            }
        }
        #endregion
    }
}
