/*
 * View model for one winding system of a profile: it holds the winding type, the chosen voltage
 * and vector group, and a tap range given either as editable first and last tap strings or as a
 * fixed list. Non-primary models copy their voltage list from the primary winding type and their
 * vector groups from the matching primary/secondary combination at construction. Tap strings are
 * validated through the inherited validator, and GetTapInfos turns a valid model into the list of
 * taps. A shared empty instance stands for "nothing selected" and is never valid.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using MvvmValidation;
using Peldetix.DataAdapter;
using Peldetix.Toolbox.Module.Profile.Common;
using ProfilTypes = Peldetix.DataAdapter.ProfilTypes;

namespace Peldetix.Toolbox.Module.Profile.ViewModel
{
    public class WindingTypeModel : ValidatableObservableObject
    {
        /// <summary>
        /// Shared sentinel compared by reference in IsEmpty; it is built through the private
        /// constructor and has no winding type.
        /// </summary>
        public static readonly WindingTypeModel EmptyWindingTypeModel = new WindingTypeModel("-");

        private const int DefaultFirstTapValue = 1;
        /// <summary>
        /// When set, the taps are fixed: CanEditTaps is false and GetTapInfos returns this array
        /// instead of building a range.
        /// </summary>
        private readonly TapInfo[] fixedTapInfos;

        private string description;
        private int selectedVoltageIndex;
        private int selectedVectorGroupIndex;
        private string firstTap;
        private string lastTap;
        /// <summary>
        /// Start empty so primaries, which never load lists, expose empty description arrays and a
        /// null selected voltage.
        /// </summary>
        private ProfilTypes.VoltageType[] voltages = new ProfilTypes.VoltageType[] { };
        private ProfilTypes.VectorGroups[] vectorGroups = new ProfilTypes.VectorGroups[] { };

        public WindingTypeModel(DataAdapter.DataAdapter.WS windingSystem,
                                ProfilTypes.strWinding winding,
                                ProfilTypes.strWinding primaryWinding = null,
                                IEnumerable<TapInfo> fixedTapInfos = null,
                                int firstTap = DefaultFirstTapValue)
        {
            this.WindingSystem = windingSystem;

            this.WindingType = winding ?? throw new ArgumentNullException(nameof(winding));
            // Primary models show the winding's primary text, every other system its secondary
            // text.
            this.Description = WindingSystem == DataAdapter.DataAdapter.WS.Primary ? winding.PrimText : winding.SecText;

            this.FirstTap = firstTap.ToString();
            this.LastTap = FirstTap;

            // Primaries are created without a primary winding and so keep empty voltage and vector
            // group lists.
            if (primaryWinding != null)
            {
                SetVoltagesAndVectorGroups(primaryWinding);
            }

            if (fixedTapInfos != null)
            {
                this.fixedTapInfos = fixedTapInfos.ToArray();
                // LastTap follows from the fixed list length, e.g. first tap 1 with 10 fixed taps
                // gives "10", with one tap gives "1".
                this.LastTap = (firstTap + this.fixedTapInfos.Length - 1).ToString();

            }
   
            Validator.AddRequiredRule(() => LastTap, "Field can't be empty.");
            Validator.AddRule(nameof(LastTap), () => RuleResult.Assert(ConvertToNullableInt(LastTap).HasValue, "Invalid value."));
            // Range rules are attached only to LastTap, so the FirstTap setter validates LastTap
            // again so that errors show.
            Validator.AddRule(nameof(LastTap), AssertTapValues);
        }

        private WindingTypeModel(string description)
        {
            Description = description;

            // This rule always fails, so whenever Description is validated on the sentinel it
            // reports that no winding type is chosen.
            Validator.AddRule(nameof(Description), () => RuleResult.Invalid("No winding type selected."));
        }

        public bool IsEmpty => this == EmptyWindingTypeModel;

        /// <summary>
        /// The sentinel is excluded explicitly, independent of what its validator currently
        /// reports.
        /// </summary>
        public bool IsValid => !IsEmpty && !HasErrors;

        public ProfilTypes.strWinding WindingType { get; }

        public DataAdapter.DataAdapter.WS WindingSystem { get; }

        public bool IsPrimary => WindingSystem == DataAdapter.DataAdapter.WS.Primary;

        public string Description
        {
            get { return description; }
            set
            {
                description = value;
                RaisePropertyChanged(nameof(Description));

                ValidateProperty(nameof(Description));
            }
        }

        public string[] VoltageDescriptions => voltages.Select(x => x.Bez).ToArray();

        public int SelectedVoltageIndex
        {
            get { return selectedVoltageIndex; }
            set
            {
                selectedVoltageIndex = value;
                RaisePropertyChanged(nameof(SelectedVoltageIndex));
                ValidateProperty(nameof(SelectedVoltageIndex));
            }
        }

        /// <summary>
        /// Index 0 is the default; with an empty voltage list any index fails the bound check and
        /// null is returned.
        /// </summary>
        public ProfilTypes.VoltageType SelectedVoltageType =>
            !IsEmpty && SelectedVoltageIndex < voltages.Length
                ? voltages[SelectedVoltageIndex]
                : null;

        public string[] VectorGroupDescriptions => vectorGroups.Select(x => x.Bez).ToArray();

        public int SelectedVectorGroupIndex
        {
            get { return selectedVectorGroupIndex; }
            set
            {
                selectedVectorGroupIndex = value;
                RaisePropertyChanged(nameof(SelectedVectorGroupIndex));
                ValidateProperty(nameof(SelectedVectorGroupIndex));
            }
        }

        public ProfilTypes.VectorGroups SelectedVectorGroups =>
            !IsEmpty && SelectedVectorGroupIndex < vectorGroups.Length
                ? vectorGroups[SelectedVectorGroupIndex]
                : null;

        public string FirstTap
        {
            get { return firstTap; }
            set
            {
                // LastTap is revalidated too because the range checks in AssertTapValues compare
                // both values.
                firstTap = value;
                RaisePropertyChanged(nameof(FirstTap));
                ValidateProperty(nameof(FirstTap));
                ValidateProperty(nameof(LastTap));
            }
        }

        /// <summary>
        /// Unparsable text falls back to 1, and LastTapValue in turn falls back to this value, so
        /// the two never fail to convert.
        /// </summary>
        public int FirstTapValue => ConvertToNullableInt(firstTap) ?? DefaultFirstTapValue;

        public string LastTap
        {
            get { return lastTap; }
            set
            {
                lastTap = value;
                RaisePropertyChanged(nameof(LastTap));
                ValidateProperty(nameof(LastTap));
            }
        }

        public int LastTapValue => ConvertToNullableInt(lastTap) ?? FirstTapValue;

        public bool CanEditTaps => !IsEmpty && fixedTapInfos == null;

        public static bool WindingCombinationExists(ProfilTypes.strWinding primaryWinding, ProfilTypes.strWinding otherWinding)
        {
            // Matches combinations by reference equality of the winding type objects.
            return ProfilTypes.strWindingCombi.AllCombies.Any(x => x.TypPrim == primaryWinding && x.TypSec == otherWinding);
        }

        public static ProfilTypes.strWindingCombi GetWindingCombination(ProfilTypes.strWinding primaryWinding, ProfilTypes.strWinding otherWinding)
        {
            // SingleOrDefault returns null when no combination matches and throws if more than one
            // does.
            return ProfilTypes.strWindingCombi.AllCombies
                .SingleOrDefault(x => x.TypPrim == primaryWinding && x.TypSec == otherWinding);
        }

        public TapInfo[] GetTapInfos()
        {
            // Invalid includes the empty sentinel, so callers must check IsValid first.
            if (!IsValid)
                throw new InvalidOperationException("Can't get tap infos because this winding type object is invalid.");

            if (fixedTapInfos != null) return fixedTapInfos;

            // Builds one tap per integer from first to last inclusive, e.g. "3" and "5" give taps
            // "3", "4" and "5" with zero nominal values.
            return Enumerable.Range(FirstTapValue, LastTapValue - FirstTapValue + 1)
                .Select(CreateTapInfo)
                .ToArray();

            TapInfo CreateTapInfo(int index) =>
                new TapInfo(index.ToString(CultureInfo.InvariantCulture), iNom: 0, uNom: 0, rNom: 0);
        }

        /// <summary>
        /// Parsing uses the invariant culture, so a leading sign is allowed but group separators
        /// are not.
        /// </summary>
        private static int? ConvertToNullableInt(string stringValue)
        {
            if (int.TryParse(stringValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out int result))
            {
                return result;
            }
            else
            {
                return null;
            }
        }

        private void SetVoltagesAndVectorGroups(ProfilTypes.strWinding primaryWindingType)
        {
            if (IsEmpty)
                throw new NotSupportedException("Method not supported for empty winding type.");

            // Only non-primary systems take lists: voltages come from the primary winding, vector
            // groups only if that primary/secondary pair exists, otherwise the list stays empty.
            if (!IsPrimary && primaryWindingType != null)
            {
                voltages = primaryWindingType.Udef250.ToArray();

                var windingCombination = GetWindingCombination(primaryWindingType, this.WindingType);
                if (windingCombination != null)
                {
                    vectorGroups = windingCombination.VG;
                }
            }
        }

        private RuleResult AssertTapValues()
        {
            int? first = ConvertToNullableInt(FirstTap);
            int? last = ConvertToNullableInt(LastTap);

            // Either value unparsable fails the whole check before any range test.
            if ((first == null) || (last == null))
                return RuleResult.Invalid("Invalid value.");

            var result = new RuleResult();

            int lastTapValue = last.Value;
            int firstTapValue = first.Value;

            if (lastTapValue < firstTapValue)
                result.AddError(string.Format(CultureInfo.CurrentUICulture, "Taps must be equal or greater than {0}.", firstTapValue));

            // Counts taps inclusively: first 1 and last 99 gives 99 taps and passes, last 100
            // gives 100 and fails.
            if (lastTapValue - firstTapValue + 1 >= 100)
                result.AddError("Taps cannot exceed 99.");

            return result;
        }

        /// <summary>
        /// Plain mutable holder for one tap; nominal values stay null unless given, while generated
        /// taps use zero.
        /// </summary>
        public class TapInfo
        {
            public TapInfo(string description, float? iNom = null, float? uNom = null, float? rNom = null)
            {
                Description = description;

                INom = iNom;
                UNom = uNom;
                RNom = rNom;
            }

            public string Description { get; set; }

            public float? UNom { get; set; }

            public float? INom { get; set; }

            public float? RNom { get; set; }
        }
    }
}
