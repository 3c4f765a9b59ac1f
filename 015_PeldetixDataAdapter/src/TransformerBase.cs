/*
 * Holds a transformer's data folder and finds its XML files there. The path is written through
 * TransformerFolderSET and read through the virtual TransformerFolder, which the file searches
 * use, so a subclass overriding that getter redirects them. TransformerFolder2 reads the field
 * directly. isTemplate has to be overridden, since the base version throws.
 */
using System;
using System.IO;

namespace Peldetix.DataAdapter
{
    public class TransformerBase
    {
        public const string STR_TEMPLATE = "Template";

        public TransformerBase()
        {
        }

      
        private string _TransformerFolder = string.Empty;

        [Obsolete("use TransformerFolderSET", true)]
        public string RenameTransformerFolder
        {
            set { _TransformerFolder = value; }
        }

        public virtual string TransformerFolder
        {
            get { return _TransformerFolder; }
        }
        public string TransformerFolder2
        {
            get{ return _TransformerFolder; }
        }
        /// <summary>
        /// The only usable way to set the folder: code that uses the obsolete setter above fails to
        /// compile, because it is marked as an error.
        /// </summary>
        public string TransformerFolderSET {
            set {
                _TransformerFolder = value;
            }
        }

        public bool UnsafeData { get; set; } = false;

        public string[] GetXMLFilesMeasurement()
        {
            return Directory.GetFiles(TransformerFolder, "TC_*M.xml");
        }
        public string[] GetXMLFilesTrafoCheck()
        {
            return Directory.GetFiles(TransformerFolder, "TC_*H.xml");
        }
        public virtual bool isTemplate()
        {
            throw new NotSupportedException();
        }
    }
}
