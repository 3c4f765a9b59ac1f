using System;

namespace Peldetix.Device.Driver.CTxx.Format
{
    /// <summary>
    /// Anzeigetext eines Aufzählungswertes (z.B. eMeasuremode.Single = "Single Shot").
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class GenDispayValueAttribute : Attribute
    {
        public GenDispayValueAttribute(string value)
        {
            Value = value;
        }

        public string Value { get; private set; }
    }
}
