/*
 * Holds the measurement results of one winding as a list and derives summary results from it.
 * Lookups filter entries by MeasurementResultMode. A kneepoint is computed from at least three
 * excitation entries, and the optimal turnsratio from the stored turnsratio entries. Both derived
 * results are appended to this same list, and option flags decide whether a stored result is
 * reused or recomputed. Null entries are dropped when added through this class, and ACT/AVT
 * lookups are handed to CalcHelper together with this series.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Peldetix.Library.CT1.MeasurementWinding;
using System.Diagnostics.CodeAnalysis;
using Peldetix.Library.CT1.Calculate;

namespace Peldetix.Library.CT1.MeasurementData
{
    public class MeasurementResultValuesSerie : List<MeasurementResultValues> //Werte is each Winding
    {



        /// <summary>
        /// Chooses how GetKneepoint treats a kneepoint already stored in the series. Nearest has
        /// the same underlying value as CalcCond, so both select identical behaviour.
        /// </summary>
        public enum eGetKneePoint
            : int
        {
            ///<summary>
            ///  Kneepoint is readOnly
            /// </summary>
            ReadOnly = 0,

            ///<summary>
            ///  use exisiting knp or calc knp
            /// </summary>
            CalcCond,

            ///<summary>
            ///  reclac knp forced
            /// </summary>
            CalcForced,

            ///<summary>
            ///  name used by the firmware for CalcCond
            /// </summary>
            Nearest = CalcCond,
        };


        public MeasurementResultValuesSerie(Winding wndng)
        {
            this._Winding = wndng;
        }
        /// <summary>
        /// Items are copied in through the hiding Add below, so null entries in arg are left out,
        /// and arg itself is not kept.
        /// </summary>
        public MeasurementResultValuesSerie(Winding wndng, List<MeasurementResultValues> arg)
        {
            this._Winding = wndng;
            foreach (var item in arg)
            {
                Add(item);
            }

        }

        public Winding _Winding { get; private set; }

        /// <summary>
        /// Hides List.Add so that nulls are ignored. This only applies to calls made through this
        /// type; calls through List&lt;T&gt;, IList or ICollection reach the base Add and can still
        /// store null.
        /// </summary>
        new public void Add(MeasurementResultValues arg)
        {
            if (arg != null)
            {
                base.Add(arg);
            }

        }


        public bool IsEmpty()
        {
            return Count == 0;
        }

        public bool ValuesAvailable(MeasurementState Resulttyp)
        {
            return base.Exists(e => e.MeasurementResultMode == Resulttyp);
        }


        /// <summary>
        /// if no item is found, null is returned 
        /// </summary>
        /// <param name="ResultType"></param>
        /// <returns></returns>
        public MeasurementResultValues GetValue(MeasurementState ResultType)
        {
            // Returns null at once for an empty series, which is also what Find would give.
            if (Count == 0)
            {
                return null;
            }
            // Find yields the first entry whose mode matches, or null when none does. A
            // NullReferenceException raised while matching is swallowed and likewise reported as
            // not found.
            try
            {
                Predicate<MeasurementResultValues> x = delegate(MeasurementResultValues x2)
                  { return x2.MeasurementResultMode == ResultType; };

                return base.Find(x);
            }
            catch (NullReferenceException){ }
            return null;
        }



        /// <summary>
        /// Hides the base Count but returns the same value.
        /// </summary>
        new public int Count
        {
            get
            {
                return base.Count;
            }
        }

        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Resulttyp")]
        public MeasurementResultValuesSerie GetValuesAll(MeasurementState ResultType)
        {
            // Builds a new series for the same winding holding the matching entries in their
            // original order. The entries themselves are shared references, not copies.
            return new MeasurementResultValuesSerie(this._Winding, base.FindAll(delegate(MeasurementResultValues x) { return x.MeasurementResultMode.Equals(ResultType); }));
        }

        public IList<MeasurementResultValuesAsExcitation> GetAllValuesExcitation()
        {

            // Filters on mode Excitation first, then keeps only entries whose runtime type is
            // MeasurementResultValuesAsExcitation. An entry with that mode but another type is
            // skipped without notice.
            var formValues = (from x in this where x != null && x.MeasurementResultMode == MeasurementState.Excitation select x).ToList();
            List<MeasurementResultValuesAsExcitation> ret = new List<MeasurementResultValuesAsExcitation>();

            foreach (var item in formValues)
            {
                MeasurementResultValuesAsExcitation foo = item as MeasurementResultValuesAsExcitation;
                if (foo != null)
                {
                    ret.Add(foo);
                }
            }


            return ret;
        }



        /// <summary>
        /// Looks up a stored kneepoint only for the three kneepoint result modes. Any other mode
        /// gives null, and so does a stored entry of another runtime type.
        /// </summary>
        public MeasurementResultValuesAsExcitation GetKneepoint(MeasurementState ResultType)
        {
            MeasurementResultValues mrv;
            switch (ResultType)
            {
                case MeasurementState.ResultASA1050:
                case MeasurementState.ResultIEEE30:
                case MeasurementState.ResultIEEE45:
                    mrv = this.GetValue(ResultType);
                    return mrv as MeasurementResultValuesAsExcitation;

                default:
                    return null;
            }
        }

        /// <summary>
        /// Example: with CalcCond and a stored ResultIEEE30 entry, that entry is returned
        /// unchanged. With CalcForced it is first removed from the series and a new one is
        /// calculated. With ReadOnly nothing is ever calculated.
        /// </summary>
        public MeasurementResultValuesAsExcitation GetKneepoint(MeasurementState ResultType, eGetKneePoint options)
        {
            var knp = GetKneepoint(ResultType);


            switch (options)
            {
                case eGetKneePoint.ReadOnly:
                    return knp;

                case eGetKneePoint.CalcCond:
                    if (knp != null)
                    {
                        return knp;
                    }
                    break;

                case eGetKneePoint.CalcForced:
                    if (knp != null)
                    {
                        this.Remove(knp);
                        knp = null;
                    }
                    break;
            }

            // Picks the calculation for the requested standard; any other mode returns null here,
            // before any excitation data is read.
            CalcKnP.CalcKP clcKP;
            switch (ResultType)
            {
                case MeasurementState.ResultASA1050:
                    clcKP = CalcKnP.ASA1050;
                    break;
                case MeasurementState.ResultIEEE30:
                    clcKP = CalcKnP.IEEE30;
                    break;
                case MeasurementState.ResultIEEE45:
                    clcKP = CalcKnP.IEEE45;
                    break;

                default:
                    return null;
            }


            var formValues = this.GetAllValuesExcitation();
            // At least three excitation entries are needed. With two or fewer, no kneepoint is
            // calculated; under CalcForced the previously stored one has already been removed at
            // this point.
            if (formValues.Count <= 2)
            {
                return null;
            }

            CalcKnP clcKnP = CalcKnP.KPData.ConvertData(formValues).CalcKP(clcKP);

            // The calculated kneepoint is appended to this series and returned, so the series
            // grows by one entry per calculation.
            Add(clcKnP.MeasResAsExci);
            return clcKnP.MeasResAsExci;

        }


        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "long")]
        public MeasurementResultValuesAsTurnsratio GetTurnsratioOptimal(bool force)
        {
            // When force is set, a stored ResultTR entry is discarded so that a fresh one is
            // derived from the current turnsratio entries.
            var TRvalue = GetValue(MeasurementState.ResultTR);

            if (force && TRvalue != null)
            {
                this.Remove(TRvalue);
                TRvalue = null;
            }


            if (TRvalue == null)
            {
                var mrs = this.GetValuesAll(MeasurementState.Turnsratio);
                if (mrs.Count == 0)
                {
                    return null;
                }

                MeasurementResultValuesAsTurnsratio bestTValue = null;

                //find Value with the smallest absolute turnsratio
                foreach (var item in mrs)
                {
                    MeasurementResultValuesAsTurnsratio foo = item as MeasurementResultValuesAsTurnsratio;
                    // Keeps the entry with the smallest absolute turnsratio, skipping entries
                    // flagged SkipStore and NaN ratios. Because the comparison is strict, the
                    // earlier entry wins a tie. Example: ratios -200.4, NaN and 199.8 select
                    // 199.8.
                    if (foo != null && foo.SkipStore == false && double.IsNaN(foo.Turnsratio) == false)
                    {
                        if (bestTValue == null || Math.Abs(foo.Turnsratio) < Math.Abs(bestTValue.Turnsratio))
                        {
                            bestTValue = foo;
                        }
                    }

                }

                // Every candidate was skipped, so nothing is stored and null is returned.
                if (bestTValue == null)
                {
                    return null;
                }


                // A copy is made and marked ResultTR before it is appended. The source turnsratio
                // entry keeps its own mode, and the next call without force finds the stored
                // result through GetValue.
                MeasurementResultValuesAsTurnsratio  foo2=new MeasurementResultValuesAsTurnsratio(bestTValue);
                foo2.MeasurementResultMode = MeasurementState.ResultTR;
                Add(foo2);

                return foo2;

            }

            else if (TRvalue is MeasurementResultValuesAsTurnsratio)
            {
                return TRvalue as MeasurementResultValuesAsTurnsratio;
            }

            // A stored ResultTR entry of another runtime type is wrapped in a new object on every
            // call, and that wrapper is not added to the series.
            return new MeasurementResultValuesAsTurnsratio(TRvalue);

        }




        /// <summary>
        /// Declared with new rather than override, so this text is only produced when called
        /// through a MeasurementResultValuesSerie reference; through object, List's ToString is
        /// used. For five entries the result is the winding text followed by " (5 Values)".
        /// </summary>
        new public string ToString()
        {
            return _Winding.ToString() + " (" + Count.ToString() + " Values)";
        }


        /// <summary>
        /// Erregungsspannungen bei den Strömen IxACTs (siehe CalcHelper.GetACT)
        /// </summary>
        public MeasurementResultValuesAsExcitation[] GetACT(float[] IxACTs, int count)
        {
            return CalcHelper.GetACT(this, IxACTs, count);
        }

        /// <summary>
        /// Erregungsströme bei den Spannungen UxACTs (siehe CalcHelper.GetAVT)
        /// </summary>
        public MeasurementResultValuesAsExcitation[] GetAVT(float[] UxACTs, int count)
        {
            return CalcHelper.GetAVT(this, UxACTs, count);
        }

        public void DeleteActualACTValues()
        {
            CalcHelper.DeleteActualACTValues(this);
        }

        /// <summary>
        /// Sorts in place by MeasurementResultValue1.ValueMeasurement. List.Sort is not stable, so
        /// entries with equal values may change their relative order.
        /// </summary>
        public void SortValue1(bool Desc)
        {
            base.Sort(new MeasurementResultValue1Comparer(Desc));
        }

    }


    public class MeasurementResultValue1Comparer : IComparer<MeasurementResultValues>
    {
        bool Desc;


        public MeasurementResultValue1Comparer(bool Desc)
        {
            this.Desc = Desc;
        }

        /// <summary>
        /// Desc swaps the operands rather than negating the result, which gives descending order.
        /// Both arguments are dereferenced, so neither may be null.
        /// </summary>
        public int Compare(MeasurementResultValues a, MeasurementResultValues b)
        {
            if (Desc)
            {
                return b.MeasurementResultValue1.ValueMeasurement.CompareTo(a.MeasurementResultValue1.ValueMeasurement);

            }
            else
            {
                return a.MeasurementResultValue1.ValueMeasurement.CompareTo(b.MeasurementResultValue1.ValueMeasurement);
            }



        }

    }

}
