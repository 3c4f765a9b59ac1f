/*
 * Keeps one shared SelectTrafoWR form behind the ISelectTrafoBase interface and opens it in one of
 * two modes. TransformerHandler shows it for managing profiles with multi-selection.
 * GetTransformer shows it for picking a single profile and hands back the chosen TransformerFast
 * only when the form closes with one of the two custom results. The USB attach state is stored
 * statically and forwarded to the form on its own thread.
 */
using System;
using System.Windows.Forms;

using Peldetix.Library.CE.Controls;
using Peldetix.Library.CE.Forms;
using Peldetix.DataAdapter;

using MainRes = Peldetix.Firmware.TR.Res.MainRes;

namespace Peldetix.Firmware.TR.MeasurementData
{
    /// <summary>
    /// Zugang zur Transformatorauswahl (Fassung nach der TR-Firmware): Verwaltung der Profile und
    /// ihrer Messungen (TransformerHandler) oder Auswahl eines Profils (GetTransformer).
    /// </summary>
    public class SelectTrafo
    {
        public delegate void DiskAttachedInvoker(bool attached);
        private static object mutex = new object();
        /// <summary>
        /// 20 and 21 lie outside the standard DialogResult members, so callers can tell Load and
        /// Copy apart from OK and Cancel.
        /// </summary>
        public const DialogResult DialogResultLoad = (DialogResult)20;
        public const DialogResult DialogResultClone = (DialogResult)21;
        private static ISelectTrafoBase _this;
        public static bool boolUSBKeyAttached = false;

        public static ISelectTrafoBase GetInstance
        {
            get
            {
                if (_this == null)
                {
                    lock (mutex)
                    {
                        // The form is created on first access. The setter only acts on null: it
                        // disposes and drops the form so the next get builds a new one, and any
                        // other value is ignored.
                        _this = new SelectTrafoWR();
                    }
                }
                return _this;
            }
            set
            {
                if (value == null && _this != null)
                {
                    _this.Dispose();
                    _this = null;
                    GC.Collect();
                }
            }
        }

        /// <summary>
        /// USB-Stick ein- oder ausgesteckt (aus dem Gerätebenachrichtiger).
        /// </summary>
        public static void AsyncKeyAttached(bool Attached)
        {
            // The flag is stored even when no form exists. BeginInvoke queues USBKeyAttached on
            // the form's thread and returns without waiting.
            boolUSBKeyAttached = Attached;
            if (_this != null)
                _this.BeginInvoke(new DiskAttachedInvoker(_this.USBKeyAttached), new object[] { Attached });
        }

        /// <summary>
        /// Transformerverwaltung ohne direkte Rückkehr ins Messfenster
        /// </summary>
        public static DialogResult TransformerHandler()
        {
            ShowWaitCursor.Show();
            ISelectTrafoBase form = SelectTrafo.GetInstance;
            // The mode flags must be set before ButtonShowControl and UpdateLayout, which read
            // them.
            form.boolSelectTrafo = false;
            form.MultiSelect = true;
            form.ButtonShowControl();
            form.UpdateLayout();
            ShowWaitCursor.Hide();
            return form.ShowDialog();
        }

        /// <summary>
        /// Übernahme der Datenbankeinstellung einer Transformerauswahl
        /// </summary>
        public static DialogResult GetTransformer(ref TransformerFast TrafoSelected)
        {
            ShowWaitCursor.Show();
            ISelectTrafoBase FormBase = GetInstance;
            // Reset first, so every other result, OK included, gives the caller null and Cancel.
            TrafoSelected = null;
            FormBase.boolSelectTrafo = true;
            FormBase.MultiSelect = false;
            FormBase.ButtonShowControl();
            FormBase.UpdateLayout();
            ShowWaitCursor.Hide();

            DialogResult enmDialog = FormBase.ShowDialog();
            if (enmDialog == DialogResultLoad || enmDialog == DialogResultClone)
            {
                TrafoSelected = FormBase.SelectedTransformer;
                return enmDialog;
            }
            return DialogResult.Cancel;
        }
    }
}
