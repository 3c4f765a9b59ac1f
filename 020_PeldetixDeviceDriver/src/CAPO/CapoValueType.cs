/*
 * Defines the named kinds of measurement value. Each kind carries a key, a display label and a
 * category code, plus either a formatter or a minimum/maximum range, and adds itself to one shared
 * static list when it is built. The predefined kinds at the end are created during static
 * initialisation, so Values and GetByCategory list them as soon as the class is first used.
 * Equality and hashing both go through Key.
 */
using System.Collections.Generic;
using System.Linq;
using Peldetix.Device.Driver.CAPO.Format;

namespace Peldetix.Device.Driver.CAPO
{
    public class CapoValueType
    {
        /// <summary>
        /// Declared before the predefined instances, because static initialisers run in textual
        /// order and their constructors add to this list. Values returns this same list object, so
        /// a caller that changes it changes the registry.
        /// </summary>
        protected static readonly List<CapoValueType> mValues = new List<CapoValueType>();

        private readonly string mKey;
        private readonly string mLabel;
        private readonly string mCategory;
        /// <summary>
        /// Nullable, and set only by the range constructor; instances built with a formatter leave
        /// both bounds null.
        /// </summary>
        private readonly float? mMinimumValue;
        private readonly float? mMaximumValue;
        /// <summary>
        /// Null for instances built with the range constructor, and for None and Caption, which
        /// pass null.
        /// </summary>
        private readonly FormatBase<double> mFormatter;

        public static List<CapoValueType> Values
        {
            get { return mValues; }
        }

        public string Key
        {
            get { return mKey; }
        }

        public string Label
        {
            get { return mLabel; }
        }

        public string Category
        {
            get { return mCategory; }
        }

        public float? MinimumValue
        {
            get { return mMinimumValue; }
        }

        public float? MaximumValue
        {
            get { return mMaximumValue; }
        }

        public FormatBase<double> Formatter
        {
            get { return mFormatter; }
        }

        /// <summary>
        /// Uses string.Equals, which is ordinal and case-sensitive, and keeps registration order;
        /// for example, "G1" yields CXP, CXS, RATIO_QUAL, LX, LXP and LXS among the predefined
        /// kinds. A null argument matches nothing, while a registered instance with a null Category
        /// makes the call throw.
        /// </summary>
        public static List<CapoValueType> GetByCategory(string category)
        {
            return mValues.Where(t => t.Category.Equals(category)).ToList();
        }


        // -------------------------------------------------------------------------
        //	Konstruktoren
        // -------------------------------------------------------------------------

        public CapoValueType(string key, string label, string category, FormatBase<double> formatter)
        {
            // Formatter variant: MinimumValue and MaximumValue stay null.
            mKey = key;
            mLabel = label;
            mCategory = category;
            mFormatter = formatter;
            // Every construction registers, including instances created outside this class, so
            // Values grows with each new CapoValueType, whether or not its key is already present.
            mValues.Add(this);
        }

        /// <summary>
        /// Range variant: Formatter stays null for instances built here.
        /// </summary>
        public CapoValueType(string key, string label, string category, float minimumValue, float maximumValue)
        {
            mKey = key;
            mLabel = label;
            mCategory = category;
            mMinimumValue = minimumValue;
            mMaximumValue = maximumValue;
            mValues.Add(this);
        }

        #region overrides

        public override string ToString()
        {
            return Label;
        }

        #endregion

        #region Vergleichsoperatoren

        /// <summary>
        /// Two instances count as equal when their GetHashCode results match, and those results
        /// come from Key.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is CapoValueType)) return false;
            return GetHashCode() == obj.GetHashCode();
        }

        /// <summary>
        /// Throws if Key is null, which also makes Equals throw for that instance.
        /// </summary>
        public override int GetHashCode()
        {
            return Key.GetHashCode();
        }

        #endregion

        #region Measurement Value Types
        // ---------------------------------------------------------------------
        // Measurement Value Types (Systemübergreifend)
        public static readonly CapoValueType None = new CapoValueType("NONE", "None", "YY", null); // empty Message
        /// <summary>
        /// Each identity lambda makes Value return the stored double unchanged, so
        /// FormatBase.Format(T) hands it straight to the unit-specific Format(double).
        /// </summary>
        public static readonly CapoValueType RelTime = new CapoValueType("RELTIME", "Rel. time", "G9", new FormatCapo.RelTime<double>((double d) => d));

        /// <summary>
        /// CXP and CXS use the same formatter class but separate instances, so setting
        /// MoreResolution or ReducedResolution on one does not affect the other.
        /// </summary>
        public static readonly CapoValueType CXP = new CapoValueType("CXP", "Cxp", "G1", new FormatCapo.Cx<double>((double d) => d));           //ERR1= 999.999p 99999p  !  0..99.999n nF
        public static readonly CapoValueType CXS = new CapoValueType("CXS", "Cxs", "G1", new FormatCapo.Cx<double>((double d) => d));           //ERR2= 999.999p 99999p  !  0..99.999n nF
        public static readonly CapoValueType Tand = new CapoValueType("TAND", "Tanδ", "G2", new FormatCapo.Tand<double>((double d) => d));      //ERR3=      999e-6 9999e-6 !    0...99.99e-3  ( 1e-7..99.99e-3)
        public static readonly CapoValueType Ux = new CapoValueType("UX", "Ux", "G3", new FormatCapo.Volt<double>((double d) => d));           //ERR4=  9999mV  9999.V  ! 0..9999.V
        public static readonly CapoValueType Freq = new CapoValueType("FREQ", "Freq", "G4", new FormatCapo.Freq<double>((double d) => d));     //ERR5=  999.9mHz 99.99Hz!0..999.9Hz
        public static readonly CapoValueType Temp = new CapoValueType("TEMP", "ϑa", "G6", new FormatCapo.Temp<double>((double d) => d));       //ERR6=    ---.---
        /// <summary>
        /// Same I_NX current formatter as IFE and IM: values below 0.9 are shown as uA and larger
        /// ones as mA.
        /// </summary>
        public static readonly CapoValueType IX_MA = new CapoValueType("IX_MA", "IX mA", "G8", new FormatCapo.I_NX<double>((double d) => d));        //ERR8=20.00000mA 200.000mA ! 0..200.00mA **

        public static readonly CapoValueType RATIO_QUAL = new CapoValueType("RATIO_QUAL", "Qual", "G1", new FormatCapo.MeasQ<double>((double d) => d));

        public static readonly CapoValueType LX = new CapoValueType("LX", "Lx", "G1", new FormatCapo.Lx<double>((double d) => d));
        public static readonly CapoValueType LXP = new CapoValueType("LXP", "Lxp", "G1", new FormatCapo.Lx<double>((double d) => d));
        public static readonly CapoValueType LXS = new CapoValueType("LXS", "Lxs", "G1", new FormatCapo.Lx<double>((double d) => d));
        public static readonly CapoValueType PF = new CapoValueType("PF", "PF", "G2", new FormatCapo.PF<double>((double d) => d));
        public static readonly CapoValueType S = new CapoValueType("S", "S", "G7", new FormatCapo.APwr<double>((double d) => d));
        public static readonly CapoValueType P = new CapoValueType("P", "P", "G7", new FormatCapo.Pwr<double>((double d) => d));
        public static readonly CapoValueType S_AT_10KV = new CapoValueType("S@10KV", "S@10KV", "G7", new FormatCapo.APwr_10k<double>((double d) => d));
        public static readonly CapoValueType P_AT_10KV = new CapoValueType("P@10KV", "P@10KV", "G7", new FormatCapo.Pwr_10k<double>((double d) => d));
        public static readonly CapoValueType IFE = new CapoValueType("IFE", "IFE", "G8", new FormatCapo.I_NX<double>((double d) => d));        //ERR8=20.00000mA 200.000mA ! 0..200.00mA **
        public static readonly CapoValueType IM = new CapoValueType("IM", "IM", "G8", new FormatCapo.I_NX<double>((double d) => d));        //ERR7a/7b=0.00000mA 200.000mA ! -300...+300.000 mA **
        public static readonly CapoValueType Q_Ind = new CapoValueType("Q_IND", "Q ind", "G2", new FormatCapo.Qind<double>((double d) => d));

        /// <summary>
        /// Has no formatter, and its category "GX" is used by no other predefined kind, so
        /// GetByCategory("GX") returns only this entry unless more are created.
        /// </summary>
        public static readonly CapoValueType Caption = new CapoValueType("CAPTION", "Caption", "GX", null); // Überschrift

        #endregion
    }
}
