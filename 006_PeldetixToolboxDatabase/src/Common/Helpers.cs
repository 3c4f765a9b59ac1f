/*
 * Bulk-saves TRResult and WRResult collections, formats Entity Framework validation errors as
 * text, and backs up the local database file. Each bulk save first calls BulkInsert on a context.
 * If that throws BulkInsertProviderNotFoundException, the save falls back to copying the entities
 * into a DataTable built by NewTrResultsTable or NewWrResultsTable, then writes it with
 * SqlCeBulkCopy through WriteToServer. Backup paths come from the AppDomain "DataDirectory" value.
 * A local backup ensures the Backup subfolder exists, then copies the first ToolboxDatabase.* file
 * into it under a timestamped name.
 */
using EntityFramework.BulkInsert.Exceptions;
using EntityFramework.BulkInsert.Extensions;
using ErikEJ.SqlCe;
using log4net;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Database.Resources;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Validation;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Peldetix.Toolbox.Database.Common
{
  public static class Helpers
  {
    /// <summary>
    /// Shared logger for the backup routines, which log each step and a fatal message before
    /// throwing.
    /// </summary>
    private static readonly ILog log = LogManager.GetLogger(typeof(Helpers));

    /// <summary>
    /// Reads the "DataDirectory" value set on the current AppDomain; if it was never set the cast
    /// yields null and DatabaseBackupDir's Path.Combine throws ArgumentNullException.
    /// </summary>
    public static string AppDataDir => (string)AppDomain.CurrentDomain.GetData("DataDirectory");

    public static string DatabaseBackupDir => Path.Combine(AppDataDir, "Backup");

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Usage", "CC0022:Should dispose object")]
    public static DataTable NewTrResultsTable
    {
      get
      {
        var tbl = new DataTable
        {
          Locale = CultureInfo.InvariantCulture,
          Columns =
          {
            new DataColumn("Phase", typeof(string)),
            new DataColumn("UTestNom", typeof(string)),
            new DataColumn("CurrentValue", typeof(float)),
            new DataColumn("AngleValue", typeof(float)),
            new DataColumn("RatioMeasValue", typeof(float)),
            new DataColumn("RelaisConfig", typeof(string)),
            new DataColumn("RatioMeas", typeof(string)),
            new DataColumn("Current", typeof(string)),
            new DataColumn("Angle", typeof(string)),
            new DataColumn("UTestAct", typeof(float)),
            new DataColumn("VectorGroupsId", typeof(int)),
            new DataColumn("SetupTapsId", typeof(int)),
            new DataColumn("SetupTapsId1", typeof(int)),
            new DataColumn("TRHeaderId", typeof(int)),
            new DataColumn("Guid", typeof(Guid)),
            new DataColumn("LastChangeTime", typeof(DateTime))
          }
        };

        return tbl;
      }
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Usage", "CC0022:Should dispose object")]
    public static DataTable NewWrResultsTable
    {
      get
      {
        var tbl = new DataTable
        {
          Locale = CultureInfo.InvariantCulture,
          Columns =
          {
            new DataColumn("Date", typeof(DateTime)),
            new DataColumn("TimeRel", typeof(string)),
            new DataColumn("Connect", typeof(string)),
            new DataColumn("Temp1", typeof(float)) { AllowDBNull = true },
            new DataColumn("Temp2", typeof(float)) { AllowDBNull = true },
            new DataColumn("Temp3", typeof(float)) { AllowDBNull = true },
            new DataColumn("Temp4", typeof(float)) { AllowDBNull = true },
            new DataColumn("Temp5", typeof(float)) { AllowDBNull = true },
            new DataColumn("Temp6", typeof(float)) { AllowDBNull = true },
            new DataColumn("TempExt", typeof(float)) { AllowDBNull = true },
            new DataColumn("RPreValue", typeof(float)),
            new DataColumn("RValue", typeof(float)),
            new DataColumn("R", typeof(string)),
            new DataColumn("I", typeof(float)),
            new DataColumn("IRange", typeof(float)),            
            new DataColumn("WRHeaderId", typeof(int)),
            new DataColumn("SetupTapsId", typeof(int)),
            new DataColumn("Guid", typeof(Guid)),
            new DataColumn("LastChangeTime", typeof(DateTime)),
            new DataColumn("UUChannel", typeof(int)),
            new DataColumn("Phase", typeof(string)),
            new DataColumn("RPre", typeof(string))
          }
        };

        return tbl;
      }
    }

    /// <summary>
    /// Chooses the local file copy by default; connectionString is passed on only when
    /// localDatabase is false.
    /// </summary>
    public static void BackupDatabase(bool localDatabase = true, string connectionString = null)
    {
      if (localDatabase)
        BackupLocalDatabase();
      else
        BackupRemoteDatabase(connectionString);
    }

    /// <summary>
    /// Opens and disposes its own context; on fallback the context's connection string is reused,
    /// so the rows reach the same database either way.
    /// </summary>
    public static void BulkSaveTrResults(ICollection<TRResult> results)
    {
      using (var db = new ToolboxDatabaseEntities())
      {
        try
        {
          // EntityFramework.BulkInsert throws BulkInsertProviderNotFoundException when no bulk
          // insert provider is registered for the context's database provider, which triggers the
          // SqlCeBulkCopy path.
          db.BulkInsert(results);
        }
        catch (BulkInsertProviderNotFoundException)
        {
          BulkSaveTrResults(db.Database.Connection.ConnectionString, results);
        }
      }
    }

    /// <summary>
    /// Same as the parameterless overload but uses the caller's context and does not dispose it.
    /// </summary>
    public static void BulkSaveTrResults(ToolboxDatabaseEntities context, ICollection<TRResult> results)
    {
      try
      {
        context.BulkInsert(results);
      }
      catch (BulkInsertProviderNotFoundException)
      {
        BulkSaveTrResults(context.Database.Connection.ConnectionString, results);
      }
    }

    /// <summary>
    /// Maps every entity to one row and sends the whole table in one WriteToServer call; an empty
    /// collection still results in a write of an empty table.
    /// </summary>
    public static void BulkSaveTrResults(string connectionString, ICollection<TRResult> results)
    {
      using (DataTable tbl = NewTrResultsTable)
      {
        foreach (TRResult result in results)
        {
          DataRow row = tbl.NewRow();

          row["Phase"] = result.Phase;
          row["UTestNom"] = result.UTestNom;
          // Null measurement values become float.NaN rather than DBNull, e.g. a result with no
          // CurrentValue is stored with NaN in that column.
          if (result.CurrentValue.HasValue)
            row["CurrentValue"] = result.CurrentValue.Value;
          else
            row["CurrentValue"] = float.NaN;
          if (result.AngleValue.HasValue)
            row["AngleValue"] = result.AngleValue.Value;
          else
            row["AngleValue"] = float.NaN;
          if (result.RatioMeasValue.HasValue)
            row["RatioMeasValue"] = result.RatioMeasValue.Value;
          else
            row["RatioMeasValue"] = float.NaN;
          row["RelaisConfig"] = result.RelaisConfig;
          row["RatioMeas"] = result.RatioMeas;
          row["Current"] = result.Current;
          row["Angle"] = result.Angle;
          // Assigns the nullable itself rather than .Value; a non-null float? boxes to a plain
          // float, so the stored value is the same as in the branches above.
          if (result.UTestAct.HasValue)
            row["UTestAct"] = result.UTestAct;
          else
            row["UTestAct"] = float.NaN;
          row["VectorGroupsId"] = result.VectorGroupId;
          row["SetupTapsId"] = result.SetupTapId;
          row["SetupTapsId1"] = result.SetupTapId1;
          row["TRHeaderId"] = result.TRHeaderId;
          row["Guid"] = result.Guid;
          row["LastChangeTime"] = result.LastChangeTime;

          tbl.Rows.Add(row);
        }
        // Written only after all rows are built, so a failing row assignment stops the save before
        // anything reaches the table.
        WriteToServer(connectionString, "TRResults", tbl);
      }
    }

    public static void BulkSaveWrResults(ICollection<WRResult> results)
    {
      using (var db = new ToolboxDatabaseEntities())
      {
        try
        {
          db.BulkInsert(results);
        }
        catch (BulkInsertProviderNotFoundException)
        {
          BulkSaveWrResults(db.Database.Connection.ConnectionString, results);
        }
      }
    }

    public static void BulkSaveWrResults(ToolboxDatabaseEntities context, ICollection<WRResult> results)
    {
      try
      {
        context.BulkInsert(results);
      }
      catch (BulkInsertProviderNotFoundException)
      {
        BulkSaveWrResults(context.Database.Connection.ConnectionString, results);
      }
    }

    /// <summary>
    /// Fallback path for WR results, used when BulkInsert has no provider; the target table is
    /// WRResults.
    /// </summary>
    public static void BulkSaveWrResults(string connectionString, ICollection<WRResult> results)
    {
      // The column set must match the WRResults table; only the temperature, RPreValue, RValue, I
      // and IRange columns allow null, so every other field must be set for each row.
      using (DataTable tbl = NewWrResultsTable)
      {
        foreach (WRResult result in results)
        {
          DataRow row = tbl.NewRow();
          row["Date"] = result.Date;
          row["TimeRel"] = result.TimeRel;
          row["Connect"] = result.Connect;
          // Unlike the TR path, a null optional value is simply not assigned, so the new row's
          // cell keeps its default DBNull instead of NaN.
          if (result.Temp1.HasValue)
            row["Temp1"] = result.Temp1.Value;
          if (result.Temp2.HasValue)
            row["Temp2"] = result.Temp2.Value;
          if (result.Temp3.HasValue)
            row["Temp3"] = result.Temp3.Value;
          if (result.Temp4.HasValue)
            row["Temp4"] = result.Temp4.Value;
          if (result.Temp5.HasValue)
            row["Temp5"] = result.Temp5.Value;
          if (result.Temp6.HasValue)
            row["Temp6"] = result.Temp6.Value;
          if (result.TempExt.HasValue)
            row["TempExt"] = result.TempExt.Value;
          if (result.RPreValue.HasValue)
            row["RPreValue"] = result.RPreValue.Value;
          if (result.RValue.HasValue)
            row["RValue"] = result.RValue.Value;
          row["R"] = result.R;
          if (result.I.HasValue)
            row["I"] = result.I.Value;
          if (result.IRange.HasValue)
            row["IRange"] = result.IRange.Value;
          row["WRHeaderId"] = result.WRHeaderId;
          row["SetupTapsId"] = result.SetupTapId;
          row["Guid"] = result.Guid;
          row["LastChangeTime"] = result.LastChangeTime;
          row["UUChannel"] = result.UUChannel;
          row["Phase"] = result.Phase;
          row["RPre"] = result.RPre;
          tbl.Rows.Add(row);
        }
        WriteToServer(connectionString, "WRResults", tbl);
      }
    }

    /// <summary>
    /// Builds a multi-line text: the exception message, a blank line, then for each failed entity a
    /// line "Entity: TypeName" followed by one line per property, e.g. Property "Name": The Name
    /// field is required.
    /// </summary>
    public static string GetValidationErrorMessage(this DbEntityValidationException exception)
    {
      var stringBuilder = new StringBuilder();
      stringBuilder.AppendLine(exception.Message);
      stringBuilder.AppendLine();

      foreach (var result in exception.EntityValidationErrors)
      {
        stringBuilder.AppendFormat(CultureInfo.InvariantCulture, "Entity: {0}", result.Entry.Entity.GetType().Name);
        stringBuilder.AppendLine();

        // Retrieve the fields in error for the class that failed validation
        foreach (var field in result.ValidationErrors)
        {
          stringBuilder.AppendFormat(CultureInfo.InvariantCulture, "Property \"{0}\": {1}", field.PropertyName, field.ErrorMessage);
          stringBuilder.AppendLine();
        }
      }

      return stringBuilder.ToString();
    }

    /// <summary>
    /// Runs the context's validation and returns an empty string when there are no errors;
    /// otherwise it returns a localized header and a numbered block per entity with one " -" line
    /// per error message.
    /// </summary>
    public static string GetValidationErrorReport(this DbContext context)
    {
      var builder = new StringBuilder();
      var validationErrors = context.GetValidationErrors();

      if (validationErrors.Any())
      {
        builder.AppendLine(Messages.VALIDATION_ERRORS_FOUND_MESSAGE);

        for (int i = 0; i < validationErrors.Count(); i++)
        {
          var validationErrorEntity = validationErrors.ElementAt(i);
          // {0} receives the 1-based position i + 1 and {1} the entity's CLR type name, so the
          // first failing entity is reported as "1: ...".
          var entityReportItemFormat = "{0}: " + Messages.DB_ENTITY_NAME + " {1}";
          var entityName = validationErrorEntity.Entry.Entity.GetType().Name;

          builder.AppendLine(string.Format(CultureInfo.InvariantCulture, entityReportItemFormat, i + 1, entityName));

          foreach (var validationError in validationErrorEntity.ValidationErrors)
          {
            builder.AppendLine(" -" + validationError.ErrorMessage);
          }

          builder.AppendLine();
        }
      }

      // TrimEnd drops the blank line appended after the last entity block.
      return builder.ToString().TrimEnd();
    }

    private static void BackupLocalDatabase()
    {
      string destinationDirectory = DatabaseBackupDir;
      log.Info("Begin backup local database to " + destinationDirectory);

      // The return value is not needed: DirectoryInfo.Create throws if the folder cannot be made.
      _ = CheckBackupDir(destinationDirectory);

      var dataDir = new DirectoryInfo(AppDataDir);
      // Only the first top-level match is copied; if nothing matches, the method returns after
      // logging the start without creating a backup.
      FileInfo sdfFile = dataDir.GetFiles("ToolboxDatabase.*", SearchOption.TopDirectoryOnly).FirstOrDefault();
      if (sdfFile != null)
      {
        log.Info("Database file found, starting backup...");
        // hh is the 12-hour clock, so tt (AM/PM under the invariant culture) keeps morning and
        // afternoon apart, e.g. 14:05:09 gives "02-05-09-PM"; two backups in the same second get
        // the same name.
        string fileName = Path.Combine(destinationDirectory, string.Format(CultureInfo.InvariantCulture, "db-{0:yyyy-MM-dd_hh-mm-ss-tt}.bck", DateTime.Now));
        // FileInfo.CopyTo without overwrite throws IOException if the target exists, so an earlier
        // backup with the same timestamp is removed first.
        if (File.Exists(fileName))
          File.Delete(fileName);
        sdfFile.CopyTo(fileName);
        // A copy that left no file at the target is treated as fatal and reported with
        // FileNotFoundException carrying the target path.
        if (!File.Exists(fileName))
        {
          string message = "Database backup file could not be found." + Environment.NewLine + "Database backup failed!";
          log.Fatal(message);
          throw new FileNotFoundException(message, fileName);
        }

        log.Info("Database backup successful.");
      }
    }

    private static bool CheckBackupDir(string backupDirectory)
    {
      var di = new DirectoryInfo(backupDirectory);
      if (!di.Exists)
      {
        log.Info("Create backup directory...");
        di.Create();
      }
      else
      {
        log.Info("Database backup directory already exist OK");
      }
      // DirectoryInfo caches the Exists state from its first check; Refresh re-reads it so the
      // returned value reflects the folder after Create.
      di.Refresh();
      return di.Exists;
    }

#pragma warning disable CA1801 // Review unused parameters
    private static void BackupRemoteDatabase(string connectionString = null)
#pragma warning restore CA1801 // Review unused parameters
    {
    }

    private static void WriteToServer(string connectionString, string destinationTableName, DataTable table)
    {
      // The bulk copy is opened from the connection string and disposed after the single write;
      // DestinationTableName must be set before WriteToServer.
      using (var bulkCopy = new SqlCeBulkCopy(connectionString))
      {
        bulkCopy.DestinationTableName = destinationTableName;
        bulkCopy.WriteToServer(table);
      }
    }

#pragma warning disable IDE0051 // Remove unused private members
    private static string GetDefaultConnectionString()
#pragma warning restore IDE0051 // Remove unused private members
    {
      using (var db = new ToolboxDatabaseEntities())
      {
        return db.Database.Connection.ConnectionString;
      }
    }

#pragma warning disable IDE0051 // Remove unused private members
    private static string GetDefaultDatabaseName(string connectionString)
#pragma warning restore IDE0051 // Remove unused private members
    {
      using (var db = new ToolboxDatabaseEntities(connectionString))
      {
        return db.Database.Connection.Database;
      }
    }
  }
}
