/*
 * Contract for the transformer-selection dialog: whether selection and multi-select are on, the
 * selected transformer, switching its data source between device and USB key, USB key attach
 * notices, and form-level calls such as ShowDialog, BeginInvoke and Dispose.
 */
using System;

using Peldetix.DataAdapter;

namespace Peldetix.Firmware.ArchiveManager
{
    public interface ISelectTrafoBase
    {
        bool bSelectTrafo { get; set; }
        void ButtonShowControl();
        void USBKeyAttached(bool Attached);

        bool MultiSelect { get; set; }

        TransformerFast SelectedTransformer { get; }

        void SetDatasourceDevice(bool Force);
        void SetDatasourceUSBKey(bool Force);
        void UpdateDataSource(bool force);
        void InvokeCond(Action a);
        void UpdateLayout();


	    System.Windows.Forms.DialogResult ShowDialog();
        IAsyncResult BeginInvoke(Delegate method, params object[] args);
        void Dispose();
    }
}
