/*
 * Lets the user renumber and relabel the tap rows of a copied DataTable relative to a reference
 * tap. It also recalculates one value column per row: "Unom", "Inom" or "Rnom". The constructor
 * copies the table, snapshots the original labels, derives starting values from the data and then
 * overlays a semicolon-separated saved configuration. Apply runs Validate and RebuildData, which
 * rewrites each row's label and value column, writes ConfigurationString and caches the per-unit
 * inputs so switching units can bring them back. The flags isConstructing, isValidating and
 * isSavingOrRestoringLastState stop the property setters from marking changes, converting steps or
 * rebuilding data while those phases run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Text;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Peldetix.Toolbox.Library.Data;
using Peldetix.Toolbox.Library.MessageHandling;
using Peldetix.Toolbox.Module.Profile.Common;
using Peldetix.Toolbox.Module.Profile.Resources;

namespace Peldetix.Toolbox.Module.Profile.ViewModel
{
	public class TapReferenceDialogViewModel : ViewModelBase
	{
		/// <summary>
		/// Chooses the suffix GetLabel uses in the "L/R" pattern: Left gives "nL" and Right gives
		/// "nR".
		/// </summary>
		private enum LabelGeneratorType
		{
			Left,
			Right, 
			Neutral
		}

		/// <summary>
		/// These names are used both as DataTable column names in SetStepVoltage and as keys of
		/// saveAndRestoreValues. Selection indices 0, 1 and 2 map to UNOM, INOM and RNOM here and
		/// in UnomChecked, InomChecked and RnomChecked.
		/// </summary>
		private const string INOM = "Inom"; //DATABASE FIELD NAME
		private const string RNOM = "Rnom";  //DATABASE FIELD NAME
		private const string UNOM = "Unom"; //DATABASE FIELD NAME

		/// <summary>
		/// Set only while Validate runs; RebuildData returns at once while it is set.
		/// </summary>
		private bool isValidating;
		/// <summary>
		/// Backing field for SettingsAreValid; Validate reads it directly after doInvalidation has
		/// set the property.
		/// </summary>
		private bool settingsAreValid;
		/// <summary>
		/// Labels of every row as they were when the dialog opened, indexed by row;
		/// RestoreInitialLabelState writes them back when the "Unchanged" pattern is selected.
		/// </summary>
		private readonly string[] initialLabelState;
		/// <summary>
		/// Trimmed from the StepLabelTypeCollection keys "...A" and "...B" to recover the bare unit
		/// name in RefUnitSelectedIndex.
		/// </summary>
		private readonly char[] AB = new[] { 'A', 'B' };
		/// <summary>
		/// Letter lookup for the "A B C D E" pattern; GetLabel returns "-" for any index of 26 or
		/// more.
		/// </summary>
		private readonly string ABVGD = "ABCDEFGHIJKLMNOPQRSTUVWXYZ"; //NOT INLCUDE LANG SPECIFIC CHARACTERS
		/// <summary>
		/// Items of NeutralsCountView; every reader casts NeutralsCountView.CurrentItem straight to
		/// int.
		/// </summary>
		private readonly int[] COUNT_SOURCE = { 0, 1, 2, 3, 4, 5 }; //NUMBER OF POSSIBLE NEUTRALS
		/// <summary>
		/// Index 0 is an absolute step and index 1 is a percentage of TapValue; StepTypeAbsolute
		/// tests for index 0.
		/// </summary>
		private readonly string[] STEP_TYPES = { "V", "%" };

		/// <summary>
		/// Patterns are selected by comparing TapLabelCollectionView.CurrentItem with these entries
		/// by position, so the order of the array matters more than its text. Index 0 leaves labels
		/// untouched.
		/// </summary>
		private readonly string[] TAP_LABEL_SOURCE =
		{
			"Unchanged",
			"4L 3L 2L...2R 3R 4R",
			"A B C D E",
			"1 2 3 4 5 ",
			"-2 -1 0 +1 +2" 
		};

        private bool hasChanges;
        /// <summary>
        /// Candidate neutral labels built by GenerateNeutralLabelPattertn; some contain a "{0}"
        /// placeholder that GetNeutralLabel fills with the row's generated label.
        /// </summary>
        private readonly System.Collections.Generic.IList<string> neutralLabels;
        private bool neutralsSet;
        private readonly bool isConstructing;
        /// <summary>
        /// One cached input set per unit key, in the six-slot order SaveGroupState writes and
        /// RestoreGroupState reads. A slot stays null until the first successful rebuild with that
        /// unit.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<string, object[]> saveAndRestoreValues;
        private int selectedRefTapIndex;
        /// <summary>
        /// First and last row (inclusive) of the neutral range around SelectedRefTapIndex, as
        /// computed by SetNeutralRange and consumed by RebuildData, SetTapValueText and
        /// CheckNeutralsRange.
        /// </summary>
        private int selectedRefTapIndexSecond;
        private int selectedRefTapIndexFirst;
        /// <summary>
        /// Written by GetLabel on every call; true for the "Unchanged" pattern, so RebuildData
        /// leaves the Label column alone.
        /// </summary>
        private bool skipLabelGeneration;
        /// <summary>
        /// Together with neutralsSet, this keeps both CurrentChanged handlers inert until
        /// construction has finished.
        /// </summary>
        private bool tapsSet;
		/// <summary>
		/// True only inside RestoreGroupState. While it is set, SetHasChanges clears HasChanges,
		/// StepTypeSelectionIndex skips its conversion and Apply is disabled.
		/// </summary>
		private bool isSavingOrRestoringLastState;
        private string ratedValueLabel;
        private string ratedValueUnit;
        private int refUnitSelectedIndex;
        private float stepValue;
        private int tapDirSelectedIndex;
        private float tapValue;
        private int stepTypeSelectionIndex;
        private string stepUnitLabelText;

        public TapReferenceDialogViewModel(DataTable dataTable, string savedConfiguration)
		{
			try
			{
				// Suppresses SetHasChanges, BuildConfigurationString, RebuildData and the step
				// conversion while the defaults and saved values below are applied.
				isConstructing = true;
				skipLabelGeneration = true;

				// Edits go to a copy; the caller sees them only by reading Data afterwards.
				Data = dataTable.Copy();
				// Taken after Data is assigned, because LabelCollection enumerates Data.
				initialLabelState = LabelCollection.ToArray();
				ConfigurationString = savedConfiguration;
				
				neutralsSet = false;
				// The default views start on the first item, "Unchanged" and 0. The handlers
				// attached here do no work yet, because neutralsSet and tapsSet are false.
				TapLabelCollectionView = CollectionViewSource.GetDefaultView(TAP_LABEL_SOURCE);
				TapLabelCollectionView.CurrentChanged += TapLabelCollectionView_CurrentChanged;

				tapsSet = false;
				NeutralsCountView = CollectionViewSource.GetDefaultView(COUNT_SOURCE);
				NeutralsCountView.CurrentChanged += NeutralsCountView_CurrentChanged;

				neutralLabels = new List<string>();
				
				// The three keys must exist before RefUnitSelectedIndex is first set, because
				// RestoreGroupState indexes the dictionary by them.
				saveAndRestoreValues = new Dictionary<string, object[]>();
				saveAndRestoreValues.Add(UNOM, null);
				saveAndRestoreValues.Add(INOM, null);
				saveAndRestoreValues.Add(RNOM, null);

				GetFirstAndLastTap();

				StepTypeSelectionIndex = 0;
				// Closing the dialog without OK therefore counts as a cancel.
				IsCanceled = true;
				// Setting the unit rebuilds the step labels, finds no cached state (all slots are
				// still null) and reads the tap value, step and rated label from the data.
				RefUnitSelectedIndex = 0;
				TapDirSelectedIndex = 0;
				StepValue = 0;

				// SetRefTapIndex runs before SetTapValueText because it sets SelectedRefTapIndex,
				// whose setter computes the selectedRefTapIndexFirst that SetTapValueText reads.
				SetRefTapIndex();
				SetStepVoltage();
				SetTapValueText();
				// Runs after the defaults, so saved values overwrite the ones derived from the
				// data.
				RestoreSettings();
				// Commands are created last. Until then ApplyCommand is null, which is harmless
				// because SetHasChanges returns before touching it while isConstructing is set.
				InitializeCommands();
				// From here on every change of the neutral count or label pattern is handled.
				neutralsSet = true;
				tapsSet = true;
			}
			finally
			{
				// Cleared even if parsing the saved configuration throws.
				isConstructing = false;
			}
		}

        public RelayCommand ApplyCommand { get; private set; }

        public RelayCommand CancelCommand { get; private set; }

        public string ConfigurationString { get; private set; }

        public DataTable Data { get; private set; }

        public bool HasChanges
        {
            get
            {
                return hasChanges;
            }
            set
            {
                hasChanges = value;
                RaisePropertyChanged(() => HasChanges);
            }
        }

        /// <summary>
        /// Acts like a radio button: assigning false is ignored, and assigning true switches the
        /// unit, whose setter raises all three checked properties.
        /// </summary>
        public bool InomChecked
        {
            get
            {
                return RefUnitSelectedIndex == 1;
            }
            set 
            {
                if (value && RefUnitSelectedIndex != 1)
                {
                    RefUnitSelectedIndex = 1;
                    RaisePropertyChanged(() => InomChecked);
                }
            }
        }

        public bool IsCanceled { get; private set; }

        /// <summary>
        /// Returns enumerable containing names of tap positions
        /// </summary>
        public IEnumerable<string> LabelCollection
        {
            get
            {
                // Re-evaluated on each enumeration, so it always reflects the Label column as it
                // is at that moment, including edits made mid-rebuild.
                return Data.AsEnumerable().Select(d => d.Field<string>("Label"));
            }
        }

        public ICollectionView NeutralsCountView { get; private set; }

        public RelayCommand OkCommand { get; private set; }

        public string RatedValueLabel
        {
            get
            {
                return ratedValueLabel;
            }
            private set
            {
                ratedValueLabel = value;
                RaisePropertyChanged(() => RatedValueLabel);
            }
        }

        public string RatedValueUnit
        {
            get
            {
                return ratedValueUnit;
            }
            private set
            {
                ratedValueUnit = value;
                RaisePropertyChanged(() => RatedValueUnit);
            }
        }

        public IEnumerable<string> RefTapRangeSource
        {
            get
            {
                // Yields the Id column as text. With an odd count above 4, the centre item is
                // tagged: for 7 rows, i = 3 becomes "<Id> (Middle Tap)".
                var source = Data.AsEnumerable().Select(d => d.Field<int>("Id"));
				var itemsCount = source.Count();
				for (int i = 0; i < itemsCount; i++)
				{
					if (itemsCount > 4 && itemsCount % 2 != 0 && i == ((itemsCount - 1) / 2))
					{
						yield return string.Format(CultureInfo.InvariantCulture, "{0} (Middle Tap)", source.ElementAt(i));
						continue;
					}
					yield return string.Format(CultureInfo.InvariantCulture, "{0}", source.ElementAt(i));
				}
            }
        }

        public int RefUnitSelectedIndex
        {
            get
            {
                return refUnitSelectedIndex;
            }
            set
            {
                // Unit is set first because InitializeStepLabelCollection switches on it.
                refUnitSelectedIndex = value;
                Unit = (RefUnit)value;

                InitializeStepLabelCollection();
                // If this unit has cached inputs they are reapplied; otherwise the tap value, step
                // and rated label are recomputed from the data.
                if (!RestoreGroupState())
                {
                    SetTapValueText();
                    SetStepVoltage();
                    SetRatedLabelText();
                }

                // Picks the first entry whose key, with trailing A/B removed, equals the unit
                // name. For Unom that is the "UnomA" entry, giving "V / Tap".
                StepUnitLabelText = StepLabelTypeCollection.Where(t => t.Key.TrimEnd(AB) == Enum.GetName(typeof(RefUnit), Unit)).Select(v => v.Value).First().TrimEnd(AB);

                RaisePropertyChanged(() => RefUnitSelectedIndex);
                RaisePropertyChanged(() => UnomChecked);
                RaisePropertyChanged(() => InomChecked);
                RaisePropertyChanged(() => RnomChecked);
            }
        }

		public static IEnumerable<string> RefUnitSource { get; } = Enum.GetNames(typeof(RefUnit));

		public bool RnomChecked
        {
            get
            {
                return RefUnitSelectedIndex == 2;
            }
            set
            {
                if (value && RefUnitSelectedIndex != 2)
                {
                    RefUnitSelectedIndex = 2;
                    RaisePropertyChanged(() => RnomChecked);
                }
            }
        }

        public int SelectedRefTapIndex
        {
            get
            {
                return selectedRefTapIndex;
            }
            set
            {
                // Each new reference tap recomputes the neutral row range; the range check result
                // is ignored here, but a warning may be shown.
                selectedRefTapIndex = value;
                RaisePropertyChanged(() => SelectedRefTapIndex);

                SetNeutralRange();
                SetHasChanges();
            }
        }

        public bool SettingsAreValid
        {
            get
            {
                return settingsAreValid;
            }
            set
            {
                settingsAreValid = value;
                RaisePropertyChanged(() => SettingsAreValid);
            }
        }

        public TapStepDirection StepDirection { get; private set; }

        public ObservableDictionary<string, string> StepLabelTypeCollection { get; private set; }

        public bool StepTypeAbsolute
		{
			get
			{
				return stepTypeSelectionIndex == 0;
			}
		}

        public int StepTypeSelectionIndex
        {
            get
            {
                return stepTypeSelectionIndex;
            }
            set
            {
                // Assigning the current value does nothing, so InitializeStepLabelCollection can
                // reassign the index it saved without side effects.
                if (stepTypeSelectionIndex != value)
                {
                    stepTypeSelectionIndex = value;

                    // Converts StepValue so it keeps its meaning in the new type. Restored and
                    // loading values are already in their target type, so they are not converted.
                    if (!isConstructing && !isSavingOrRestoringLastState)
                    {
                        if (StepTypeAbsolute)
                        {
                            // Percent to absolute: 0.5 % of TapValue 400 gives 0.5 × 400 × 0.01 =
                            // 2.
                            StepValue = StepValue * TapValue * 0.01f;
                        }
                        else if ((TapValue != 0))
                        {
                            // Absolute to percent: 2 / 400 × 100 = 0.5. With TapValue 0 the step
                            // is left as it is.
                            StepValue = (StepValue / TapValue) * 100.0f;
                        }
                        SetHasChanges();
                    }

                    RaisePropertyChanged(() => StepTypeSelectionIndex);
                }
            }
        }

        public string StepUnitLabelText
        {
            get
            {
                return stepUnitLabelText;
            }
            private set
            {
                stepUnitLabelText = value;
                RaisePropertyChanged(() => StepUnitLabelText);
            }
        }

        public float StepValue
        {
            get
            {
                return stepValue;
            }
            set
            {
                stepValue = value;
                RaisePropertyChanged(() => StepValue);
                SetHasChanges();
            }
        }

        public IEnumerable<string> TapDirectionSource
        {
            get
            {
                // Both entries name the first position; index 0 is listed as Up, meaning that
                // position has the lowest value.
                yield return string.Format(CultureInfo.InvariantCulture, "Up   (Pos. \"{0}\" lowest)", RefTapRangeSource.First());
                yield return string.Format(CultureInfo.InvariantCulture, "Down (Pos. \"{0}\" highest)", RefTapRangeSource.First());
            }
        }

        public int TapDirSelectedIndex
        {
            get
            {
                return tapDirSelectedIndex;
            }
            set
            {
                tapDirSelectedIndex = value;
                // RebuildData maps Up to +1 and any other direction to −1.
                StepDirection = (TapStepDirection)value;

                RaisePropertyChanged(() => TapDirSelectedIndex);
                SetHasChanges();
            }
        }

        public ICollectionView TapLabelCollectionView { get; private set; }

        public float TapValue
        {
            get
            {
                return tapValue;
            }
            set
            {
                tapValue = value;
                RaisePropertyChanged(() => TapValue);
                SetHasChanges();
            }
        }

        public RefUnit Unit { get; private set; }

        public IEnumerable<string> UnitTypeSelectionSource => STEP_TYPES;

        public bool UnomChecked
        {
            get
            {
                return RefUnitSelectedIndex == 0;
            }
            set
            {
                if (value && RefUnitSelectedIndex != 0)
                {
                    RefUnitSelectedIndex = 0;
                    RaisePropertyChanged(() => UnomChecked);
                }
            }
        }

        private bool ApplyCommandCanExecute()
        {
            // OK uses the negation of this test, so OK is enabled only when no change is pending.
            return HasChanges && !isSavingOrRestoringLastState;
        }

        private void ApplyCommandExecuted()
        {
            // RebuildData validates first and writes nothing if validation fails.
            RebuildData();
            // Settings that fail validation are not applied, so they stay pending and OK stays
            // disabled.
            HasChanges = !SettingsAreValid;

            ApplyCommand.RaiseCanExecuteChanged();
        }

        private void BuildConfigurationString()
        {
            if (isConstructing)
            {
                return;
            }
            var builder = new StringBuilder();
            // Fields in order: pattern text, neutral count, unit index, reference tap, tap value,
            // step value, step type and direction. RestoreSettings reads fields 1 to 7 by
            // position, so this order must not change.
            builder.Append(this.TapLabelCollectionView.CurrentItem);
            builder.Append(";");
            builder.Append(this.NeutralsCountView.CurrentItem);
            builder.Append(";");
            builder.Append(this.RefUnitSelectedIndex);
            builder.Append(";");
            builder.Append(this.SelectedRefTapIndex);
            builder.Append(";");
            // Floats are appended with the invariant culture that RestoreSettings parses them with.
            builder.Append(this.TapValue.ToString(CultureInfo.InvariantCulture));
            builder.Append(";");
            builder.Append(this.StepValue.ToString(CultureInfo.InvariantCulture));
            builder.Append(";");
            builder.Append(this.StepTypeSelectionIndex);
            builder.Append(";");
            builder.Append(this.TapDirSelectedIndex);

            ConfigurationString = builder.ToString();
        }

        private bool CheckNeutralsRange()
        {
            // False when the neutral range starts before row 0 or its end lies past the label
            // count.
            if (selectedRefTapIndexFirst < 0 || selectedRefTapIndexSecond > LabelCollection.Count())
            {
                return false;
            }
            return true;
        }

        private void GenerateNeutralLabelPattertn()
        {
            // Rebuilt from scratch for the current pattern and count. The "Unchanged" pattern or a
            // count of 0 leaves the list empty.
            neutralLabels.Clear();
            string patternSetup = (string) TapLabelCollectionView.CurrentItem;
            int neutralsCount = (int)NeutralsCountView.CurrentItem;

            //4L 3L 2L...2R 3R 4R
            if (patternSetup.Equals(TAP_LABEL_SOURCE[1], StringComparison.OrdinalIgnoreCase))
            {
                // Fixed names centred on "N": with a count of 4 the candidates are NL1, NL, NR,
                // NR1.
                switch (neutralsCount)
                {
                    case 1:
						neutralLabels.Add("N");
						break;
                    case 2:
						neutralLabels.Add("NL");
						neutralLabels.Add("NR");
                        break;
                    case 3:
						neutralLabels.Add("NL");
						neutralLabels.Add("N");
						neutralLabels.Add("NR");
                        break;
                    case 4:
						neutralLabels.Add("NL1");
						neutralLabels.Add("NL");
						neutralLabels.Add("NR");
						neutralLabels.Add("NR1");
                        break;
                    case 5:
						neutralLabels.Add("NL1");
						neutralLabels.Add("NL");
						neutralLabels.Add("N");
						neutralLabels.Add("NR");
						neutralLabels.Add("NR1");
                        break;
                }
            }

            //A B C D E
            if (patternSetup.Equals(TAP_LABEL_SOURCE[2], StringComparison.OrdinalIgnoreCase))
            {
                // The placeholder takes the row's letter, so with the letter "F" and a count of 2
                // the candidates become "F 1" and "F 2".
                switch (neutralsCount)
                {
                    case 1:
						neutralLabels.Add("{0} 1");
						break;
                    case 2:
						neutralLabels.Add("{0} 1");
						neutralLabels.Add("{0} 2");
                        break;
                    case 3:
						neutralLabels.Add("{0} 1");
						neutralLabels.Add("{0} 2");
						neutralLabels.Add("{0} 3");
                        break;
                    case 4:
						neutralLabels.Add("{0} 1");
						neutralLabels.Add("{0} 2");
						neutralLabels.Add("{0} 3");
						neutralLabels.Add("{0} 4");
                        break;
                    case 5:
						neutralLabels.Add("{0} 1");
						neutralLabels.Add("{0} 2");
						neutralLabels.Add("{0} 3");
						neutralLabels.Add("{0} 4");
						neutralLabels.Add("{0} 5");
                        break;
                }
            }

            //1 2 3 4 5
            if (patternSetup.Equals(TAP_LABEL_SOURCE[3], StringComparison.OrdinalIgnoreCase))
            {
                // The placeholder takes the row's number, so with "6" and a count of 2 the
                // candidates become "6 A" and "6 B".
                switch (neutralsCount)
                {
                    case 1:
						neutralLabels.Add("{0} A");
						break;
                    case 2:
						neutralLabels.Add("{0} A");
						neutralLabels.Add("{0} B");
                        break;
                    case 3:
						neutralLabels.Add("{0} A");
						neutralLabels.Add("{0} B");
						neutralLabels.Add("{0} C");
						break;
                    case 4:
						neutralLabels.Add("{0} A");
						neutralLabels.Add("{0} B");
						neutralLabels.Add("{0} C");
						neutralLabels.Add("{0} D");
                        break;
                    case 5:
						neutralLabels.Add("{0} A");
						neutralLabels.Add("{0} B");
						neutralLabels.Add("{0} C");
						neutralLabels.Add("{0} D");
						neutralLabels.Add("{0} E");
                        break;
                }
            }

            //-2 -1 0 +1 +2
            if (patternSetup.Equals(TAP_LABEL_SOURCE[4], StringComparison.OrdinalIgnoreCase))
            {
                // Fixed names "0 A", "0 B"… with no placeholder.
                switch (neutralsCount)
                {
                    case 1:
						neutralLabels.Add("0 A");
						break;
                    case 2:
						neutralLabels.Add("0 A");
						neutralLabels.Add("0 B");
						break;
                    case 3:
						neutralLabels.Add("0 A");
						neutralLabels.Add("0 B");
						neutralLabels.Add("0 C");
						break;
                    case 4:
						neutralLabels.Add("0 A");
						neutralLabels.Add("0 B");
						neutralLabels.Add("0 C");
						neutralLabels.Add("0 D");
						break;
					case 5:
						neutralLabels.Add("0 A");
						neutralLabels.Add("0 B");
						neutralLabels.Add("0 C");
						neutralLabels.Add("0 D");
						neutralLabels.Add("0 E");
						break;
                }
            }
        }

        private void GetFirstAndLastTap()
        {
			int firstStackNumber = 1;
			int lastStackNumber = 1;
			if (Data.Rows.Count > 0)
			{
				int.TryParse(Data.Rows[0].Field<string>("Label"), NumberStyles.Integer, CultureInfo.InvariantCulture, out firstStackNumber);
				int.TryParse(Data.Rows[Data.Rows.Count - 1].Field<string>("Label"), NumberStyles.Integer, CultureInfo.InvariantCulture, out lastStackNumber);
			}
        }

        /// <summary>
        /// calculatedValue is the signed offset from the neutral range and labelToTakeIndex is a
        /// running position; each pattern uses one of the two. Each call also sets
        /// skipLabelGeneration, which RebuildData reads after the call. An unrecognised pattern
        /// yields null.
        /// </summary>
        private string GetLabel(int calculatedValue, int labelToTakeIndex, LabelGeneratorType generatorType)
        {
            StringComparison sc = StringComparison.OrdinalIgnoreCase;
            var labelDesign = (string) TapLabelCollectionView.CurrentItem;

            if (labelDesign.Equals(TAP_LABEL_SOURCE[0], sc))
            {
                skipLabelGeneration = true;
                return string.Empty;
            }
            skipLabelGeneration = false;

            //4L 3L 2L...2R 3R 4R
            if (labelDesign.Equals(TAP_LABEL_SOURCE[1], sc))
            {

                switch (generatorType)
                {
                    case LabelGeneratorType.Left:
						// A left offset of −3 becomes "-3L" and then "3L"; only the side suffix
						// tells the two sides apart.
						string tapLabel = string.Format(CultureInfo.InvariantCulture, "{0}L", calculatedValue);
						if(tapLabel.StartsWith("-", sc))
						{
							tapLabel = tapLabel.TrimStart('-');
						}
						return tapLabel;
					case LabelGeneratorType.Right:
                        // A right offset of 2 gives "2R".
                        return string.Format(CultureInfo.InvariantCulture, "{0}R", calculatedValue);
                }
            }

            //A B C D E
            if (labelDesign.Equals(TAP_LABEL_SOURCE[2], sc))
            {
                if (labelToTakeIndex >= ABVGD.Length)
                {
                    return "-";
                }
                return ABVGD[labelToTakeIndex].ToString(CultureInfo.InvariantCulture);
            }

            //1 2 3 4 5
            if (labelDesign.Equals(TAP_LABEL_SOURCE[3], sc))
            {
                // Position 0 gives "1", so numbering starts at 1.
                return (labelToTakeIndex + 1).ToString(CultureInfo.InvariantCulture);
            }

            //-2 -1 0 +1 +2
            if (labelDesign.Equals(TAP_LABEL_SOURCE[4], sc))
            {
                // Signed offsets print without a plus sign: −2 gives "-2", 0 gives "0" and 1 gives
                // "1".
                return string.Format(CultureInfo.InvariantCulture, "{0}", calculatedValue);
            }

            return null;
        }

        private string GetNeutralLabel(string labelValue)
        {
            StringComparison sc = StringComparison.OrdinalIgnoreCase;
            // Uniqueness is checked against the labels already written in this rebuild. Each
            // neutral row is written before the next one is labelled, so successive neutral rows
            // take successive free candidates.
            var currentLabels = new List<string>(LabelCollection);
            var labelDesign = (string) TapLabelCollectionView.CurrentItem;
            
            //4L 3L 2L...2R 3R 4R
            if (labelDesign.Equals(TAP_LABEL_SOURCE[1], sc))
            {
                foreach (string plabel in neutralLabels)
                {
					// The "L/R" candidates are looked up with a case-sensitive Contains, unlike
					// the other patterns.
					if (!currentLabels.Contains(plabel))
                    {
						return plabel;
                    }
                }
            }

            //A B C D E & 1 2 3 4 5
            else if (labelDesign.Equals(TAP_LABEL_SOURCE[2], sc) || labelDesign.Equals(TAP_LABEL_SOURCE[3], sc))
            {
                foreach (string plabel in neutralLabels)
                {
					// Neutral rows share one running position, so every row gets the same
					// labelValue; "C 1" is already taken by the second row, so that row moves on
					// to "C 2".
					string pLabelFormatted = string.Format(CultureInfo.InvariantCulture, plabel, labelValue);
					if (!currentLabels.Any(t => t.Equals(pLabelFormatted, StringComparison.OrdinalIgnoreCase)))
					{
						return pLabelFormatted; 
                    }
                }
            }

            //-2 -1 0 +1 +2
            else if (labelDesign.Equals(TAP_LABEL_SOURCE[4], sc))
            {
                foreach (string plabel in neutralLabels)
                {
					if(!currentLabels.Any(t => t.Equals(plabel, sc)))
                    {
						return string.Format(CultureInfo.InvariantCulture, "{0}", plabel);
                    }
                }                
            }

			// If a neutral count is set but no candidate is free, the row is marked "-". With a
			// count of 0 the candidate list is empty and the row keeps its ordinary label.
			if((int)NeutralsCountView.CurrentItem != 0)
            {
                return "-";
            }
            return labelValue;
        }

        private void InitializeCommands()
        {
            CancelCommand = new RelayCommand(() => IsCanceled = true);
            ApplyCommand = new RelayCommand(ApplyCommandExecuted, ApplyCommandCanExecute);
            // OK only clears IsCanceled; it is executable only when Apply is not, so pending
            // changes must be applied first.
            OkCommand = new RelayCommand(() => IsCanceled = false, () => !ApplyCommandCanExecute());

            // Forwards Apply's CanExecute notifications so OK is re-evaluated whenever Apply is.
            ApplyCommand.CanExecuteChanged += (s, e) =>
            {
                OkCommand.RaiseCanExecuteChanged();
            };
        }

        private void InitializeStepLabelCollection()
        {
            // The selected step type is read before the entries are cleared and assigned back
            // afterwards.
            var temp = StepTypeSelectionIndex;

            if (StepLabelTypeCollection is null)
            {
                // The collection is created once; later unit changes clear and refill the same
                // instance.
                StepLabelTypeCollection = new ObservableDictionary<string, string>();
                RaisePropertyChanged(() => StepLabelTypeCollection);
            }
            else
            {
                StepLabelTypeCollection.Clear();
            }

            switch (Unit)
            {
                case RefUnit.Inom:
                    StepLabelTypeCollection.Add("InomA", "A / Tap");
                    break;
                case RefUnit.Rnom:
                    StepLabelTypeCollection.Add("RnomA", "Ω / Tap");
                    break;
                case RefUnit.Unom:
                    StepLabelTypeCollection.Add("UnomA", "V / Tap");
                    break;
            }
            // Every unit gets a second entry for the percentage step type; its key ends in "B".
            StepLabelTypeCollection.Add($"{Unit}B", "% / Tap");

            StepTypeSelectionIndex = temp;
        }

        private void NeutralsCountView_CurrentChanged(object sender, EventArgs e)
        {
            if (neutralsSet && tapsSet)
            {
                // Only regenerates the candidates and the row range and marks a change; Data is
                // rewritten only on Apply.
                GenerateNeutralLabelPattertn();

                // set neutrals
                SetNeutralRange();
                SetHasChanges();
            }
            // Stays true once construction has ended, so every change after it is handled.
            neutralsSet = !isConstructing;
        }

        /// <summary>
        /// Creates new Data based on settings of current instance.
        /// </summary>
        private void RebuildData()
        {
            // An invalid configuration returns silently here after Validate has shown its warning
            // and reset the neutral count to 1.
            if (isConstructing || isValidating || !Validate()) return;

            // Labels are first reset to "-" or to the originals, so GetNeutralLabel's uniqueness
            // test does not see names from an earlier apply.
            RestoreOrResetLabelState();
            // The step is in the unit of the chosen column: 1.25 % with TapValue 400 gives 5.
            float stepValueAbs = StepTypeAbsolute ? StepValue : StepValue * TapValue * 0.01f;
            float fixedValue = TapValue;
            int direction = StepDirection == TapStepDirection.Up ? 1 : -1;
            int labelToTakeIndex = 0;

            for (int i = 0; i < Data.Rows.Count; i++)
            {
                float NewUnnom;
                string label;
                // Rows before the neutral range get a negative offset. With first = 5 and i = 3
                // the offset is −2, so with Up, step 5 and TapValue 400 the value is 400 + (−2 ×
                // 5) = 390.
                if (i < selectedRefTapIndexFirst)
                {
                    int val = i - selectedRefTapIndexFirst;
                    label = GetLabel(val, labelToTakeIndex, LabelGeneratorType.Left);
                    NewUnnom = fixedValue + (val * (stepValueAbs * direction));
                    labelToTakeIndex++;
                }
                else if(i <= selectedRefTapIndexSecond)
                {
                    int neutralsRange = selectedRefTapIndexSecond - selectedRefTapIndexFirst;
                    int val = i - selectedRefTapIndexSecond + (neutralsRange / 2);
                    label = GetLabel(val, labelToTakeIndex, LabelGeneratorType.Left);
                    label = GetNeutralLabel(label);
                    // Every neutral row takes the reference value unchanged.
                    NewUnnom = fixedValue + (0 * (stepValueAbs * direction));
                }
                else
                {
                    // Advanced before use, so the right side continues after the neutral group's
                    // shared position. With five left rows, letters run A–E, the neutrals use F
                    // ("F 1", "F 2") and the first right row is G.
                    labelToTakeIndex++;
                    // The first row after the range gets offset 1, giving "1R" in the L/R pattern.
                    int val = (i - selectedRefTapIndexSecond);
                    label = GetLabel(val, labelToTakeIndex, LabelGeneratorType.Right);
                    NewUnnom = fixedValue + (val * (stepValueAbs * direction));                    
                }
                // With "Unchanged", the originals were already restored above, so only the values
                // are written.
                if (!skipLabelGeneration)
                {
                    Data.Rows[i]["Label"] = label;
                }
                // Only the column of the current unit changes; the other unit columns are left as
                // they are.
                Data.Rows[i][Unit.ToString()] = NewUnnom;
            }

            // Both run only after a successful rebuild, so the saved string and the per-unit cache
            // describe what was applied.
            BuildConfigurationString();
            SaveGroupState();            
        }

        private void ResetLabels()
        {
            for (int i = 0; i < Data.Rows.Count; i++)
            {
                // "-" is also the fallback GetNeutralLabel and GetLabel use, so rows that end up
                // unlabelled show it.
                Data.Rows[i]["Label"] = "-";
            }
        }

        private bool RestoreGroupState()
        {
			bool functionResult = false;
			try
			{
				// While this flag is set, the setters below neither mark changes nor convert the
				// step, so the cached values land exactly as stored.
				isSavingOrRestoringLastState = true;
				object[] resoredState = null;
				if (UnomChecked && saveAndRestoreValues[UNOM] != null)
				{
					resoredState = saveAndRestoreValues[UNOM];
				}
				else if (RnomChecked && saveAndRestoreValues[RNOM] != null)
				{
					resoredState = saveAndRestoreValues[RNOM];
				}
				else if (InomChecked && saveAndRestoreValues[INOM] != null)
				{
					resoredState = saveAndRestoreValues[INOM];
				}

				// The casts unbox the six slots in the order SaveGroupState boxed them; returns
				// false when this unit has no cache yet.
				if (resoredState != null)
				{
					TapValue = (float)resoredState[0];
					StepValue = (float)resoredState[1];
					StepTypeSelectionIndex = (int)resoredState[2];
					TapDirSelectedIndex = (int)resoredState[3];
					RatedValueLabel = (string)resoredState[4];
					RatedValueUnit = (string)resoredState[5];

					functionResult = true;
				}

				return functionResult;
			}
			finally
			{
				isSavingOrRestoringLastState = false;
			}
        }

        private void RestoreInitialLabelState()
        {
            for (int i = 0; i < Data.Rows.Count; i++)
            {
                // Relies on the row count matching the snapshot taken at construction.
                Data.Rows[i]["Label"] = initialLabelState[i];
            }
        }

        private void RestoreOrResetLabelState()
        {
            if (((string) TapLabelCollectionView.CurrentItem).Equals(TAP_LABEL_SOURCE[0], StringComparison.Ordinal))
            {
                //reset to initial label state
                RestoreInitialLabelState();
            }
            else
            {
                ResetLabels();
            }
        }

        private void RestoreSettings()
        {
            CultureInfo culture = CultureInfo.InvariantCulture;
            if (!string.IsNullOrEmpty(this.ConfigurationString))
            {
                // Field 0, the pattern text, is not read back here.
                string[] split = this.ConfigurationString.Split(';');
                // The count is restored before the reference tap, so SelectedRefTapIndex's range
                // computation uses the saved count.
                this.NeutralsCountView.MoveCurrentTo(int.Parse(split[1], culture));

                // The unit is restored before the tap and step values, because its setter
                // overwrites them with values derived from the data. A field that fails to parse
                // throws FormatException, and fewer than eight fields throws
                // IndexOutOfRangeException.
                RefUnitSelectedIndex = int.Parse(split[2], culture);
                SelectedRefTapIndex = int.Parse(split[3], culture);
                TapValue = float.Parse(split[4], culture);
                // Set before the step type; during construction the type setter does not convert,
                // so the saved step keeps its saved meaning.
                StepValue = float.Parse(split[5], culture);
                StepTypeSelectionIndex = int.Parse(split[6], culture);
                TapDirSelectedIndex = int.Parse(split[7], culture);
            }
        }

        private void SaveGroupState()
        {
            // Boxed as float, float, int, int, string and string; RestoreGroupState casts the
            // slots back by the same positions.
            object[] savedState = { TapValue, StepValue, StepTypeSelectionIndex, TapDirSelectedIndex, RatedValueLabel, RatedValueUnit };
            if (UnomChecked)
            {
                saveAndRestoreValues[UNOM] = savedState;
            }
            else if(RnomChecked)
            {
                saveAndRestoreValues[RNOM] = savedState;
            }
            else if (InomChecked)
            {
                saveAndRestoreValues[INOM] = savedState;
            }
        }

        private void SetHasChanges()
        {
            // Values applied while loading or restoring do not count as user edits.
            if (isConstructing || isSavingOrRestoringLastState)
            {
                HasChanges = false;
                return;
            }

            HasChanges = true;
            // This also refreshes OK through the handler attached in InitializeCommands.
            ApplyCommand.RaiseCanExecuteChanged();
        }

        private bool SetNeutralRange()
        {
            int labelsCount = LabelCollection.Count();
            int lastSelectedNeutralsCount = (int)NeutralsCountView.CurrentItem;

			// Fewer rows than neutrals: a warning is shown and the previous range is kept.
			if (labelsCount < lastSelectedNeutralsCount)
			{
				MessageBoxFactory.ShowWarning(StaticUi.CHECK_TAP_COUNT, System.Windows.MessageBoxButton.OK);
				return false;
			}

			// Places the range around the reference tap. A count of 4 with reference 5 gives rows
			// 3 to 6, two to the left and one to the right; counts 0 and 1 both give the single
			// reference row.
			switch (lastSelectedNeutralsCount)
            {
                case 0:
                case 1:
                    selectedRefTapIndexFirst = this.SelectedRefTapIndex;
                    selectedRefTapIndexSecond = this.SelectedRefTapIndex;
                    break;
                case 2:
                    selectedRefTapIndexFirst = this.SelectedRefTapIndex - 1;
                    selectedRefTapIndexSecond = this.SelectedRefTapIndex;
                    break;
                case 3:
                    selectedRefTapIndexFirst = this.SelectedRefTapIndex - 1;
                    selectedRefTapIndexSecond = this.SelectedRefTapIndex + 1;
                    break;
                case 4:
                    selectedRefTapIndexFirst = this.SelectedRefTapIndex - 2;
                    selectedRefTapIndexSecond = this.SelectedRefTapIndex + 1;
                    break;
                case 5:
                    selectedRefTapIndexFirst = this.SelectedRefTapIndex - 2;
                    selectedRefTapIndexSecond = this.SelectedRefTapIndex + 2;
                    break;
            }

            return CheckNeutralsRange();
        }

        private void SetRatedLabelText()
        {
            switch (RefUnitSelectedIndex)
            {
                case 0:
                    RatedValueLabel = "U Rated";
                    RatedValueUnit = "V";
                    break;
                case 1:
                    RatedValueLabel = "I Rated";
                    RatedValueUnit = "A";
                    break;
                case 2:
                    RatedValueLabel = "R Rated";
                    RatedValueUnit = "Ω";
                    break;
            }
        }

        private void SetRefTapIndex()
        {            
            var tags = Data.AsEnumerable().Select(d=> d.Field<string>("Label"));
			var sc = StringComparison.InvariantCultureIgnoreCase;

            // Takes the first label that starts with "0" or "N" in any case, such as "0", "N" or
            // "NL". Otherwise it takes the middle row: 7 rows gives 3, 6 rows gives 3.
            if (tags.Any(d => d.StartsWith("0", sc) || d.StartsWith("N", sc)))
            {
                this.SelectedRefTapIndex = tags.ToList().IndexOf(tags.First(d => d.StartsWith("0", sc) || d.StartsWith("N", sc)));
            }
            else
            {
                this.SelectedRefTapIndex = tags.Count() / 2;
            }
        }

        private void SetStepVoltage()
        {
            string fieldName = string.Empty;
            switch (RefUnitSelectedIndex )
            {
                case 0:
                    fieldName = UNOM;
                    break;
                case 1:
                    fieldName = INOM;
                    break;
                case 2:
                    fieldName = RNOM;
                    break;
            }

            // Reads the float column for the current unit from every row.
            var Unominals = Data.AsEnumerable().Select(d=> d.Field<float>(fieldName));
            int rowsCount = Unominals.Count();
            // With zero or one row there is no step to derive, and the current step is kept.
            if (rowsCount <= 1)
            {
                return;
            }

            int neutralRange = (int) NeutralsCountView.CurrentItem;
            neutralRange = Math.Max(neutralRange, 1);

            float from = Unominals.First();
            float to = Unominals.Last();
            
            //Calculate tap stepDirection
            float val = (to - from) / (rowsCount - neutralRange);
            TapDirSelectedIndex = val > 0 ? 0 : 1;

            int selectedIndex = StepTypeSelectionIndex;
            // The absolute step is stored with the type at 0. Reassigning the previous type
            // afterwards converts it to a percentage when construction is over: 4 with TapValue
            // 400 becomes 1.
            StepTypeSelectionIndex = 0;
            StepValue = Math.Abs(val);

			StepTypeSelectionIndex = selectedIndex;
        }

		private void SetTapValueText()
        {
            // The reference value is taken from the first row of the neutral range, located by its
            // label text.
            var refTap = this.LabelCollection.ElementAt(selectedRefTapIndexFirst);
            // Matches the whole label, so "-10" or "NL" are not taken for the reference label "0" or
            // "N".
            var taps = Data.AsEnumerable().Where(d=> d.Field<string>("Label").Equals(refTap)).Select(d => d.Field<float>(Unit.ToString()));
            // The first row carrying that label supplies the value, or 0 if none is found.
            this.TapValue = taps.FirstOrDefault();
        }

        private void TapLabelCollectionView_CurrentChanged(object sender, EventArgs e)
        {
            if (neutralsSet && tapsSet)
            {
                // A new pattern only needs new candidates; the row range does not depend on the
                // pattern.
                GenerateNeutralLabelPattertn();

                SetHasChanges();
            }
            // Same gating as neutralsSet: true once construction has ended.
            tapsSet = !isConstructing;
        }

        /// <summary>
        /// Validates current state of all settings.
        /// </summary>
        /// <returns></returns>
        private bool Validate()
        {
            // Each call starts out valid and is marked invalid only by doInvalidation.
            SettingsAreValid = true;
			try
			{
				isValidating = true;
				var neutralsCount = (int)NeutralsCountView.CurrentItem;
				var refTapIndex = SelectedRefTapIndex;

				// Shows the tap-count warning and clears SettingsAreValid in one step.
				Action doInvalidation = () =>
				{
					MessageBoxFactory.ShowWarning(StaticUi.CHECK_TAP_COUNT, System.Windows.MessageBoxButton.OK);
					SettingsAreValid = false;
				};

				// The first rows cannot hold neutrals that would extend to the left of row 0; e.g.
				// ref 1 allows at most 3 neutrals.
				switch (refTapIndex)
				{
					case 0:
						if (neutralsCount > 1)
						{
							doInvalidation();
						}
						break;
					case 1:
						if (neutralsCount > 3)
						{
							doInvalidation();
						}
						break;
					case 2:
						if (neutralsCount > 5)
						{
							doInvalidation();
						}
						break;
				}

				// Nor may they extend to the right of the last row; e.g. the last row as ref allows
				// at most 2 neutrals.
				if (settingsAreValid && refTapIndex + ((neutralsCount - 1) / 2) >= LabelCollection.Count())
				{
					// For example, with 10 rows, reference 8 and 5 neutrals, 8 + 2 = 10 ≥ 10, so
					// the configuration is rejected.
					doInvalidation();
				}

				//if not valid => use default settings
				if (!settingsAreValid)
				{
					// After construction this fires the count handler, which regenerates the
					// candidates and the range and marks a pending change.
					NeutralsCountView.MoveCurrentTo(1);
				}

				return SettingsAreValid;
			}
			finally
			{
				isValidating = false;
			}
        }
    }
}
