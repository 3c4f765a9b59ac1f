namespace Peldetix.Device.Driver.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.IO.Ports;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Xml.Linq;
    using Peldetix.Device.Driver.Common;


    /// <summary>
    /// Driver helpers.
    /// </summary>
    public static class DriverHelper
    {
        /// <summary>
        /// TrafoProfil XML namespace.
        /// </summary>
        public const string XmlTrafoProfileNamespace = "http://tempuri.org/TrafoProfilStructure.xsd";

        /// <summary>
        /// Valid XML definitions.
        /// </summary>
        public const string XmlDefinitionPattern = "<?xml version=\"1.0\" encoding=\"utf-8\"?>";

        /// <summary>
        /// Valid TrafoProfil root element start pattern.
        /// </summary>
        public const string XmlRootElementStartPattern = "<TrafoProfilStructure xmlns=\"http://tempuri.org/TrafoProfilStructure.xsd\">";

        /// <summary>
        /// Valid TrafoProfil root element end pattern.
        /// </summary>
        public const string XmlRootElementEndPattern = "</TrafoProfilStructure>";

        /// <summary>
        /// File recognition UTF-8 BOM character.
        /// </summary>
        public const char Utf8BomCharacter = '\uFEFF';

        /// <summary>
        /// Comma separator for string.Split.
        /// </summary>
        public static readonly char[] StringSeparatorComma = { ',' };

        /// <summary>
        /// Gets the peldetix x document.
        /// </summary>
        /// <value>The peldetix x document.</value>
        public static XDocument PeldetixXDocument => new XDocument(new XDeclaration("1.0", "utf-8", "yes"));

        /// <summary>
        /// Gets the peldetix x document namespace.
        /// </summary>
        /// <value>The peldetix x document namespace.</value>
        public static XNamespace PeldetixXDocumentNamespace => XNamespace.Get(XmlTrafoProfileNamespace);

        /// <summary>
        /// Gets the peldetix x document root element.
        /// </summary>
        /// <value>The peldetix x document root element.</value>
        public static XElement PeldetixXDocumentRootElement =>
            new XElement(PeldetixXDocumentNamespace + "TrafoProfilStructure");

        /// <summary>
        /// Removes utf8 preamble marker file encoding marker character.
        /// BOM character shoud be removed to perform XML deserialization on utf-8 encoded
        /// XML input files.
        /// </summary>
        /// <param name="xmlData">String xml data for file read.</param>
        /// <returns>XML data formatted properly for XML reading (no preamble marker).</returns>
        public static string RemoveUtf8PreambleCharacter(string xmlData)
        {
            // Only leading BOM characters are stripped; a BOM later in the string stays. A null
            // input throws before any trimming.
            return xmlData.TrimStart(Utf8BomCharacter);
        }

        /// <summary>
        ///     Gets serial port names sorted (ascending) by COM port number.
        /// </summary>
        public static IEnumerable<string> SerialPortNames
        {
            get
            {
                // Matches a single digit, so only the first digit of the port name is used as the
                // sort key. For example "COM12" sorts by 1, next to "COM1", and ahead of "COM3".
                var regexpr = new Regex(@"[0-9]", RegexOptions.Compiled);
                var sortByPortNumber = new Func<string, int>(
                    p =>
                        {
                            var match = regexpr.Match(p);
                            if (!match.Success)
                            {
                                // Names without any digit get key 0, so they sort ahead of every
                                // numbered port.
                                return 0;
                            }

                            return int.Parse(match.Value, CultureInfo.InvariantCulture);
                        });

                // OrderBy is a stable sort, so ports with the same key keep the order that
                // GetPortNames returned.
                return SerialPort.GetPortNames().OrderBy(p => sortByPortNumber(p)).AsEnumerable();
            }
        }

        /// <summary>
        ///     Converts input string to date time format used in driver environment. Input date format is asumed to be
        ///     'Invariant culture' date/time format.
        /// </summary>
        /// <param name="dateExpression">Date time expression.</param>
        /// <returns>Formated date string.</returns>
        public static string FormatFilterDateString(string dateExpression)
        {
            // The output always has seven fractional-second digits, for example
            // "2020-01-02T03:04:05.0000000". Input that cannot be parsed throws FormatException.
            return
                DateTime.Parse(dateExpression, CultureInfo.InvariantCulture)
                    .ToString("yyyy-MM-ddTHH:mm:ss.fffffff", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Removes redundant xml definition from input xml string. Unnecessary xml pattenrs are:
        /// - XmlDefinitionPattern;
        /// - XmlRootElementStartPattern;
        /// - XmlRootElementEndPattern.
        /// </summary>
        /// <param name="xmlString">Valid xml string to be pastprocessed.</param>
        /// <returns>Processed xml string.</returns>
        public static string RemoveRedundantXmlDefinition(string xmlString)
        {
            // Every occurrence of each pattern is removed, not just the first. The match is exact
            // and ordinal, so a declaration or root tag that differs in quotes, spacing or
            // attributes is left in place, and the result would then hold two of them.
            var formattedString =
                xmlString.Replace(XmlDefinitionPattern, string.Empty)
                .Replace(XmlRootElementStartPattern, string.Empty)
                .Replace(XmlRootElementEndPattern, string.Empty);

            var sb = new StringBuilder();
            // The wrapper is rebuilt in this order (declaration, root start, body, root end), so
            // the body always sits inside exactly one root element.
            sb.AppendLine(XmlDefinitionPattern);
            sb.AppendLine(XmlRootElementStartPattern);
            sb.AppendLine(formattedString);
            sb.AppendLine(XmlRootElementEndPattern);

            return sb.ToString();
        }

        /// <summary>
        /// Merge multiple xml strings into one combined string.
        /// </summary>
        /// <param name="xmls">Xml strings to be merged.</param>
        /// <returns>Combined xml string.</returns>
        public static string MergeXml(params string[] xmls)
        {
            return MergeXmls(xmls);
        }

        /// <summary>
        /// Merge multiple xml strings into one combined string.
        /// </summary>
        /// <param name="xmls">Xml strings to be merged.</param>
        /// <returns>Combined xml string.</returns>
        public static string MergeXmls(IEnumerable<string> xmls)
        {
            if (xmls == null)
            {
                // A null sequence still returns a valid document with an empty root, so callers
                // never get null.
                var emptyDoc = PeldetixXDocument;
                emptyDoc.Add(PeldetixXDocumentRootElement);
                return emptyDoc.ToString();
            }

            // PeldetixXDocument and the root element are properties that build a new instance on
            // each read, so each merge starts from fresh objects.
            var resultDoc = PeldetixXDocument;
            resultDoc.Add(PeldetixXDocumentRootElement);

            foreach (var xml in xmls)
            {
                // Null and whitespace-only entries are skipped instead of failing the parse.
                if (!string.IsNullOrWhiteSpace(xml))
                {
                    // Only the children of each input root are copied; attributes on the input
                    // roots are dropped. Each input must parse as XML or XDocument.Parse throws.
                    // Children keep their own namespaces, so inputs that use a different namespace
                    // are not rewritten into the TrafoProfil namespace.
                    var xmlElements = XDocument.Parse(xml).Root.Elements();
                    resultDoc.Root.Add(xmlElements);
                }
            }

            return resultDoc.ToString();
        }

        /// <summary>
        /// Gets inner serial number as valid integer value.
        /// </summary>
        /// <param name="arg">Valid string argument.</param>
        /// <returns>Valid integer serial number value.</returns>
        public static int GetValidSerialNumber(string arg)
        {
            // Every character that char.IsNumber accepts is concatenated, even across gaps, so
            // "AB12-34" gives 1234. If no digit is found, or the digits exceed int range,
            // int.Parse throws.
            return
                int.Parse(
                    new string(
                        arg.Where(c => char.IsNumber(c)).ToArray()),
                    CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Checks if given serial numbers are equal. Comparison is done by extracting valid serial numbers.
        /// </summary>
        /// <param name="arg">Argument.</param>
        /// <param name="arg1">Argument to be compared.</param>
        /// <returns>True if serial values are equal; elsewhere false.</returns>
        public static bool SerialsAreEqual(string arg, string arg1)
        {
            // Both sides are reduced to digits only, so "SN0042" and "42" compare as equal because
            // leading zeros are lost.
            var devSerial1 = GetValidSerialNumber(arg);
            var devSerial2 = GetValidSerialNumber(arg1);

            return devSerial1 == devSerial2;
        }

        /// <summary>
        /// Checks if given serial numbers are equal. Comparison is done by extracting valid serial numbers.
        /// </summary>
        /// <param name="arg">Argument.</param>
        /// <param name="arg1">Argument to be compared.</param>
        /// <returns>True if serial values are equal; elsewhere false.</returns>
        public static bool SerialsAreEqual(string arg, int arg1)
        {
            return arg1 == GetValidSerialNumber(arg);
        }

        /// <summary>
        /// Gets the CheckNew command result. 
        /// Expected result format: 
        /// 'HGD,'process complete flag','profile ID','new check ID'.
        /// </summary>
        /// <param name="command">Executed command.</param>
        /// <param name="result">Answer result.</param>
        /// <param name="profileId">Parsed values for profile ID.</param>
        /// <param name="checkId">Parsed values for new check ID.</param>
        /// <returns>Valid parsed answer.</returns>
        public static bool GetCheckNewDataResult(string command, string result, out string profileId, out string checkId)
        {
            string tmp;
            return GetCheckNewDataResult(command, result, out profileId, out checkId, out tmp);
        }

        /// <summary>
        /// Gets the CheckNew command result. 
        /// Expected result format: 
        /// 'HGD,'process complete flag','profile ID','new check ID'.
        /// </summary>
        /// <param name="command">Executed command.</param>
        /// <param name="result">Answer result.</param>
        /// <param name="profileId">Parsed values for profile ID.</param>
        /// <param name="checkId">Parsed values for new check ID.</param>
        /// <param name="headerId">Parsed header ID.</param>
        /// <returns>Valid parsed answer.</returns>
        public static bool GetCheckNewDataResult(string command, string result, out string profileId, out string checkId, out string headerId)
        {
            headerId = null;
            profileId = null;
            checkId = null;

            // The prefix check ignores case. The answer must begin with the command text, or the
            // method returns false with every out value null.
            if (!string.IsNullOrEmpty(result) &&
                result.StartsWith(command, StringComparison.OrdinalIgnoreCase))
            {
                // Fields are taken by position, with no trimming: [1] is the completion flag, [2]
                // the profile ID, [3] the check ID and [4] the optional header ID.
                var parameters = result.Split(',');

                try
                {
                    // Any flag other than "0" or "1" falls through and returns false.
                    switch (parameters[1])
                    {
                        case "0":
                            {
                                return false;
                            }

                        case "1":
                            {
                                // If the flag is "1" but there are fewer than four fields, the
                                // index throws. It is caught below, but profileId may already be
                                // set when false is returned.
                                profileId = parameters[2];
                                checkId = parameters[3];
                                if (parameters.Length > 4)
                                {
                                    headerId = parameters[4];
                                }

                                return true;
                            }

                    }
                }
                catch (IndexOutOfRangeException)
                {
                }
            }

            return false;
        }

        /// <summary>
        /// Reads all multiple data from device.
        /// Intended usage is for multiple answers - e.g. after device reset
        /// Driver settemplate command.
        /// </summary>
        /// <param name="answer">Answer data.</param>
        /// <returns>Read mulitple data.</returns>
        public static string JoinMultipleAnswers(this ExecutionData answer)
        {
            // A null answer or an empty list both return an empty string and never null.
            if (answer?.MultipleAnswerList == null || answer.MultipleAnswerList.Count == 0)
            {
                return string.Empty;
            }

            // Answers are joined with no separator, so any boundaries between them must already be
            // in the answer text.
            return string.Join(string.Empty, answer.MultipleAnswerList);
        }
    }
}
