// Stand-in for CrystalDecisions.Shared (SAP Crystal Reports for .NET): the export formats and the
// parameter value collection the callers use.
using System.Collections.Generic;

namespace CrystalDecisions.Shared
{
    public enum ExportFormatType
    {
        CrystalReport,
        RichText,
        WordForWindows,
        Excel,
        PortableDocFormat,
        HTML40,
        Text,
        CharacterSeparatedValues,
        Xml
    }

    public abstract class ParameterValue
    {
    }

    public class ParameterDiscreteValue : ParameterValue
    {
        public object Value { get; set; }
    }

    public class ParameterValues : List<ParameterValue>
    {
    }
}
