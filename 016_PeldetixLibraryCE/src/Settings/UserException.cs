using System;
using System.Windows.Forms;
using Peldetix.Library.CE.Screens;

namespace Peldetix.Library.CE.Settings
{
  /// <summary>
  /// Carries only a message and adds nothing beyond System.Exception.
  /// </summary>
  public class UserException : System.Exception
  {
    public UserException(string msg) : base(msg) { }
  }
}
