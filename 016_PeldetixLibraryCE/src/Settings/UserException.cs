/*
 * Exception type carrying only a message string.
 */
using System;
using System.Windows.Forms;

namespace Peldetix.Library.CE.Settings
{
  public class UserException : System.Exception
  {
    public UserException(string msg) : base(msg) { }
  }
}
