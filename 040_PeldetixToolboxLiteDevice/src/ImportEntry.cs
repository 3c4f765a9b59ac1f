/*
 * Builds a serializable record of one imported transformer check, holding the profile Guid, the
 * check's timestamp id, its matching files and the latest measurement date. Create reads the
 * transformer's single check and keeps only the file names tied to that check. It then gathers
 * header rows of four measurement kinds and throws if more than one kind holds rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Peldetix.DataAdapter;
using Peldetix.Toolbox.Library.Common;

namespace Peldetix.Toolbox.Lite.Device
{
  [Serializable]
  public class ImportEntry
  {
    public ImportEntry()
    {
      Files = new List<string>();
    }
    public int ProfileGuid { get; set; }
    public DateTime CheckId { get; set; }
    public List<string> Files { get; }

    public DateTime? LastMeasurement { get; set; }
    /// <summary>
    /// Time when the entry is created.
    /// This is used for deletion of old entry
    /// </summary>
    public DateTime InstanceCreationTime { get; set; }

    public static ImportEntry Create(Transformer transformer, string[] files)
    {
      // Single() throws unless TrafoChecks holds exactly one check.
      var instance = new ImportEntry
      {
        ProfileGuid = transformer.Profil.Guid,
        CheckId = transformer.TrafoChecks.Single().TrafoCheckId,
        InstanceCreationTime = DateTime.Now
      };

      if (files != null)
      {
        // Contains is a substring match, so the check's file-name prefix may appear anywhere in a
        // path.
        var fs = files.Where(f => f.Contains(Transformer.GetTrafoCheckFileNameBegin(instance.CheckId)));
        instance.Files.AddRange(fs);
      }

      var wrs = transformer?.TrafoChecks?.SingleOrDefault()?.GetWRHeaderRows();
      var trs = transformer?.TrafoChecks?.SingleOrDefault()?.GetTRHeaderRows();
      var cts = transformer?.TrafoChecks?.SingleOrDefault()?.GetCTHeaderRows();
      var capos = transformer?.TrafoChecks?.SingleOrDefault()?.GetCAPOHeaderRows();

      var sizes = new[] { wrs?.Length, trs?.Length, cts?.Length, capos?.Length };

      // For example, sizes {3, null, 0, null} count one positive length and pass, while {2, 1,
      // null, null} count two and throw; a null length never counts.
      if (sizes.Count(x => x > 0) > 1)
      {
        throw new ToolboxException("Transformer profile contains mesurement from multiple device types");
      }

      //Get last measurement
      if (wrs != null && wrs.Length > 0) instance.LastMeasurement = wrs.Max(m => m.Date);
      // After the check above, at most one of these four assignments runs; if all kinds are empty,
      // LastMeasurement stays null.
      if (trs != null && trs.Length > 0) instance.LastMeasurement = trs.Max(m => m.Date);
      if (cts != null && cts.Length > 0) instance.LastMeasurement = cts.Max(m => m.MeasDate);
      if (capos != null && capos.Length > 0) instance.LastMeasurement = capos.Max(m => m.Date);

      return instance;
    }
  }
}
