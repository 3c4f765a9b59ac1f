/*
 * Holds settings as typed objects that remember a key, a default and a current value, and convert
 * implicitly to their plain type for reading. Parse loads a value from its stored text and falls
 * back to the default when the text is missing or unreadable, and SetDefault restores the default
 * through Value. Writes through Value raise the base class's OnChange event only when the new
 * value differs from the old one, and the bool and float types can also call a delUpdate callback
 * on every write. Parse in the bool, int and float types writes the backing field directly, so
 * loading raises no events there, while the string type loads through Value.
 */
using System;

namespace Peldetix.Library.CE.Settings
{
    /// <summary>
    /// Key is the name the setting is stored under. Tag is a free integer for callers.
    /// </summary>
    public abstract class Cfg
    {
        public int Tag;

        #region OnChange
        public event delOnChange OnChange;
        /// <summary>
        /// Raises OnChange only when t is true. The Value setters pass t to say whether the value
        /// actually changed.
        /// </summary>
        public void FireOnChange(bool t)
        {
            if (t)
                if (OnChange != null) OnChange(this);
        }

        /// <summary>
        /// Raises OnChange unconditionally, so a caller can force a notification without changing
        /// the value.
        /// </summary>
        public void FireOnChange()
        {
            if (OnChange != null) OnChange(this);
        }
        #endregion OnChange

        #region Key
        public String Key { get; set; }
        #endregion Key
        public abstract void Parse(string s);
        public abstract void SetDefault();
    }

    public class CfgBool : Cfg
    {
        /// <summary>
        /// Der Wert der Einstellung (lesend), z. B. if (cfg.X &amp;&amp; ...) oder color = cfg.Farbe.
        /// Schreiben geht nur über Value, damit die Einstellung ihr Objekt behält.
        /// </summary>
        public static implicit operator bool(CfgBool c)
        {
            // A null reference converts to false instead of throwing.
            return c == null ? false : c.Value;
        }

        #region Constructor
        public CfgBool(string Key) : this(Key, false) { }

        public CfgBool(string Key, bool Default)
        {
            this.Key = Key;
            _Default = Default;
        }

        public CfgBool(string key, bool Default, delUpdate OnValueSet)
            : this(key, Default)
        {
            this.OnValueSet = OnValueSet;
        }
        #endregion


        #region Value
        private bool _Default;
        private delUpdate OnValueSet;
        private bool _value;
        public bool Value
        {
            get { return _value; }
            set
            {
                // t is taken before _value is overwritten, so it compares the new value with the
                // old one.
                bool t = value != _value;
                _value = value;
                // OnValueSet runs on every assignment, including one that leaves the value
                // unchanged, and it runs before OnChange.
                if (OnValueSet != null) OnValueSet();
                FireOnChange(t);
            }
        }
        #endregion


        /// <summary>
        /// bool.Parse accepts "true" or "false" in any letter case with surrounding whitespace.
        /// Text such as "1" or "yes" throws, and the default is stored.
        /// </summary>
        public override void Parse(string s)
        {
            if (!string.IsNullOrEmpty(s))
                try { _value = bool.Parse(s); }
                catch { _value = _Default; }
            else
                _value = _Default;
        }

        public override void SetDefault()
        {
            this.Value = _Default;
        }

        public override string ToString()
        {
            return Value.ToString();
        }
    }

    public class CfgInt32 : Cfg
    {
        /// <summary>
        /// Der Wert der Einstellung (lesend), z. B. if (cfg.X &amp;&amp; ...) oder color = cfg.Farbe.
        /// Schreiben geht nur über Value, damit die Einstellung ihr Objekt behält.
        /// </summary>
        public static implicit operator int(CfgInt32 c)
        {
            return c == null ? 0 : c.Value;
        }

        #region Constructor
        public CfgInt32(string Key) : this(Key, 0) { }

        public CfgInt32(string Key, int Default)
        {
            this.Key = Key;
            this._Default = Default;
        }

        /// <summary>
        /// Min and Max are not applied by Value or Parse. Only CheckLimit and CheckLimitDefault
        /// read them.
        /// </summary>
        public CfgInt32(string key, int Default, int Min, int Max)
            : this(key, Default)
        {
            _Min = Min;
            _Max = Max;
        }
        #endregion


        #region Value
        private int _Default;
        private int _Min = int.MinValue;
        private int _Max = int.MaxValue;

        /// <summary>
        /// Writing this public field directly skips OnChange.
        /// </summary>
        public int _value = 0;
        public int Value
        {
            get { return _value; }
            set
            {
                bool t = value != _value;
                _value = value;
                FireOnChange(t);
            }
        }
        #endregion


        /// <summary>
        /// int.Parse uses the current culture. Text such as "12a", or a number too large for Int32,
        /// falls back to the default, and no range clamping happens here.
        /// </summary>
        public override void Parse(string s)
        {
            if (!string.IsNullOrEmpty(s))
                try { _value = int.Parse(s); }
                catch { _value = _Default; }
            else
                _value = _Default;

        }

        /// <summary>
        /// For example, with Min 1 and Max 10, a Value of 15 becomes 10 through Value, so OnChange
        /// fires.
        /// </summary>
        public void CheckLimit()
        {
            if (Value < _Min)
                Value = _Min;
            if (Value > _Max)
                Value = _Max;
        }

        /// <summary>
        /// Unlike CheckLimit, an out-of-range value goes back to the default. With range 1 to 10,
        /// 15 becomes Default, not 10.
        /// </summary>
        public void CheckLimitDefault()
        {
            if (Value < _Min || Value > _Max)
                SetDefault();
        }

        public override void SetDefault()
        {
            this.Value = _Default;
        }

        public override string ToString()
        {
            return Value.ToString();
        }
    }

    /// <summary>
    /// The indexer forwards to Arr, which must be assigned first. Otherwise the access throws
    /// NullReferenceException.
    /// </summary>
    public class CfgArr<T>
    {
        public T[] Arr;
        public T this[int i]
        {
            get { return Arr[i]; }
            set { Arr[i] = value; }
        }
    }

    public class CfgString : Cfg
    {
        /// <summary>
        /// Der Wert der Einstellung (lesend), z. B. if (cfg.X &amp;&amp; ...) oder color = cfg.Farbe.
        /// Schreiben geht nur über Value, damit die Einstellung ihr Objekt behält.
        /// </summary>
        public static implicit operator string(CfgString c)
        {
            return c == null ? null : c.Value;
        }

        #region Constructor
        public CfgString(string Key) : this(Key, "") { }

        public CfgString(string Key, string Default)
        {
            this.Key = Key;
            _Default = Default;
        }

        /// <summary>
        /// empty replaces any null or "" assignment to Value, provided empty is itself non-empty.
        /// </summary>
        public CfgString(string Key, string Default, string empty)
            : this(Key, Default)
        {
            _Empty = empty;
        }
        #endregion

        #region Value
        string _Default;
        private string _Empty;
        /// <summary>
        /// This stays null until Parse, SetDefault or a Value assignment runs.
        /// </summary>
        private string _value;
        public string Value
        {
            get { return _value; }
            set
            {
                // t compares the raw incoming value, before the _Empty substitution. For example,
                // with _Empty "none" and _value "none", assigning "" gives t true, and OnChange
                // fires even though the stored text is unchanged.
                bool t = value != _value;
                if (!string.IsNullOrEmpty(_Empty) && string.IsNullOrEmpty(value))
                    _value = _Empty;
                else
                    _value = value;
                FireOnChange(t);
            }
        }
        #endregion


        /// <summary>
        /// Null loads the default. Any other text, "" included, goes through Value, so the _Empty
        /// substitution applies and OnChange can fire while loading.
        /// </summary>
        public override void Parse(string s)
        {
            if (s == null)
                SetDefault();
            else
                Value = s;
        }

        public override void SetDefault()
        {
            Value = _Default;
        }

        public override string ToString()
        {
            // Throws NullReferenceException when Value is null.
            return Value.ToString();
        }
    }

    public class CfgFloat : Cfg
    {
        /// <summary>
        /// Der Wert der Einstellung (lesend), z. B. if (cfg.X &amp;&amp; ...) oder color = cfg.Farbe.
        /// Schreiben geht nur über Value, damit die Einstellung ihr Objekt behält.
        /// </summary>
        public static implicit operator float(CfgFloat c)
        {
            return c == null ? 0f : c.Value;
        }

        #region Constructor
        public CfgFloat(string Key) : this(Key, 0) { }

        public CfgFloat(string Key, float Default)
        {
            this.Key = Key;
            this._Default = Default;
        }

        public CfgFloat(string Key, float Default, float Min, float Max)
            : this(Key, Default)
        {
            _Min = Min;
            _Max = Max;
        }

        public CfgFloat(string Key, float Default, float Min, float Max, delUpdate OnValueSet)
            : this(Key, Default, Min, Max)
        {
            this.OnValueSet = OnValueSet;
        }
        #endregion

        #region Value
        public float _Default;
        public float _Max = float.MaxValue;
        public float _Min = float.MinValue;
        private delUpdate OnValueSet;
        private float _value;
        public float Value
        {
            get { return _value; }
            set
            {
                bool t = value != _value;
                _value = value;
                if (OnValueSet != null)
                    OnValueSet();
                FireOnChange(t);
            }
        }
        #endregion

        /// <summary>
        /// The exact text "NaN" is stored as NaN without clamping. Other text is parsed with the
        /// current culture and clamped; for example, with Min 0 and Max 100, "150" gives 100 and
        /// "-5" gives 0. Failed parsing stores the default, which is not clamped.
        /// </summary>
        public override void Parse(string s)
        {
            if (!string.IsNullOrEmpty(s))
            {
                try
                {
                    if (s == "NaN")
                    {
                        _value = float.NaN; return;
                    }
                    else
                    {
                        float val = float.Parse(s);
                        if (val < _Min)
                            val = _Min;
                        if (val > _Max)
                            val = _Max;
                        _value = val; return;
                    }

                }
                catch
                {
                }
            }
            _value = _Default;
        }

        /// <summary>
        /// Comparisons with NaN are false, so a NaN value passes through unchanged.
        /// </summary>
        public void CheckLimit()
        {
            if (Value < _Min)
                Value = _Min;
            if (Value > _Max)
                Value = _Max;
        }

        public void CheckLimitDefault()
        {
            if (Value < _Min || Value > _Max)
                SetDefault();
        }

        public override void SetDefault()
        {
            this.Value = _Default;
        }

        public override string ToString()
        {
            return Value.ToString();
        }
    }
}
