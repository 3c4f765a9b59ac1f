/*
 * Builds namespace-free XML documents from the files in a data folder, each wrapped in a Structure
 * root. The sources are profile records from every profil.xml below a directory, transformer
 * checks from *H.xml files that match a profile id, and measurement headers from *M.xml files that
 * match a check id. GetElements finds elements in a file's root namespace, and RemoveAllNamespaces
 * rebuilds elements under their local names. GetGuiCompatibleElements turns comma-separated header
 * rows into one child element per column. Each public builder throws DirectoryNotFoundException
 * when the folder is missing.
 */
namespace Peldetix.Toolbox.Library.Helpers
{
    #region Type Definitions

    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;

    #endregion

    public static class XmlFileHandler
    {
        #region Methods

        public static XDocument GetXmlProfileFiles(string path)
        {
            var directory = new DirectoryInfo(path);
            if (!directory.Exists)
            {
                throw new DirectoryNotFoundException(string.Format(CultureInfo.InvariantCulture, "Directory '{0}' could not be found.", path));
            }

            var xmlDocument = new XDocument(new XDeclaration("1.0", "utf-8", "yes"));
            var rootElement = new XElement("Structure");
            AddXmlProfileElements(path, rootElement);
            var result = RemoveAllNamespaces(rootElement);
            xmlDocument.Add(result);
            return xmlDocument;
        }

        private static void AddXmlProfileElements(string path, XElement parentElement)
        {
            // Subdirectories are walked first and recursively, so deeper profiles come before the
            // current folder's own in the result.
            foreach (var i in Directory.GetDirectories(path))
            {
                AddXmlProfileElements(i, parentElement);
            }

            foreach (var i in Directory.GetFiles(path, "profil.xml"))
            {
                foreach (var element in GetElements(i, "Profiles"))
                {
                    // Each Profiles element gets a Filename child with the absolute path of its
                    // file before it is added.
                    element.Add(new XElement("Filename", Path.GetFullPath(i)));
                    parentElement.Add(element);
                }
            }
        }

        public static XDocument GetXmlTransformerChecksFiles(string path, string profileId)
        {
            var directory = new DirectoryInfo(path);
            if (!directory.Exists)
            {
                throw new DirectoryNotFoundException(string.Format(CultureInfo.InvariantCulture, "Directory '{0}' could not be found.", path));
            }

            var xmlDocument = new XDocument(new XDeclaration("1.0", "utf-8", "yes"));

            var parentElement = new XElement("Structure");

            // Only the top folder is searched here, unlike the recursive profile scan.
            foreach (var i in directory.GetFiles("*H.xml"))
            {
                foreach (var element in GetElements(i.FullName, "TrafoCheck"))
                {
                    // Each check needs a ProfilId child, since one without it makes Value throw
                    // NullReferenceException. The comparison is exact and case-sensitive.
                    if (RemoveAllNamespaces(element).Element("ProfilId").Value == profileId)
                    {
                        parentElement.Add(element);
                    }
                }
            }

            var result = RemoveAllNamespaces(parentElement);
            xmlDocument.Add(result);
            return xmlDocument;
        }

        public static XDocument GetXmlMeasurementHeaderFiles(string path, string trafoCheckId)
        {
            var directory = new DirectoryInfo(path);
            if (!directory.Exists)
            {
                throw new DirectoryNotFoundException(string.Format(CultureInfo.InvariantCulture, "Directory '{0}' could not be found.", path));
            }

            var xmlDocument = new XDocument(new XDeclaration("1.0", "utf-8", "yes"));

            var parentElement = new XElement("Structure");

            foreach (var i in directory.GetFiles("*M.xml"))
            {
                // The file is loaded once per header kind. Turn-ratio headers are kept as they
                // are, while the other three kinds are first flattened column by column.
                var turnRatioHeaders = GetElements(i.FullName, "TRHeader");
                var windingResistanceHeaders = GetElements(i.FullName, "WRHeader");
                var currentTransformerHeaders = GetElements(i.FullName, "CTHeader");
                var capoHeaders = GetElements(i.FullName, "CAPOHeader");

                var headerElements = new List<XElement>();
                headerElements.AddRange(turnRatioHeaders);
                headerElements.AddRange(GetGuiCompatibleElements(windingResistanceHeaders, "WRHeader"));
                headerElements.AddRange(GetGuiCompatibleElements(currentTransformerHeaders, "CTHeader"));
                headerElements.AddRange(GetGuiCompatibleElements(capoHeaders, "CAPOHeader"));

                foreach (var element in headerElements)
                {
                    // Flattened headers are matched on the first TrafoCheckId column they contain,
                    // so that column must appear in DATAROWHEADER.
                    if (RemoveAllNamespaces(element).Element("TrafoCheckId").Value == trafoCheckId)
                    {
                        parentElement.Add(element);
                    }
                }
            }
            
            var result = RemoveAllNamespaces(parentElement);
            xmlDocument.Add(result);
            return xmlDocument;
        }

        public static IEnumerable<XElement> GetElements(string path, string name)
        {
            var document = XDocument.Load(path);
            // Only elements in the root's own namespace are found, so same-named elements in
            // another namespace are skipped.
            var ns = document.Root.Name.Namespace;
            var element = XName.Get(name, ns.NamespaceName);
            return document.Root.Descendants(element);
        }

        public static XElement RemoveAllNamespaces(XElement xmlDocument)
        {
            // A leaf keeps its text and its attributes, copied unchanged. An element with children
            // keeps only the rebuilt children and drops its own attributes and text.
            if (!xmlDocument.HasElements)
            {
                var xElement = new XElement(xmlDocument.Name.LocalName) { Value = xmlDocument.Value };
                foreach (var attribute in xmlDocument.Attributes())
                    xElement.Add(attribute);
                return xElement;
            }
            return new XElement(xmlDocument.Name.LocalName, xmlDocument.Elements().Select(el => RemoveAllNamespaces(el)));
        }

        public static IEnumerable<XElement> GetGuiCompatibleElements(IEnumerable<XElement> elements, string headerName)
        {
            var guiCompatibleElements = new List<XElement>();
            foreach (var header in elements)
            {
                var parsedHeaderElement = RemoveAllNamespaces(header);
                // A DATAROWHEADER of "TrafoCheckId,Phase,R" with a DATARROW of "17,A,0.5" yields
                // TrafoCheckId 17, Phase A and R 0.5 as children of one headerName element. Every
                // row adds to that same element. A row with fewer values than names throws
                // IndexOutOfRangeException, and a name that is not a valid XML name makes XElement
                // throw.
                var parsedDataRowHeader = parsedHeaderElement.Element("DATAROWHEADER").Value.Split(',');
                var guiCompatibleHeader = new XElement(headerName);

                foreach (var dataRowValue in parsedHeaderElement.Elements("DATARROW"))
                {
                    var parsedDataRowValue = RemoveAllNamespaces(dataRowValue).Value.Split(',');
                    for (var i = 0; i < parsedDataRowHeader.Length; i++)
                    {
                        guiCompatibleHeader.Add(new XElement(parsedDataRowHeader[i], parsedDataRowValue[i]));
                    }
                }

                guiCompatibleElements.Add(guiCompatibleHeader);
            }
            return guiCompatibleElements;
        }
        #endregion
    }
}
