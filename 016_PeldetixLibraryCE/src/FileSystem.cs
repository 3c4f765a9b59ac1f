using System;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;

namespace Peldetix.Library.CE
{
	/// <summary>
	/// Contains functionalities for filesystem operations
	/// </summary>
	public class FileSystem
	{
        [DllImport("coredll", EntryPoint = "GetFileVersionInfo")]
        private static extern bool GetFileVersionInfo(string filename, uint handle, uint len, IntPtr buffer);

        [DllImport("coredll", EntryPoint = "GetFileVersionInfoSize")]
        private static extern uint GetFileVersionInfoSize(string filename,ref uint handle);

        [DllImport("coredll", EntryPoint = "VerQueryValue")]
        private static extern bool VerQueryValue(IntPtr buffer, string subblock, ref IntPtr blockbuffer, ref uint len);

        [DllImport("coredll", EntryPoint = "LocalAlloc")]
        private static extern IntPtr LocalAlloc(int flags, uint size);

        [DllImport("coredll", EntryPoint = "LocalFree")]
        private static extern void LocalFree(IntPtr ptr);

        [DllImport("coredll", EntryPoint = "CreateDirectory")]
        private static extern void CreateDirectory(String PathName, IntPtr ptr);    

		/// <summary>
		/// Check if a directory exists
		/// </summary>
		/// <param name="path">path to directory</param>
		/// <returns>true, false</returns>
		public static bool DirectoryExists(string path)
		{
			return System.IO.Directory.Exists(path);
		}

		/// <summary>
		/// Check if a file exists
		/// </summary>
		/// <param name="file">file name (path) to test</param>
		/// <returns>true, false</returns>
		public static bool FileExists(string file)
		{
			return System.IO.File.Exists(file);
		}

		/// <summary>
		/// Delete a file
		/// </summary>
		/// <param name="file">file name (path) to delete</param>
		/// <returns>true if no success, false if success</returns>
		public static bool FileDelete(string file)
		{
			// A missing file counts as success, so deleting the same path twice returns false both
			// times.
			try
			{
				if (System.IO.File.Exists(file))
				{
					System.IO.FileInfo f = new System.IO.FileInfo(file);
					// Clearing the attributes first lets File.Delete remove a read-only file,
					// which it would otherwise refuse with an exception.
					f.Attributes = System.IO.FileAttributes.Normal; // change attributes
					System.IO.File.Delete(file);
				}
			}
			catch
			{
                // The return value is inverted: true means the delete failed, false means it
                // succeeded or the file was not there.
                return true;
			}
            // File could be deleted
            return false;
		}

		/// <summary>
		/// Delete a group of files
		/// </summary>
		/// <param name="files">string array of files to delete</param>
		/// <returns>true if no success, false if success</returns>
		public static bool FileDelete(string[] files)
		{
			// Any failed file makes the result true, and a later success does not clear it; an
			// empty array returns false.
			bool ret = false;
			foreach(string file in files)
			{
				if (FileDelete(file))
				{
					ret = true;
				}
			}
			return ret;
		}

		/// <summary>
		/// Delete files using a wildcard (*)
		/// </summary>
		/// <param name="Folder">path to delete files from</param>
		/// <param name="Pattern">wildcard-string</param>
		/// <returns>true if no success, false if success</returns>
		public static bool FileDeletePattern(string Folder, string Pattern)
		{
			// Directory.GetFiles throws if the folder does not exist, and that exception is not
			// caught here.
			return FileDelete(System.IO.Directory.GetFiles(Folder, Pattern));
		}

		/// <summary>
		/// Move a file from one location to the other. If file exists, it will be overwritten
		/// </summary>
		/// <param name="from">current file name/path</param>
		/// <param name="to">new file name/path</param>
		public static void FileMove(string from, string to)
		{
			try
			{
				if (System.IO.File.Exists(from))
				{
					// The target is deleted before the move because File.Move throws when the
					// destination already exists.
					if (System.IO.File.Exists(to)) // if file exists, delete it
					{
						System.IO.File.Delete(to);
					}
					System.IO.File.Move(from, to); // move the file
				}
			}
			catch
			{
                // Any failure in the delete or the move only shows a message box; the caller gets
                // no result and the source stays where it was.
                Forms.MessageBox2.Show("Could not move file: " + from);
			}
		}

		/// <summary>
		/// Clear a directory. Recursively deletes all files and directories in the target path.
		/// </summary>
		/// <param name="path">path to directory</param>
		/// <returns>true if successful, false if failed</returns>
		public static bool ClearDirectory(string path)
		{
			// The folder at path is kept; only its contents are removed.
			try
			{
				foreach(string file in System.IO.Directory.GetFiles(path))
				{
					// The result of each file delete is ignored; a file that could not be removed
					// makes Directory.Delete below throw, which turns into a false return.
					FileDelete(file);
				}
				foreach(string dir in System.IO.Directory.GetDirectories(path))
				{
					// Subfolders are emptied first because Directory.Delete without recursion only
					// removes an empty folder.
					if (ClearDirectory(dir) == false)
					{
						return false;
					}
					System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(dir);
					// The read-only flag is cleared so the emptied folder itself can be deleted.
					di.Attributes = System.IO.FileAttributes.Normal;
					System.IO.Directory.Delete(dir);
				}
			}
			catch
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Iterate through a given directory and subdirectories and set Attribute-RW
		/// </summary>
		/// <param name="path">start path</param>
		/// <returns>true, false</returns>
		public static bool DirectoryAttributsRW(string path)
		{
			try
			{
				// A missing start folder returns false rather than throwing.
				if (System.IO.Directory.Exists(path) == false)
				{
					return false;
				}
				foreach(string file in System.IO.Directory.GetFiles(path))
				{
					System.IO.FileInfo fi = new System.IO.FileInfo(file);
					if ((fi.Attributes & System.IO.FileAttributes.ReadOnly) != 0)
					{
						// Setting Normal clears every attribute, not just ReadOnly, so hidden or
						// system flags on that file are dropped too.
						fi.Attributes = System.IO.FileAttributes.Normal;
					}
				}
				
				foreach(string dir in System.IO.Directory.GetDirectories(path))
				{
					// The first failing subfolder stops the walk, leaving later siblings
					// unchanged.
					if (DirectoryAttributsRW(dir) == false)
					{
						return false;
					}

					System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(dir);
					if ((di.Attributes & System.IO.FileAttributes.ReadOnly) != 0)
					{
						di.Attributes = System.IO.FileAttributes.Normal;
					}
				}

			}
			catch
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Copy a directory (recursively)
		/// </summary>
		/// <param name="sourcePath">path to source path</param>
		/// <param name="destinationPath">path to destination path</param>
		public static void CopyDirectory(String sourcePath, String destinationPath)
		{
			CopyDirectory(sourcePath, destinationPath, true);
		}

		/// <summary>
		/// Copy a directory (recursively)
		/// </summary>
		/// <param name="sourcePath">path to source path</param>
		/// <param name="destinationPath">path to destination path</param>
		/// <param name="overwrite">whether to overwrite existing directories</param>
		public static void CopyDirectory(string sourcePath, string destinationPath, bool overwrite)
		{
			// ensure trailing slash on the destinationPath
			if (destinationPath[destinationPath.Length - 1] != System.IO.Path.DirectorySeparatorChar)
			{
				// With the separator in place, a child name is appended by plain concatenation
				// below.
				destinationPath += System.IO.Path.DirectorySeparatorChar;
			}

			// if destination path doesn't exist try creating it
			if (!System.IO.Directory.Exists(destinationPath))
			{
				// Directory.CreateDirectory creates every missing parent level too.
				System.IO.Directory.CreateDirectory(destinationPath);
			}

			string[] currentFileOrDirName = Directory.GetFileSystemEntries(sourcePath);

			foreach (string file in currentFileOrDirName)
			{
				// GetFileSystemEntries returns files and folders together, so each entry is tested
				// to choose recursion or copy.
				if (System.IO.Directory.Exists(file))
				{
					CopyDirectory(file, destinationPath + System.IO.Path.GetFileName(file), overwrite);
				}
				else
				{
					string outputFile = destinationPath + System.IO.Path.GetFileName(file);
					// When overwrite is false an existing destination file makes File.Copy throw,
					// ending the whole copy partway through.
					System.IO.File.Copy(file, outputFile, overwrite);
				}
			}
		}

        /// <summary>
        /// BuildPath(params string[])
        /// usage: string f = FileSystem.BuildPath("\\temp","bla.txt");
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string BuildPath(params string[] path)
        {
            string s;
            switch (path.Length)
            {
                case 0:
                    // No parts give an empty path.
                    return "";
                case 1:
                    return path[0];
                case 2:
                    // Path.Combine returns the second part unchanged when it is rooted, so
                    // "\\temp" plus "\\bla.txt" gives "\\bla.txt".
                    return System.IO.Path.Combine(path[0], path[1]);
                case 3:
                    s = System.IO.Path.Combine(path[0], path[1]);
                    return System.IO.Path.Combine(s, path[2]);
                case 4:
                    s = System.IO.Path.Combine(path[0], path[1]);
                    s = System.IO.Path.Combine(s, path[2]);
                    return System.IO.Path.Combine(s, path[3]);
                default:
                    {
                        // Combining an empty first part yields the second part, so five or more
                        // parts fold left from the first element.
                        s = "";
                        foreach (string ss in path)
                        {
                            s = System.IO.Path.Combine(s, ss);
                        }
                        return s;
                    }
            }
        }



		/// <summary>
		/// copy a file if it is newer than another file
		/// </summary>
		/// <param name="fromfile">source file path+name of file</param>
		/// <param name="tofile">destination file path+name of file</param>
		/// <returns>true, false on error</returns>
		public static bool CopyFileIfNewer(string fromfile, string tofile)
		{
			// A missing source counts as an error (true), so callers see the same result as when
			// the copy fails.
			if (System.IO.File.Exists(fromfile) == false)
			{
                // creates problems in case no cef-file is transferred. Should be checked anyway inside the transformer source.
				return true;
			}
			try
			{
				if (System.IO.File.Exists(tofile) == false)
				{
					// This first copy sits inside the try, so a failure here returns true.
					System.IO.File.Copy(fromfile, tofile);
				}
				DateTime dtFrom = new System.IO.FileInfo(fromfile).LastWriteTime;
				DateTime dtTo = new System.IO.FileInfo(tofile).LastWriteTime;
				// Only a strictly newer source overwrites; equal timestamps leave the destination
				// as it is.
				if (dtFrom > dtTo)
				{
					System.IO.File.Copy(fromfile, tofile, true);
				}
			}
			catch
			{
				return true;
			}
			// As in FileDelete, false means success and true means an error.
			return false; // no errors
		}

        /// <summary>
        /// Retrun the versionnumber of a file
        /// </summary>
        /// <param name="fileName">name of the file</param>
        /// <returns></returns>
        public static Version GetFileVersion(string fileName)
        {
            uint zero = 0;
            // The size is 0 when the file has no version resource; LocalAlloc and the later reads
            // then find nothing and the result is 0.0.0.0.
            uint versionInfoSize = GetFileVersionInfoSize(fileName, ref zero);
            // Flag 0 asks for fixed memory, whose handle is the pointer used directly and
            // released with LocalFree below.
            IntPtr buffer = LocalAlloc(0, versionInfoSize);
            bool rc = GetFileVersionInfo(fileName, zero, versionInfoSize, buffer);

            UInt16 majorVersion = default(UInt16);
            UInt16 minorVersion = default(UInt16);
            UInt16 majorMinorVersion = default(UInt16);
            UInt16 minorMinorVersion = default(UInt16);

            if (rc)
            {
                uint len = 0;
                IntPtr block = System.IntPtr.Zero;
                // The "\\" sub-block is the root, whose fixed block holds the version numbers as
                // 16-bit halves.
                rc = VerQueryValue(buffer, "\\", ref block, ref len);
                if (rc)
                {
                    // Each 32-bit word stores the low half first, so offset 8 holds the minor and
                    // offset 10 the major number; 12 and 14 hold the build and revision parts.
                    minorVersion = (UInt16)Marshal.ReadInt16(block, 8);
                    majorVersion = (UInt16)Marshal.ReadInt16(block, 10);
                    minorMinorVersion = (UInt16)Marshal.ReadInt16(block, 12);
                    majorMinorVersion = (UInt16)Marshal.ReadInt16(block, 14);
                }
            }

            // The buffer is freed on every path, including when the version query fails.
            LocalFree(buffer);

            // Version rejects negative parts; the halves are read as unsigned, so one above 32767
            // stays positive.
            return new Version(majorVersion, minorVersion, majorMinorVersion, minorMinorVersion);
        }

        /// <summary>
        /// CheckAndCreateTransformerFolder
        /// usage:
        /// CheckAndCreateTransformerFolder("\\temp\\app\\backup");
        /// </summary>
        /// <param name="directory"></param>
        /// <returns></returns>
        public static bool CheckAndCreateTransformerFolder(string directory)
        {
            // trivialCheck
            if (Directory.Exists(directory))
                return true;
            // We are here cause the directory does not exists, if it went down our stack.
            // name would have changed to parent and wouldnt match.
            try
            {
                // CreateDirectoryRecursive throws for paths directly under the root, which is
                // caught and reported as false.
                CreateDirectoryRecursive(new DirectoryInfo(directory));
            }
            catch
            {
                return false;  // error exit
            }
            // The result is checked again because the native CreateDirectory reports no failure.
            return Directory.Exists(directory);
        }

        /// <summary>
        /// recursively create directory
        /// </summary>
        /// <param name="di"></param>
        private static void CreateDirectoryRecursive(DirectoryInfo di)
        {
            // Missing parents are made first, top down, since each level can only be created
            // inside an existing one.
            if (di.Parent.Exists == false)
                CreateDirectoryRecursive(di.Parent);  
  
            // Check for unlikely higher levels that shouldnt be checked manually.
            if (di.Parent.FullName == di.Root.FullName)
                throw new DirectoryNotFoundException();
 
            // The native call has no return value, so a failed creation goes unnoticed here.
            CreateDirectory(di.FullName, IntPtr.Zero);
        }

        /// <summary>
        /// Gibt TRUE zurück wenn die Dateien Inhaltlich gleich sind.
        /// </summary>
        /// <param name="file1"></param>
        /// <param name="file2"></param>
        /// <returns></returns>
        private bool FileCompare(string file1, string file2)
        //Gibt TRUE zurück wenn die Dateien Inhaltlich gleich sind. 
        {
            int file1byte;
            int file2byte;
            FileStream fs1;
            FileStream fs2;

            // Determine if the same file was referenced two times.
            if (file1 == file2)
            {
                // Return true to indicate that the files are the same.
                return true;
            }

            // Open the two files.
            fs1 = new FileStream(file1, FileMode.Open);
            // If this open throws, the first stream stays open.
            fs2 = new FileStream(file2, FileMode.Open);

            // Check the file sizes. If they are not the same, the files
            // are not the same.
            if (fs1.Length != fs2.Length)
            {
                // Close the file
                fs1.Close();
                fs2.Close();

                // Return false to indicate files are different
                return false;
            }

            // Read and compare a byte from each file until either a
            // non-matching set of bytes is found or until the end of
            // file1 is reached.
            do
            {
                // Read one byte from each file.
                file1byte = fs1.ReadByte();
                // When both reach the end the reads return -1, ending the loop as equal.
                file2byte = fs2.ReadByte();
            }
            while ((file1byte == file2byte) && (file1byte != -1));
            
            // Close the files.
            fs1.Close();
            fs2.Close();

            // Return the success of the comparison. "file1byte" is
            // equal to "file2byte" at this point only if the files are
            // the same.
            return ((file1byte - file2byte) == 0);
        }

        /// <summary>
        /// Prüft ob ein Ordner vorhanden wenn nicht existie=rt er wird angelegt
        /// </summary>
        /// <param name="Folder"></param>
        /// <returns></returns>
        public static bool CheckFolder(string Folder)
        {
            // Same result as CheckAndCreateTransformerFolder: true when the folder exists
            // afterwards.
            return (CheckAndCreateTransformerFolder(Folder));
        }

    }
}
