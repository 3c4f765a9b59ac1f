/*
 * Static helpers for CAPO devices: a name-to-value map of CapoCommand's public fields, a firmware
 * file-name check, and a factory for a Tasker whose work item calls GetStatus on a driver.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using Peldetix.Device.Driver.Scheduling;

namespace Peldetix.Device.Driver.CAPO
{
  public static class CapoHelper
  {
    /// <summary>
    /// Builds a new dictionary on every access; each field is read with a null target, so the
    /// fields must be static.
    /// </summary>
    public static Dictionary<string, string> CommandCollection
    {
      get
      {
        var dict = new Dictionary<string, string>();
        foreach (var mInfo in typeof(CapoCommand).GetFields())
        {
          dict.Add(mInfo.Name, mInfo.GetValue(null).ToString());
        }

        return dict;
      }
    }

    public static bool IsFirmwareFileCapoCompatible(this string filename)
    {
      // The dots are not escaped and the pattern is not anchored, so any character fits each dot
      // and a match anywhere in the name is enough.
      string pattern = @"Peldetix.Firmware.Capo.Update.\d+.\d+.\d+.\d+.zip";
      return Regex.IsMatch(filename, pattern, RegexOptions.CultureInvariant);
    }

    public static Tasker StatusCheckerTask(ICapoAdapter driver)
    {
      Func<bool> task = () =>
      {
        Thread.CurrentThread.Name = "StatusCheckerTask";
        driver.GetStatus();
        return false;
      };
      return new Tasker(driver, task, 500);
    }
  }
}
