/*
 * Sends and receives a file as text commands. ConvertFileToXFR turns a file into an XFR0 header
 * with name and size, one XFR1 line of Base64 per 1024-byte chunk, and a closing XFR9. XFer0Cmd,
 * XFer1Cmd and XFer9Cmd rebuild such a file and must run in that order, because they share the
 * static writers, the byte counts and the destination name. Each of them returns 0 on success and
 * 1 on any caught failure.
 */
using System;
using System.IO;
using System.Text;
using Peldetix.Device.Driver;
using Peldetix.Device.Driver.Common;

namespace Peldetix.Device.Driver.Helpers.Ext
{
    public static class FileXFer
    {
        /// <summary>
        /// Collects decoded chunks; XFer9Cmd renames it to DestFileName only after the byte count
        /// checks out.
        /// </summary>
        public static string TmpXfer = @"\TmpXfr.tmp";
        public static int actFileSize = 0;
        public static string DestFileName;
        /// <summary>
        /// Size announced by XFer0Cmd; -1 means none was given, which turns off the size check in
        /// XFer9Cmd.
        /// </summary>
        public static int Filesize = 0;
        /// <summary>
        /// Both writers wrap the same file stream, which XFer0Cmd opens and XFer9Cmd closes.
        /// </summary>
        private static BinaryWriter bw = null;
        private static StreamWriter sw = null;

        public static string[] ConvertFileToXFR(string FileName, string FileNameSent)
        {
            FileInfo fi;
            fi = new FileInfo(FileName);
            using (StreamReader sr = new StreamReader(FileName))
            {
                return ConvertFileToXFR(sr, fi.Length, FileNameSent);
            }
        }

        /// <summary>
        /// Converts to XFer command list.
        /// </summary>
        /// <param name="sr"></param>
        /// <param name="FileSize"></param>
        /// <param name="FileNameSent"></param>
        /// <returns></returns>
        public static string[] ConvertFileToXFR(StreamReader sr, long FileSize, string FileNameSent)
        {
            long TotBytes = 0;
            int Cnt = 0;
            bool Terminate = false;

            //- pakecuju toto celu sekvenciu
            string[] CmdList = new string[(FileSize + 1023) / 1024 + 2];

            // The array holds the header, one entry per full or partial 1024-byte chunk, and the
            // trailer. For example 2500 bytes gives 2 + 3 = 5 used slots out of 5.
            CmdList[Cnt++] = string.Format("XFR0 {0},{1}\r\n", FileNameSent, FileSize);

            using (var binReader = new BinaryReader(sr.BaseStream))
            {
                while (Terminate == false)
                {
                    byte[] Bytes = binReader.ReadBytes(1024);
                    TotBytes += Bytes.Length;
                    // ReadBytes returns a short array for the last chunk and an empty one at end
                    // of stream, which ends the loop; an empty file gives a two-slot array with
                    // only header and trailer.
                    if (Bytes.Length == 0) break;

                    string strConvertedToBase = "" + Convert.ToBase64String(Bytes);
                    string CmdLine = @"XFR1 " + strConvertedToBase;
                    CmdList[Cnt++] = CmdLine;
                }
            }

            CmdList[Cnt++] = string.Format("XFR9");

            if (TotBytes != FileSize)
                throw new System.Exception("Could not read all bytes");

            return CmdList;
        }

        public static int XFer0Cmd(string destFileName, string FileSize)
        {
            try
            {
                Filesize = -1;
                // An empty size string leaves Filesize at -1; a non-numeric one throws, and the
                // method returns 1.
                if (FileSize.Length > 0) Filesize = Convert.ToInt32(FileSize);

                actFileSize = 0;

                DestFileName = destFileName;

                // Writers left over from an unfinished transfer are closed before the temporary
                // file is deleted, so it is not locked.
                if (bw != null) bw.Close();
                try
                {
                    // Closing bw already closes the shared stream, so closing sw may throw
                    // ObjectDisposedException, which is ignored.
                    if (sw != null) sw.Close();
                }
                catch (ObjectDisposedException)
                {
                }

                if (File.Exists(TmpXfer)) File.Delete(TmpXfer);

                sw = new StreamWriter(TmpXfer, false);
                bw = new BinaryWriter(sw.BaseStream, Encoding.Default);
            }
            catch
            {
                return 1;
            }
            return 0; //err = 0 - if OK
        }

        public static int XFer1Cmd(string data)
        {
            try
            {
                byte[] Bytes = Convert.FromBase64String(data);
                // Returns 1 if data is not valid Base64 or XFer0Cmd has not opened the writer.
                bw.Write(Bytes);
                actFileSize += Bytes.Length;
            }
            catch (Exception)
            {
                return 1;
            }
            return 0;
        }

        public static int XFer9Cmd()
        {
            try
            {
                if (bw != null) bw.Close();
                try
                {
                    if (sw != null) sw.Close();
                }
                catch (ObjectDisposedException)
                {
                }

                bw = null;
                sw = null;

                // On a mismatch the temporary file stays and the destination is left untouched.
                if (Filesize >= 0 && Filesize != actFileSize)
                {
                    return 1;
                }

                // File.Move does not overwrite, so an existing destination is deleted first.
                if (File.Exists(DestFileName)) File.Delete(DestFileName);
                File.Move(TmpXfer, DestFileName);
            }
            catch (Exception)
            {
                return 1;
            }
            return 0; //err = 0 - if OK
        }
    }
}
