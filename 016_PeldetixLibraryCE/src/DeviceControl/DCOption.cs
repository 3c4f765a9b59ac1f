/*
 * Models named on/off options that pack into one integer, with bit 14 (0x4000) acting as a
 * validity marker. DCOption holds one flag and its bit mask. DCOptionGroup keys options by name,
 * converts the whole set to and from an integer, and lists the names of active options.
 */
using System.Collections.Generic;
using System.Text;

namespace Peldetix.Library.CE.DeviceControl
{
    public class DCOption
    {
        public int Mask;
        public string Name;
        public bool Value { get; set; }
        public bool Hidden;
        public bool isSet() { return Value; }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="mask">Bit number ( #0 -> 1, #1 -> 2, #2 -> 4, #3 -> 8 ... )</param>
        /// <param name="Name">Name of Config</param>
        public DCOption(int mask, string Name) : this(mask, Name, false)
        {
        }
        public DCOption(int mask, string Name, bool Hidden)
        {
            Mask = 1 << mask;
            this.Name = Name;
            this.Hidden = Hidden;
        }
        public override string ToString()
        {
            return Value.ToString();
        }

    }
    public class DCOptionGroup : Dictionary<string, DCOption>
    {
        public bool Valid;
        /// <summary>
        /// These hide Dictionary.Add, so they run only when called through a DCOptionGroup
        /// reference; a duplicate name throws as Dictionary.Add does.
        /// </summary>
        new public void Add(string Name, int Mask)
        {
            Add(Name, Mask, false);
        }
        new public void Add(string Name, int Mask, bool Hidden)
        {
            base.Add(Name, new DCOption(Mask, Name, Hidden));
        }
        public int ConvertToInteger
        {
            get
            {
                // Bit 14 is always set on output, so options on bits 0 and 2 that are both set
                // give 0x4005. An option placed on bit 14 could not be told apart from this
                // marker.
                int rc = 0x4000;
                foreach (KeyValuePair<string, DCOption> kvp in this)
                {
                    if (kvp.Value.Value)
                    {
                        rc |= kvp.Value.Mask;
                    }
                }
                return rc;
            }
            set
            {
                // Valid reflects only bit 14; option values are taken from the integer whether or
                // not that bit is set.
                Valid = (value & 0x4000) != 0;
                foreach (KeyValuePair<string, DCOption> kvp in this)
                {
                    kvp.Value.Value = (value & kvp.Value.Mask) != 0;
                }
            }
        }
        /// <summary>
        /// Appends set option names, comma-separated, in the dictionary's enumeration order. No
        /// leading comma is added even if sb already holds text, and hidden options appear only
        /// when showHidden is true.
        /// </summary>
        public void ListAllActiveOptions(StringBuilder sb, bool showHidden)
        {
            bool first = true;
            foreach (KeyValuePair<string, DCOption> kvp in this)
            {
                if (kvp.Value.isSet())
                {
                    if (showHidden == true || kvp.Value.Hidden != true)
                    {
                        if (first == false)
                            sb.Append(",");
                        sb.Append(kvp.Key);
                        first = false;
                    }
                }
            }
        }
    }
}
