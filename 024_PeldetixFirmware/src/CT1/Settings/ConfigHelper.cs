/*
 * Provides typed wrappers for configuration entries. Four classes store an enum in an integer
 * CfgInt32 entry and expose it through an enum-typed Value, which falls back to the entry's
 * default whenever the stored or assigned integer is not a member of the enum. CfgUser is a float
 * entry whose value lives wherever its ValueGet and ValueSet delegates point. A second CfgFloat
 * holds its last good value as a fallback.
 */
using Peldetix.Library.CE.Settings;
using Peldetix.Firmware.BaseBoards;
using Peldetix.Library.CE.Mathematics;
using System;

namespace Peldetix.Firmware.CT1.Settings
{
    public class ConfigHelper
    {
        /// <summary>
        /// Wraps a CfgInt32 so that callers see Config.eNormalizeType; the enum default is stored
        /// as its integer value. The three classes below repeat the same pattern for other enums.
        /// </summary>
        public class Cfg_eNormalizeType : CfgInt32
        {
            public Cfg_eNormalizeType(string Key, Config.eNormalizeType defaultValue)
                : base(Key, (int)defaultValue)
            {
            }

            /// <summary>
            /// The getter checks the stored integer with Enum.IsDefined. An integer with no
            /// matching member, or an exception while reading it, resets the entry with SetDefault
            /// and returns the default. The setter stores only defined members, so a cast integer
            /// that matches no member resets the entry to its default instead of being stored.
            /// </summary>
            public Config.eNormalizeType Value
            {
                get
                {
                    try
                    {
                        if (Enum.IsDefined(typeof(Config.eNormalizeType), base.Value))
                        {
                            return (Config.eNormalizeType)base.Value;
                        }
                    }
                    catch
                    {
                    }
                    SetDefault();
                    return (Config.eNormalizeType)base.Value;
                }
                set
                {
                    if (Enum.IsDefined(typeof(Config.eNormalizeType), value))
                    {
                        base.Value = (int)value;
                    }
                    else
                    {
                        SetDefault();
                    }
                }
            }
        }

        public class Cfg_eMeasureMode : CfgInt32
        {
            public Cfg_eMeasureMode(string Key, Config.eMeasureMode defaultValue)
                : base(Key, (int)defaultValue)
            {
            }

            public Config.eMeasureMode Value
            {
                get
                {
                    try
                    {
                        if (Enum.IsDefined(typeof(Config.eMeasureMode), base.Value))
                        {
                            return (Config.eMeasureMode)base.Value;
                        }
                    }
                    catch
                    {
                    }
                    SetDefault();
                    return (Config.eMeasureMode)base.Value;
                }
                set
                {
                    if (Enum.IsDefined(typeof(Config.eMeasureMode), value))
                    {
                        base.Value = (int)value;
                    }
                    else
                    {
                        SetDefault();
                    }
                }
            }
        }

        public class Cfg_ePrintSelection : CfgInt32
        {
            public Cfg_ePrintSelection(string Key, Config.ePrintSelection defaultValue)
                : base(Key, (int)defaultValue)
            {
            }

            public Config.ePrintSelection Value
            {
                get
                {
                    try
                    {
                        if (Enum.IsDefined(typeof(Config.ePrintSelection), base.Value))
                        {
                            return (Config.ePrintSelection)base.Value;
                        }
                    }
                    catch
                    {
                    }
                    SetDefault();
                    return (Config.ePrintSelection)base.Value;
                }
                set
                {
                    if (Enum.IsDefined(typeof(Config.ePrintSelection), value))
                    {
                        base.Value = (int)value;
                    }
                    else
                    {
                        SetDefault();
                    }
                }
            }
        }

        public class Cfg_ePrintType : CfgInt32
        {
            public Cfg_ePrintType(string Key, Config.ePrintType defaultValue)
                : base(Key, (int)defaultValue)
            {
            }

            public Config.ePrintType Value
            {
                get
                {
                    try
                    {
                        if (Enum.IsDefined(typeof(Config.ePrintType), base.Value))
                        {
                            return (Config.ePrintType)base.Value;
                        }
                    }
                    catch
                    {
                    }
                    SetDefault();
                    return (Config.ePrintType)base.Value;
                }
                set
                {
                    if (Enum.IsDefined(typeof(Config.ePrintType), (int)value))
                    {
                        base.Value = (int)value;
                    }
                    else
                    {
                        SetDefault();
                    }
                }
            }
        }

        /// <summary>
        /// A float entry whose storage is external. ValueGet and ValueSet must be assigned before
        /// Value is used, or the getter's fallback throws. ValueDefault keeps the last value
        /// written and is what a failed read or parse falls back to.
        /// </summary>
        public class CfgUser : CfgFloat
        {
            public Func<float> ValueGet;
            public Action<float> ValueSet;
            public CfgFloat ValueDefault;
            public Func<float, float> LimitValue;

            public CfgUser(string Key, float def, float min, float max, CfgFloat valdefault)
                : base(Key, def, min, max)
            {
                ValueDefault = valdefault;
                // By default values pass through Misc.LimitNumber with the min and max given to
                // the constructor; callers may replace LimitValue with another rule.
                LimitValue = (v => Misc.LimitNumber(v, _Min, _Max));
            }

            /// <summary>
            /// Parses the text with Convert.ToSingle, which uses the current culture; text that
            /// fails to parse, for example "abc", restores the value kept in ValueDefault.
            /// </summary>
            public void SetValue(string s)
            {
                try
                {
                    Value = Convert.ToSingle(s);
                    ValueDefault.Value = Value;
                }
                catch
                {
                    Value = ValueDefault.Value;
                }
            }

            public float Value
            {
                // A read that throws, including one caused by an unassigned ValueGet, writes the
                // fallback back through ValueSet so that storage and ValueDefault agree again.
                get
                {
                    try
                    {
                        return LimitValue(ValueGet());
                    }
                    catch
                    {
                    }
                    ValueSet(ValueDefault.Value);
                    return ValueDefault.Value;
                }
                set
                {
                    // The value is limited before it is stored and then read back through the
                    // getter. That way ValueDefault receives the limited value that storage
                    // actually holds rather than the raw argument. FireOnChange runs last.
                    ValueSet(LimitValue(value));
                    ValueDefault.Value = Value;
                    FireOnChange();
                }
            }
        }
    }
}
