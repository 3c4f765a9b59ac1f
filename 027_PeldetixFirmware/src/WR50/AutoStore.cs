using System;
using Peldetix.Library.CE;
using System.IO;
using Peldetix.DataAdapter;
using System.Text;
using System.Collections.Generic;

namespace Peldetix.Firmware.WR50
{
	/// <summary>
	/// Buffers measurement rows in memory and appends them to one file; the header is written only
	/// when the file does not yet exist.
	/// </summary>
	static class AutoStore
	{
		const string Separator = ";";

		public static string Filename;
		private static string RootDir;
        private static string PathDir;

		public static bool Successfull = false;
		public static bool AutoSafeOn = false;
		public static bool boolSaved = false;

		private static MemoryStream msHeader;
		private static MemoryStream msDetail;


        private static Transformer _trafo;
        private static List<DataAdapter.TrafoProfilStructure.WRHeaderRow> lstwrheader;
        // Keep it alive while Saving or when it was saved periodically
        private static int LastTicksSaved = 0;

        #region "WriteHeader2"
        public static void WriteHeader2(string FileName, Transformer trafo, DataAdapter.TrafoProfilStructure.WRHeaderRow WrHeader)
        {
            // An empty file name turns autosave off, so later WriteDetailRow2 calls only report
            // failure.
            if (string.IsNullOrEmpty(FileName))
            {
                AutoSafeOn = false;
                Successfull = false;
                return;
            }

            _trafo = trafo;
            if (lstwrheader == null) { lstwrheader = new List<TrafoProfilStructure.WRHeaderRow>(); }
            lstwrheader.Clear();
            lstwrheader.Add(WrHeader);

            // The root dir for Smartphones is Device, which is not a valid path
            // On the device the file lies on a drive ("\USB HD\..."), whose root folder must
            // exist; a path that does not start with a backslash (desktop) needs its own folder.
            if (FileName.StartsWith("\\"))
                RootDir = "\\" + FileName.Split('\\')[1];
            else
                RootDir = Path.GetDirectoryName(FileName);

            // Extract path
            PathDir = Path.GetDirectoryName(FileName);
            Filename = FileName;
            AutoSafeOn = true;
            msHeader = new MemoryStream();
            msDetail = new MemoryStream();
            // The header is rendered once into memory and copied to disk on each write that
            // creates the file.
            msHeader.Position = 0;
            StreamWriter sw = new StreamWriter(msHeader);
            // HRT12 Export
            ResultProfil.ExportOldFormatWRHeader(sw, trafo, lstwrheader, null, Separator);
            ResultProfil.ExportOldFormatWRResult(sw,  trafo, lstwrheader, null, Separator);

            // Do not close sw, msHeader is properly positioned at the end of the stream
            sw.Flush();
            msHeader.Position = 0; // rewind stream, will be used to write to drive
            // Zero forces the first WriteDetailRow2 with rows to flush immediately, since
            // TickCount is well past 30000.
            LastTicksSaved = 0;
        }
        #endregion

        #region "WriteFile"
        public static void WriteFile()
        {
            // Check
            if (!Directory.Exists(RootDir)) { throw new DirectoryNotFoundException(); }
            if (!Directory.Exists(PathDir))
            {
                FileSystem.CheckAndCreateTransformerFolder(PathDir);
            }
            // Write to file
            bool createnewFile = !File.Exists(Filename);
            using (StreamWriter fileStream = new StreamWriter(Filename, true, Encoding.Default))
            {
                // The header we only need to write if the file does not exist
                
                if (createnewFile)
                {
                    // The StreamReader disposal closes msHeader, so only one new-file write can
                    // use the header per WriteHeader2 call.
                    msHeader.Position = 0;
                    using (StreamReader sr = new StreamReader(msHeader))
                    {
                        fileStream.Write(sr.ReadToEnd());
                        sr.Close();  
                    }
                }

                // Write all buffered entries. We don't want any other thread,
                // especially the one that appends new entries, to modify
                // memoryStream while we're writing from there. Thus it's
                // protected by a monitor
                lock (mutex)
                {
                    msDetail.Position = 0;
                    // The reader is not disposed, so msDetail stays open and keeps its rows
                    // if writing to the file fails.
                    StreamReader sr = new StreamReader(msDetail);
                    fileStream.Write(sr.ReadToEnd());
                    fileStream.Flush();
                    // A fresh stream replaces the flushed one so rows are never written twice.
                    msDetail = new MemoryStream();
                } // lock

                // Close happens automatically at the end of the using-statement

                // HRT12
                boolSaved = true;
            }
            // TickCount wraps after about 24.9 days; the 30000 ms comparison then relies on
            // integer subtraction wrapping too.
            LastTicksSaved = Environment.TickCount;
        }
        #endregion

        #region "WriteDetailRow2"
        public static void WriteDetailRow2(IList<DataAdapter.TrafoProfilStructure.WRResultsRow> rows)
        {
            // Without a prior successful WriteHeader2 nothing is buffered and Successfull is
            // false.
            if (AutoSafeOn)
            {
                try
                {
                    // Null indicates that we should only write the buffer to file
                    if (rows != null)
                    {
                        lock (mutex)
                        {
                            StreamWriter sw = new StreamWriter(msDetail);
                            // HRT12 Export
                            ResultProfil.ExportOldFormatWRResult(sw, _trafo, null, rows, Separator);
                            // Do not close sw, we would also dispose msDetail which in turn
                            // would be fatal when writing new data, because msDetail would no longer
                            // exist.
                            // Append to stream
                            sw.Flush();
                        } // lock
                    } // if

                    // Every 30 secs we check wether to write the buffer to the file
                    // or when we want to stop, rows is null and we issue the final write command from here
                    if (rows == null || (Environment.TickCount - LastTicksSaved) > 30000)
                    {
                        // Do not throw exception if root dir does not exist
                        if (Directory.Exists(RootDir))
                        {
                            WriteFile();
                        }
                    }
                    // We needn report every error
                    Successfull = true;
                }
                catch
                {
                    Successfull = false;
                }
            }
            else
            {
                Successfull = false;
            }
            return;

        }
        #endregion

        #region"mutex"
        // reused anywhere, because we need always the same refernce to the same object
        static object mutex = new object();
        #endregion


    }
}
