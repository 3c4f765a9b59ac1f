/*
 * Holds a folder path that is set through the write-only TransformerFolderSET and read through the
 * virtual TransformerFolder. The two file-listing methods search whatever folder that property
 * returns, so a subclass override redirects them.
 */
using System;
using System.IO;

namespace Peldetix.DataAdapter
{
    public class TransformerBase
    {
        public const string STR_TEMPLATE = "Template";
        string _TransformerFolder = string.Empty;

        public bool UnsafeData { get; set; }

        [Obsolete("use TransformerFolderSET", true)]
        public string RenameTransformerFolder { set { _TransformerFolder = value; } }

        public virtual string TransformerFolder
        {
            get
            {
                return _TransformerFolder;
            }
        }

        public string[] GetXMLFilesMeasurement()
        {
            // The pattern takes names such as TC_001M.xml, and the folder must be set first, since
            // Directory.GetFiles rejects an empty path.
            return Directory.GetFiles(TransformerFolder, "TC_*M.xml");
        }

        public string[] GetXMLFilesTrafoCheck()
        {
            return Directory.GetFiles(TransformerFolder, "TC_*H.xml");
        }



        /// <summary>
        /// Reads the field directly, so overrides of TransformerFolder do not change what it
        /// returns.
        /// </summary>
        public string TransformerFolder2 { get { return _TransformerFolder; } }

        public string TransformerFolderSET { set { _TransformerFolder = value; } }

        /// <summary>
        /// Subclasses must override this, because the base version always throws.
        /// </summary>
        public virtual bool isTemplate() {
            throw new NotSupportedException();
        }

    }
}
