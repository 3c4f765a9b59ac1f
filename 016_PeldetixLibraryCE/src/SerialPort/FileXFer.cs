/*
 * Receives a file through three command steps and builds the command lines needed to send one.
 * XFer0Cmd records the destination and expected size and removes any old temporary file. XFer1Cmd
 * base64-decodes each chunk and appends it to TmpXfr.tmp beside the destination. XFer9Cmd checks
 * the byte count and moves the temporary file over the destination. All state is static, so only
 * one transfer can run at a time, in the order 0, then any number of 1s, then 9. Each step returns
 * 0 on success and 1 on any exception.
 */
using System;
using System.IO;
using System.Text;

namespace Peldetix.Library.CE.SerialPort
{
    public static class FileXFer
    {
        /// <summary>
        /// Zwischendatei der Übertragung im Ordner der Zieldatei (auf dem Gerät z. B.
        /// \FlashDisk\TmpXfr.tmp), damit das abschliessende Move auf demselben Datenträger bleibt.
        /// </summary>
        private static string TmpXfer
        {
            get
            {
                // TmpXfer depends on DestFileName, so XFer0Cmd must run first. Without a directory
                // it falls back to the root "\".
                string dir = string.IsNullOrEmpty(DestFileName) ? null : Path.GetDirectoryName(DestFileName);
                return Path.Combine(string.IsNullOrEmpty(dir) ? @"\" : dir, "TmpXfr.tmp");
            }
        }
        /// <summary>
        /// -1 means the size is unknown, and XFer9Cmd then skips the check.
        /// </summary>
        static public int Filesize;
        public static string DestFileName;
        /// <summary>
        /// Counts the decoded bytes appended since XFer0Cmd.
        /// </summary>
        public static int actFileSize;


        public static int XFer0Cmd(string destFileName, string FileSize)
        {
            try
            {
                Filesize = -1;
                // An empty size string leaves -1. Non-numeric or null input throws, and the method
                // returns 1.
                if (FileSize.Length > 0)
                    Filesize = System.Convert.ToInt32(FileSize);
                actFileSize = 0;

                DestFileName = destFileName;

                // löschen falls vorhanden
                if (File.Exists(TmpXfer))
                    File.Delete(TmpXfer);
            }
            catch
            {
                return(1);
            }
            return (0);
        }

        public static int XFer1Cmd(String data)
        {
            try
            {
                byte[] buff = System.Convert.FromBase64String(data);

                // The file is opened and closed for each chunk, and Append extends what earlier
                // chunks wrote.
                using (FileStream fs = new FileStream(TmpXfer, FileMode.Append, FileAccess.Write))
                {
                    fs.Write(buff, 0, buff.Length);
                    actFileSize += buff.Length;
                }
            }
            catch
            {
                return(1);
            }
            return (0);
        }

        public static int XFer9Cmd()
        {
            try
            {
                if (Filesize >= 0)
                {
                    // On a mismatch the temporary file is left in place and the destination is
                    // unchanged.
                    if (Filesize != actFileSize)
                        return (1);
                }
                // File.Move does not overwrite, so an existing destination is deleted first.
                if (File.Exists(DestFileName))
                    File.Delete(DestFileName);
                File.Move(TmpXfer, DestFileName);
            }
            catch
            {
                return (1);
            }
            return (0);
        }



        public static string[] ConvertFileToXFR(string FileName, string FileNameSent)
        {
            // get size
                System.IO.FileInfo fi = new FileInfo(FileName);
            long Size = fi.Length;

            long bytestransfered = 0;      // counter

            // string array
            int i = 0;
            // One slot per started 1024-byte block, plus XFR0 and XFR9. For example, 2500 bytes
            // gives 3+2=5 slots, and an empty file gives 2.
            string[] datasent = new string[(Size + 1023) / 1024 + 2];

            // Only this line carries a CRLF. The XFR1 and XFR9 lines are returned without one.
            datasent[i++] = String.Format("XFR0 {0},{1}\r\n", FileNameSent, Size);

            // The StreamReader is used only for its base stream, so the BinaryReader reads raw
            // bytes.
            using (StreamReader sr = new StreamReader(FileName))
            {
                using (BinaryReader br = new BinaryReader(sr.BaseStream))
                {
                    do
                    {
                        // Read Binary
                        byte[] buff = br.ReadBytes(1024);
                        bytestransfered += buff.Length;
                        // nothing more to read
                        if (buff.Length == 0)
                            break;
                        // write to cmd
                        string datastr = "XFR1 " + System.Convert.ToBase64String(buff);
                        datasent[i++] = datastr;
                    }
                    while (true);
                }
            }
            datasent[i++] = String.Format("XFR9");

            //check size
            if (bytestransfered != Size)
                throw new Exception("Could not read all bytes");

            return (datasent);
        }
    }

}
