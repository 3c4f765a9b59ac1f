/*
 * Describes a transformer selection dialog. Its ShowDialog, BeginInvoke and Dispose members match
 * Form signatures, so a Form subclass can satisfy them without extra code.
 */
using System;
using System.Windows.Forms;

using Peldetix.DataAdapter;

namespace Peldetix.Firmware.TR.MeasurementData
{
    public interface ISelectTrafoBase
    {
         bool boolSelectTrafo
        {
            get;
            set;
        }

        void ButtonShowControl();
        void USBKeyAttached(bool Attached);

        bool MultiSelect
        {
            get;
            set;
        }

        /// <summary>
        /// Gives the transformer that the dialog picked.
        /// </summary>
        TransformerFast SelectedTransformer
        {
            get;
        }

        void SetDatasourceSDCard(bool Force);
        void UpdateLayout();

         DialogResult ShowDialog();

        IAsyncResult BeginInvoke(Delegate method, params object[] args);
        void Dispose();
    }
}
