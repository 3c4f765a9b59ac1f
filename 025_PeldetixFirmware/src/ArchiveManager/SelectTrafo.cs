/*
 * Keeps one shared transformer-selection dialog and opens it in two modes: TransformerHandler
 * browses with multi-select, and GetTransformer picks a single transformer to load or clone. Both
 * methods set the mode flag, selection mode, buttons and layout on the shared instance before the
 * modal ShowDialog, so those settings stay until the next call overwrites them. USB key and device
 * archive notifications reach the dialog only while an instance exists. Assigning null to
 * GetInstance disposes the dialog, and the next read builds a new one.
 */
using Peldetix.DataAdapter;
using Peldetix.Library.CE.Controls;
using Peldetix.Library.CE.Forms;
using Peldetix.Firmware.Res;
using System;
using System.Windows.Forms;

namespace Peldetix.Firmware.ArchiveManager
{
  using Control = System.Windows.Forms.Control;

  public static class SelectTrafo
  {
    /// <summary>
    /// Custom results outside the built-in DialogResult members, so the dialog can report a load or
    /// a clone separately from OK and Cancel.
    /// </summary>
    public const DialogResult DialogResultLoad = (DialogResult) 20;
    public const DialogResult DialogResultClone = (DialogResult) 21;
    private static object mutex = new object();
    private static ISelectTrafoBase _this;
    private static bool bUSBKeyAttached;

    public static ISelectTrafoBase GetInstance
    {
      get
      {
        if (_this == null)
        {
          lock (mutex)
            _this = (ISelectTrafoBase) new SelectTrafoBase();
        }
        return _this;
      }
      set
      {
        // Only a null assignment has an effect: it disposes the current dialog and forgets it.
        // Non-null values, or null with no instance, are ignored.
        if (value != null || _this == null)
          return;
        _this.Dispose();
        _this = (ISelectTrafoBase) null;
        GC.Collect();
      }
    }

    public static void AsyncKeyAttached(bool Attached)
    {
      SelectTrafo.bUSBKeyAttached = Attached;
      // Without a dialog the flag is only stored and no notification is sent.
      if (SelectTrafo._this == null)
        return;
      // BeginInvoke moves the notification to the dialog's UI thread, as the USB event may come
      // from another thread. Desktop WinForms drops the window of a closed modal dialog (CE keeps
      // it); without a window the dialog is not on screen and takes the notification directly.
      if (!((Control) SelectTrafo._this).IsHandleCreated)
        SelectTrafo._this.USBKeyAttached(Attached);
      else
        SelectTrafo._this.BeginInvoke((Delegate) new SelectTrafo.DiskAttachedInvoker(SelectTrafo._this.USBKeyAttached), (object) Attached);
    }

    public static void DeviceArchivChanged()
    {
      // The device data source is refreshed only on a dialog that already exists.
      if (SelectTrafo._this == null)
        return;
      SelectTrafo._this.SetDatasourceDevice(false);
    }

    public static DialogResult TransformerHandler()
    {
      ShowWaitCursor.Show();
      ISelectTrafoBase instance;
      using (StatusForm statusForm = new StatusForm())
      {
        statusForm.Show(MainRes.TransformerView_Load_Title, MainRes.Status_PleaseWait, false);
        instance = SelectTrafo.GetInstance;
        instance.bSelectTrafo = false;
        instance.MultiSelect = true;
        instance.ClearSelected();
        instance.ButtonShowControl();
        instance.UpdateLayout();
        ((Control) statusForm).Hide();
      }
      ShowWaitCursor.Hide();
      // The status form is already hidden and disposed at this point, so only the modal dialog is
      // on screen, and its result goes to the caller unchanged.
      return instance.ShowDialog();
    }

    public static DialogResult GetTransformer(ref TransformerFast TrafoSelected)
    {
      ShowWaitCursor.Show();
      // Cleared first so the caller gets null for every result other than load or clone.
      TrafoSelected = (TransformerFast) null;
      ISelectTrafoBase instance = SelectTrafo.GetInstance;
      instance.bSelectTrafo = true;
      instance.MultiSelect = false;
      instance.ButtonShowControl();
      instance.UpdateLayout();
      ShowWaitCursor.Hide();
      DialogResult dialogResult = instance.ShowDialog();
      if (dialogResult == SelectTrafo.DialogResultLoad)
      {
        TrafoSelected = instance.SelectedTransformer;
        return dialogResult;
      }
      if (dialogResult == SelectTrafo.DialogResultClone)
      {
        TrafoSelected = instance.SelectedTransformer;
        return dialogResult;
      }
      // Any other result, such as OK or No, is reported to the caller as Cancel.
      return DialogResult.Cancel;
    }

    /// <summary>
    /// Matches the signature of USBKeyAttached so it can be passed to BeginInvoke with the boxed
    /// bool argument.
    /// </summary>
    public delegate void DiskAttachedInvoker(bool attached);
  }
}
