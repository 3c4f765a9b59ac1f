/*
 * Holds service codes, each pairing a text code and description with an SCLevel and an optional
 * action. It also provides lookup and listing over arrays of them. Execute runs the parameterless
 * delegate if set, else the parameterized one with its stored objects, else returns OK.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace Peldetix.Library.CE.Settings
{
	public class ServiceCodeItem
	{
		public string Code;
		public string Desc;
		public SCLevel Prio;
		public dlgExec Exec;
		public dlgExecP ExecP;
		public object[] Objs;
		/// <summary>
		/// Defaults the level to SCLevel.Secret and leaves both delegates null, so Execute returns
		/// OK.
		/// </summary>
		public ServiceCodeItem(string Code, string Description)
    : this(Code,Description,SCLevel.Secret)
  {
  }
		public ServiceCodeItem(string Code,string Description,SCLevel Prio)
		{
			this.Code = Code;
			this.Desc = Description;
			this.Prio = Prio;
		}
		public ServiceCodeItem(string Code, string Description, SCLevel Prio, dlgExec exec)
    : this(Code, Description, Prio)
		{
			this.Exec = exec;
			this.ExecP = null;
			this.Objs = null;
		}
		public ServiceCodeItem(string Code, string Description, SCLevel Prio, dlgExecP ExecP, params object[] obj)
    : this(Code,Description,Prio)
		{
			this.Exec = null;
			this.ExecP = ExecP;
			this.Objs = obj;
		}
		public virtual DialogResult Execute()
		{
			if (this.Exec != null)
				return this.Exec();
			if (ExecP != null)
				return ExecP(Objs);
			return DialogResult.OK;
		}

	}
	public static class ServiceCodeBase
	{
		/// <summary>
		/// Returns null when no item matches; with duplicate codes the earliest one wins.
		/// </summary>
		public static ServiceCodeItem Scan(string Code, ServiceCodeItem[] List)
		{
			foreach(ServiceCodeItem scitm in List)
			{
				if (scitm.Code == Code)
					return scitm;
			}
			return null;
		}
    public static string GetInfo(ServiceCodeItem[] List,SCLevel Select,bool All)
    {
      StringBuilder sb = new StringBuilder();
      foreach (ServiceCodeItem item in List)
      {
        // With All set, items whose enum value is at or above Select are listed too; otherwise
        // only the exact level is listed.
        if (item.Prio == Select || (All && item.Prio >= Select))
        {
          // Pads the code to seven characters so descriptions line up; longer codes are not cut.
          sb.Append(item.Code.PadRight(7));
          sb.Append(item.Desc);
          sb.Append("\r\n");
        }
      }
      return sb.ToString();
    }
    /// <summary>
    /// Defaults All to true, so Select and every higher level are listed.
    /// </summary>
    public static string GetInfo(ServiceCodeItem[] List, SCLevel Select)
    {
      return GetInfo(List, Select, true);
    }
	}
}
