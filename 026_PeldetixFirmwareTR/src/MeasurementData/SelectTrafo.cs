/*
 * Keeps one shared transformer-selection dialog, built lazily as SelectTrafoTR, and opens it in
 * two modes. One mode browses with multi-select; the other picks a single transformer and hands it
 * back by reference. Static hooks pass USB-key and device-archive changes to the dialog, but only
 * when one exists. Assigning null to GetInstance disposes the dialog, so the next read builds a
 * fresh one.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using Peldetix.Library.CE.Controls;
using Peldetix.Library.CE.Forms;
using Peldetix.Firmware.TR.Res;
using Peldetix.DataAdapter;

namespace Peldetix.Firmware.TR.MeasurementData {
public class SelectTrafo {

	public delegate void DiskAttachedInvoker (bool attached);
	private static object mutex = new object ();
	/// <summary>
	/// Custom results beyond the standard DialogResult values. GetTransformer passes these two
	/// through and maps every other result to Cancel.
	/// </summary>
	public const DialogResult DialogResultLoad = (DialogResult)20;
	public const DialogResult DialogResultClone = (DialogResult)21;
	private static ISelectTrafoBase _this;
	public static bool boolUSBKeyAttached = false;//Sonderbehandlung in SelectTrafo

	public static ISelectTrafoBase GetInstance {
		get {
			if (_this == null) {
				lock (mutex) {
					_this = new SelectTrafoTR ();
				}
			}
			return _this;
		}
		set {
			// Only null is acted on; a non-null value is ignored.
			if (value == null && _this != null) {
				_this.Dispose ();
				_this = null;
				GC.Collect ();
			}
		}
	}

	/// <summary>
	/// Thread for Key attach event
	/// </summary>
	public static void AsyncKeyAttached (bool Attached) {
		// The flag is stored before the dialog check, so it holds even when no dialog exists yet.
		boolUSBKeyAttached = Attached;
		if (_this != null)
			_this.BeginInvoke (new DiskAttachedInvoker (_this.USBKeyAttached), new object[] { Attached });
	}

	/// <summary>
	/// Thread for device-archive events
	/// </summary>
	public static void DeviceArchivChanged () {
		if (_this != null) {
			_this.SetDatasourceSDCard (false);
		}
	}

	/// <summary>
	/// Transformerverwaltung ohne direkte Rückkehr ins Messfenster
	/// </summary>
	/// <returns></returns>
	public static DialogResult TransformerHandler () {
        ShowWaitCursor.Show();
        ISelectTrafoBase form;
        using (StatusForm StatusFrm = new StatusForm()) {
			// The status form stays up while the dialog is prepared and is hidden before
			// ShowDialog blocks.
			StatusFrm.Show (MainRes.TransformerView_Load_Title, MainRes.Status_PleaseWait, false);
            form = SelectTrafo.GetInstance;
            form.boolSelectTrafo=false;
			form.MultiSelect = true;
            form.ButtonShowControl();//Sonderbehandlung in SelectTrafo
			form.UpdateLayout ();//neue Verbindungsdaten inkl. Device.Archiv importieren
			StatusFrm.Hide ();
		}
		ShowWaitCursor.Hide();
		return form.ShowDialog ();
	}

    /// <summary>
    /// Übernahme der Datenbankeinstellung einer Transformerauswahl
    /// </summary>
    /// <param name="TrafoSelected">Auswahl</param>
    /// <returns>exit mode</returns>
    public static DialogResult GetTransformer(ref Transformer TrafoSelected)
    {
        Library.CE.Controls.ShowWaitCursor.Show();
        ISelectTrafoBase FormBase = GetInstance;

        // Cleared first, so any exit other than load or clone leaves the caller with null.
        TrafoSelected = null;
        FormBase.boolSelectTrafo = true;
        FormBase.MultiSelect = false;
        FormBase.ButtonShowControl();//Sonderbehandlung in SelectTrafo
        FormBase.UpdateLayout();
        Library.CE.Controls.ShowWaitCursor.Hide();

        DialogResult enmDialog = FormBase.ShowDialog();
        if (enmDialog == DialogResultLoad) // Messung starten
        {
            TrafoSelected = FormBase.SelectedTransformer;
            return enmDialog;
        }
        else if (enmDialog == DialogResultClone) // Transformer Cloning
        {
            TrafoSelected = FormBase.SelectedTransformer;
            return enmDialog;
        }
        else // ohne weitere Messung beenden
            return DialogResult.Cancel;
    }

}
}
