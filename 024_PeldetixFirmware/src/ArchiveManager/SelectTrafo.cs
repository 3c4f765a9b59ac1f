/*
 * Gives static access to one shared transformer-selection dialog, created on first use and reused
 * by later calls. TransformerHandler opens it in multi-select mode and passes its result straight
 * back. GetTransformer opens it in single-select mode and hands out the selected transformer only
 * for the custom Load and Clone results. Assigning null to GetInstance disposes the dialog, so the
 * next access builds a new one, and USB-key and archive-change notifications reach the dialog only
 * while it exists.
 */
using System;
using System.Windows.Forms;

using Peldetix.Library.CE;
using Peldetix.Library.CE.Controls;
using Peldetix.DataAdapter;

namespace Peldetix.Firmware.ArchiveManager
{
	public static class SelectTrafo
	{
        #region Instance
        private static ISelectTrafoBase _this;
        /// <summary>
        /// The getter builds the dialog on first access; the setter acts only on null, disposing
        /// the current dialog, and ignores any other value.
        /// </summary>
        public static ISelectTrafoBase GetInstance
        {
            get
            {
                if (_this == null)
                    lock (mutex)
                        _this = new SelectTrafoBase();
                return _this;
            }
            set
            {
                if (value == null && _this != null)
                {
                    _this.Dispose();
                    _this = null;
                    // force final cleanup of the form handles created (finalizer)
                    GC.Collect();
                }
            }
        }
        #endregion
        #region Variable
        private static object mutex = new object();
		public delegate void DiskAttachedInvoker(bool attached);
		public const DialogResult DialogResultLoad = (DialogResult)20;
		public const DialogResult DialogResultClone = (DialogResult)21;
		/// <summary>
		/// Holds the last reported USB-key state, which is stored even when no dialog exists yet.
		/// </summary>
		private static bool bUSBKeyAttached;
		#endregion

		// handle the asynchron event by invoking
		public static void AsyncKeyAttached(bool Attached)
		{
			bUSBKeyAttached = Attached;
			// BeginInvoke queues USBKeyAttached on the dialog's thread instead of running it on
			// the caller's.
			if(_this != null)
				_this.BeginInvoke(new DiskAttachedInvoker(_this.USBKeyAttached),Attached);
		}
		public static void DeviceArchivChanged()
		{
			if(_this != null)
				_this.SetDatasourceDevice(false);
		}

		public static DialogResult TransformerHandler()
		{
            ShowWaitCursor.Show();
            ISelectTrafoBase _instance = GetInstance;

			_instance.bSelectTrafo = false;
			_instance.MultiSelect = true;
		    _instance.ButtonShowControl();

            _instance.UpdateLayout();
            ShowWaitCursor.Hide();
			
			DialogResult dr = _instance.ShowDialog();
			return dr;
		}

        public static DialogResult GetTransformer(ref TransformerFast TrafoSelected)
		{
            ShowWaitCursor.Show();
            // Cleared first so the caller gets null for every result other than Load or Clone; any
            // other result, OK included, is returned as Cancel.
            TrafoSelected = null;
		    ISelectTrafoBase _instance = GetInstance;
			
            _instance.bSelectTrafo = true;
            _instance.MultiSelect = false;
		    _instance.ButtonShowControl();

            _instance.UpdateLayout();
            ShowWaitCursor.Hide();

            DialogResult drRes = DialogResult.Cancel;
            drRes = _instance.ShowDialog();

            if (drRes == DialogResultLoad)
            {
                TrafoSelected = _instance.SelectedTransformer;
                return drRes;
            }
            else if (drRes == DialogResultClone)
            {
                TrafoSelected = _instance.SelectedTransformer;
                return drRes;
            }
            else
                return DialogResult.Cancel;
		}
	}
}
