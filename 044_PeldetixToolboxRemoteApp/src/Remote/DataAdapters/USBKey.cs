using System;
using DevExpress.XtraEditors;
using DevExpress.Utils;
using System.Management;
using System.Windows.Forms;

namespace Peldetix.Toolbox.RemoteApp.Remote.DataAdapters
{
  public class USBKey : Peldetix.DataAdapter.DataAdapter
  {
    /// <summary>
    /// Data lives under the drive's PELDETIX\DATA folder, e.g. "E:" gives "E:\PELDETIX\DATA\".
    /// </summary>
    public USBKey(string Drive)
      : base(Drive + "\\PELDETIX\\DATA\\", Drive, true, true, true)
    {
    }

    public override bool Master
    {
      get { return true; }
    }

    public override string GetProcessorId()
    {
      String procId = "";
      String query = "SELECT ProcessorId FROM Win32_Processor";
      ManagementObjectSearcher searcher = new ManagementObjectSearcher(query);
      ManagementObjectCollection moc;
      try
      {
        moc = searcher.Get();
      }
      catch (NotImplementedException)
      {
        // Mono has no WMI: the processor id stays empty there.
        return procId;
      }
      // With several processors, the last one's id wins; with none, the result is empty.
      foreach (ManagementObject mo in moc)
      {
        procId = (string)mo["ProcessorId"];
      }

      return procId;
    }

  }
}
