/*
 * Converts a file into lines for a text transfer: an "XFR0 name,size" header, one "XFR1" line of
 * Base64 per block of up to 1024 bytes, and a closing "XFR9". On the receiving side, XFer0Cmd,
 * XFer1Cmd and XFer9Cmd must be called in that order and share static writers and counters, so
 * only one transfer can be in progress at a time. Incoming bytes go to TmpXfer and are moved to
 * the destination name at XFer9 if the byte count matches the announced size. The receive methods
 * return 0 on success and 1 on any error.
 */
using System;
using System.Text;
using System.IO;
using System.Windows.Forms;


namespace Peldetix.DataAdapter.Misc
{
    public static class FileXFer
    {
        /// <summary>
        /// A path starting with a backslash is rooted at the current drive of the process.
        /// </summary>
        public static string TmpXfer = @"\TmpXfr.tmp";

        public static string[] ConvertFileToXFR(string FileName, string FileNameSent)
        {
            FileInfo fi = new FileInfo(FileName);

            using (StreamReader sr = new StreamReader(FileName))
            {
                return ConvertFileToXFR(sr, fi.Length, FileNameSent);
            }
        }

        public static string[] ConvertFileToXFR(StreamReader sr, long FileSize, string FileNameSent)
        {
            long bytesRead = 0;
            int lineCnt = 0;
            // One line per started 1024-byte block plus header and terminator. Example: 2500 bytes
            // gives (2500 + 1023) / 1024 = 3 data lines and 5 lines in all.
            string[] Content = new string[(FileSize + 1023) / 1024 + 2];

            Content[lineCnt++] = string.Format("XFR0 {0},{1}\r\n", FileNameSent, FileSize);
            
            // Reads raw bytes from the reader's underlying stream, so no text decoding takes
            // place. Disposing the BinaryReader also closes that stream.
            using( System.IO.BinaryReader br = new System.IO.BinaryReader( sr.BaseStream))
            {
                while (true)
                {
                    byte[] data = br.ReadBytes(1024);
                    bytesRead += data.Length;

                    if (data.Length == 0)
                        break;

                    string line = "XFR1 " + Convert.ToBase64String(data);
                    Content[lineCnt++] = line;
                }
            }

            Content[lineCnt++] = string.Format("XFR9");

            // Checked after all lines are built, so a file whose length changed during reading
            // throws instead of being sent.
            if (bytesRead != FileSize)
                throw( new Exception("Could not read all bytes"));

            return Content;   
        }


        /// <summary>
        /// Shared by all XFer*Cmd calls; Filesize of -1 turns off the size check in XFer9Cmd.
        /// </summary>
        public static int Filesize;
        public static int actFileSize;
        public static string DestFileName;
        static BinaryWriter bw;
        static StreamWriter sw; 

        public static int XFer0Cmd(string destFileName, string  FileSize)
        {
            try
            {
                Filesize = -1;
                // An empty size string leaves Filesize at -1; a string that is not a number makes
                // Convert.ToInt32 throw, and the method returns 1.
                if (FileSize.Length > 0)
                    Filesize = Convert.ToInt32(FileSize); 

                actFileSize = 0;

                DestFileName = destFileName;

                // Writers left from an unfinished transfer are closed before the temporary file is
                // deleted and reopened.
                if (bw != null)
                    bw.Close();

                if (sw != null)
                    sw.Close();



                if (File.Exists( TmpXfer))
                    File.Delete(TmpXfer); 

                sw = new StreamWriter(TmpXfer , false);
                // The encoding affects only string writes; Write(byte[]) stores the bytes
                // unchanged.
                bw = new BinaryWriter(sw.BaseStream, System.Text.Encoding.Default);

            }
            catch
            {
                return 1;
            }
            return 0;
        }

        public static int XFer1Cmd(string data)
        {
            try
            {
                // Invalid Base64 returns 1 and writes nothing for this line. If XFer0Cmd has not
                // run, bw is null and the call also returns 1.
                byte[] bytes = Convert.FromBase64String(data);

                bw.Write(bytes);
                actFileSize += bytes.Length;
            }
            catch
            {
                return 1;
            }
            return 0;
        }

        /// <returns>
        ///	0 on success
        ///	1 on error</returns>
        public static int XFer9Cmd()
        {
            try
            {
                // Closing bw also closes the stream it shares with sw, so sw.Close below can then
                // find that stream already disposed.
                if (bw != null)
                    bw.Close();

				//sometimes exceptions occur
				try
				{
					if (sw != null)
						sw.Close();
				}
				catch (ObjectDisposedException)
				{ }

                bw = null;
                sw = null;


                // On a size mismatch the temporary file stays in place and the destination is not
                // touched.
                if ((Filesize >= 0) && (Filesize != actFileSize))
                    return 1; 


                // Any existing destination is deleted first, because File.Move fails when the
                // target file already exists.
                if (File.Exists(DestFileName))
                    File.Delete(DestFileName);

                File.Move(TmpXfer , DestFileName );
            }
            catch
            {
                return 1;
            }
            return 0;
        }

    }
}
