/*
 * Contract for a transformer selection dialog that exposes the chosen transformer and mirrors the
 * Windows Forms signatures for ShowDialog, BeginInvoke and Dispose.
 */
using System;
using System.Windows.Forms;

namespace Peldetix.Firmware.TR.MeasurementData
{
    public interface ISelectTrafoBase
    {
        void ButtonShowControl();

        void USBKeyAttached(bool Attached);

        void SetDatasourceSDCard(bool Force);

        bool boolSelectTrafo { get; set; }
        
        bool MultiSelect { get; set; }


        DataAdapter.Transformer SelectedTransformer { get; }

        void UpdateLayout();

        DialogResult ShowDialog();


        IAsyncResult BeginInvoke(System.Delegate method, params object[] args);


        void Dispose();
    }
}
