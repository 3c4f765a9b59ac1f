/*
 * Edits nominal current (Inom) values of the setup taps on the current profile's winding systems:
 * one value on the first winding system and ten on the second, each shown as editable text.
 * LoadAsync reads the taps from the database into TapInfo objects, the string properties edit that
 * text, validate it and mark the controller as changed, and SaveChangesAsync writes everything
 * back when the controller raises SavingChanges. The controller's events drive the rest:
 * EditModeChanged toggles IsReadOnly, RollbackChanges reloads, and ModuleClosing runs Cleanup.
 * Loading and saving both rely on the winding systems sorting by WS and on the second system's
 * taps arriving in the same order as the TapInfo array.
 */
using Peldetix.Toolbox.Library.MVVM;
using Peldetix.Toolbox.Module.Profile.Validation;
using Peldetix.Toolbox.Module.Profile.Common;
using Peldetix.Toolbox.Module.Profile.Resources;
using System;
using System.ComponentModel;
using System.Data.Entity;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace Peldetix.Toolbox.Module.Profile.ViewModel
{
    public class SpecialCurrentTransformerWindingSystemViewModel : ValidatableViewModelBase
    {
        /// <summary>
        /// Bounds the load and save loops; it equals the length of secondaryTapInfos, and the
        /// second winding system must have at least this many taps.
        /// </summary>
        private const int MaxSecondaryTaps = 10;

        private readonly IModuleController controller;
        /// <summary>
        /// Backs the Secondary property; its PropertyName "Secondary" is what LoadAsync raises
        /// PropertyChanged with, so it must match that property's name.
        /// </summary>
        private readonly SpecialCurrentTransformerWindingSystemViewModel.TapInfo primaryTapInfo =
            new SpecialCurrentTransformerWindingSystemViewModel.TapInfo("Secondary", "H1-H2");
        /// <summary>
        /// Index order ties each entry to one property (X1X2 is 0 through X4X5 at 9) and to the tap
        /// at the same index in the second winding system. PropertyName must equal the property
        /// name for the notifications raised in LoadAsync.
        /// </summary>
        readonly SpecialCurrentTransformerWindingSystemViewModel.TapInfo[] secondaryTapInfos =
        {
            new TapInfo("X1X2", "X1-X2"),
            new TapInfo("X1X3", "X1-X3"),
            new TapInfo("X1X4", "X1-X4"),
            new TapInfo("X1X5", "X1-X5"),
            new TapInfo("X2X3", "X2-X3"),
            new TapInfo("X2X4", "X2-X4"),
            new TapInfo("X2X5", "X2-X5"),
            new TapInfo("X3X4", "X3-X4"),
            new TapInfo("X3X5", "X3-X5"),
            new TapInfo("X4X5", "X4-X5")
        };
        /// <summary>
        /// Range 0.1 to 100000 with 3 decimal digits; the constructor applies it to the ten X
        /// properties.
        /// </summary>
        readonly Validation.FloatValidationRule primaryINomValidation =
            CreateFloatValidationRule(0.1f, 100000.0f, 3);
        /// <summary>
        /// Range 0.001 to 10 with 3 decimal digits; the constructor applies it to Secondary.
        /// </summary>
        readonly Validation.FloatValidationRule secondaryINomValidation = CreateFloatValidationRule(0.001f, 10.0f, 3);

        private bool isReadOnly;

        /// <summary>
        /// Holds one tap's edited text together with its last parsed value; the text is the source
        /// of truth while editing, and the value is derived from it on read.
        /// </summary>
        internal class TapInfo
        {
            public TapInfo(string propertyName, string description, float? iNom = null)
            {
                PropertyName = propertyName ?? throw new ArgumentNullException(nameof(propertyName));
                Description = description ?? throw new ArgumentNullException(nameof(description));
                INom = iNom;
            }

            public string PropertyName
            {
                get;
                set;
            }
            public string Description
            {
                get;
                set;
            }
            public string INomString
            {
                get;
                set;
            }
            /// <summary>
            /// Reading reparses INomString with the current culture. On success the parsed value is
            /// stored; otherwise the last stored value comes back. For example, with a stored value
            /// of 5 and text "abc" or empty, the result is still 5.
            /// </summary>
            public float? INom
            {
                get
                {
                    float iNom;
                    if (float.TryParse(INomString, out iNom)) this.iNom = iNom;
                    return this.iNom;
                }
                // Writing the value also rewrites INomString in the current culture, or sets it to
                // empty for null, so the text and the value start out in step after a load.
                set
                {
                    this.iNom = value;
                    INomString = this.iNom.HasValue
                        ? iNom.Value.ToString(CultureInfo.CurrentCulture)
                        : string.Empty;
                }
            }

            float? iNom;
        }

        /// <summary>
        /// IsReadOnly starts true until the controller reports edit mode. Rules are added before
        /// LoadAsync because it ends with ValidateAll. LoadAsync is not awaited, so the event
        /// subscriptions below are made while loading is still running.
        /// </summary>
        public SpecialCurrentTransformerWindingSystemViewModel(IModuleController controller)
        {
            this.controller = controller;

            this.IsReadOnly = true;

            this.Validator.AddRule(nameof(X1X2), () => this.primaryINomValidation.Validate(this.X1X2));
            this.Validator.AddRule(nameof(X1X3), () => this.primaryINomValidation.Validate(this.X1X3));
            this.Validator.AddRule(nameof(X1X4), () => this.primaryINomValidation.Validate(this.X1X4));
            this.Validator.AddRule(nameof(X1X5), () => this.primaryINomValidation.Validate(this.X1X5));
            this.Validator.AddRule(nameof(X2X3), () => this.primaryINomValidation.Validate(this.X2X3));
            this.Validator.AddRule(nameof(X2X4), () => this.primaryINomValidation.Validate(this.X2X4));
            this.Validator.AddRule(nameof(X2X5), () => this.primaryINomValidation.Validate(this.X2X5));
            this.Validator.AddRule(nameof(X3X4), () => this.primaryINomValidation.Validate(this.X3X4));
            this.Validator.AddRule(nameof(X3X5), () => this.primaryINomValidation.Validate(this.X3X5));
            this.Validator.AddRule(nameof(X4X5), () => this.primaryINomValidation.Validate(this.X4X5));

            this.Validator.AddRule("Secondary", () => this.secondaryINomValidation.Validate(this.Secondary));

            this.LoadAsync();

            this.controller.EditModeChanged += this.Controller_EditModeChanged;
            this.controller.SavingChanges += this.Controller_SavingChangesAsync;
            this.controller.RollbackChanges += this.Controller_RollbackChanges;
            this.controller.ModuleClosing += this.Controller_ModuleClosing;
        }

        /// <summary>
        /// Detaches from all four controller events; ModuleClosing calls this too, so the instance
        /// stops reacting once the module closes.
        /// </summary>
        public override void Cleanup()
        {
            this.controller.EditModeChanged -= this.Controller_EditModeChanged;
            this.controller.SavingChanges -= this.Controller_SavingChangesAsync;
            this.controller.RollbackChanges -= this.Controller_RollbackChanges;
            this.controller.ModuleClosing -= this.Controller_ModuleClosing;
            base.Cleanup();
        }

        #region Public Properties

        /// <summary>
        /// Bound to primaryTapInfo, not to the tap array. The setter stores the raw text, notifies,
        /// validates it against the 0.001 to 10 rule and marks the controller dirty, even when the
        /// text is unchanged.
        /// </summary>
        public string Secondary
        {
            get { return this.primaryTapInfo.INomString; }
            set
            {
                this.primaryTapInfo.INomString = value;
                RaisePropertyChanged(nameof(this.Secondary));

                ValidateProperty(nameof(this.Secondary));
                this.controller.SetHasChanges(true);
            }
        }

        /// <summary>
        /// The ten tap properties share one pattern: store the text at a fixed array index, notify,
        /// validate with the 0.1 to 100000 rule and mark the controller dirty.
        /// </summary>
        public string X1X2
        {
            get { return this.secondaryTapInfos[0].INomString; }
            set
            {
                this.secondaryTapInfos[0].INomString = value;
                RaisePropertyChanged(nameof(this.X1X2));

                ValidateProperty(nameof(this.X1X2));
                this.controller.SetHasChanges(true);
            }
        }

        public string X1X3
        {
            get { return this.secondaryTapInfos[1].INomString; }
            set
            {
                this.secondaryTapInfos[1].INomString = value;
                RaisePropertyChanged(nameof(this.X1X3));

                ValidateProperty(nameof(this.X1X3));
                this.controller.SetHasChanges(true);
            }
        }

        public string X1X4
        {
            get { return this.secondaryTapInfos[2].INomString; }
            set
            {
                this.secondaryTapInfos[2].INomString = value;
                RaisePropertyChanged(nameof(this.X1X4));

                ValidateProperty(nameof(this.X1X4));
                this.controller.SetHasChanges(true);
            }
        }

        public string X1X5
        {
            get { return this.secondaryTapInfos[3].INomString; }
            set
            {
                this.secondaryTapInfos[3].INomString = value;
                RaisePropertyChanged(nameof(this.X1X5));

                ValidateProperty(nameof(this.X1X5));
                this.controller.SetHasChanges(true);
            }
        }

        public string X2X3
        {
            get { return this.secondaryTapInfos[4].INomString; }
            set
            {
                this.secondaryTapInfos[4].INomString = value;
                RaisePropertyChanged(nameof(this.X2X3));

                ValidateProperty(nameof(this.X2X3));
                this.controller.SetHasChanges(true);
            }
        }

        public string X2X4
        {
            get { return this.secondaryTapInfos[5].INomString; }
            set
            {
                this.secondaryTapInfos[5].INomString = value;
                RaisePropertyChanged(nameof(this.X2X4));

                ValidateProperty(nameof(this.X2X4));
                this.controller.SetHasChanges(true);
            }
        }

        public string X2X5
        {
            get { return this.secondaryTapInfos[6].INomString; }
            set
            {
                this.secondaryTapInfos[6].INomString = value;
                RaisePropertyChanged(nameof(this.X2X5));

                ValidateProperty(nameof(this.X2X5));
                this.controller.SetHasChanges(true);
            }
        }

        public string X3X4
        {
            get { return this.secondaryTapInfos[7].INomString; }
            set
            {
                this.secondaryTapInfos[7].INomString = value;
                RaisePropertyChanged(nameof(this.X3X4));

                ValidateProperty(nameof(this.X3X4));
                this.controller.SetHasChanges(true);
            }
        }

        public string X3X5
        {
            get { return this.secondaryTapInfos[8].INomString; }
            set
            {
                this.secondaryTapInfos[8].INomString = value;
                RaisePropertyChanged(nameof(this.X3X5));

                ValidateProperty(nameof(this.X3X5));
                this.controller.SetHasChanges(true);
            }
        }

        public string X4X5
        {
            get { return this.secondaryTapInfos[9].INomString; }
            set
            {
                this.secondaryTapInfos[9].INomString = value;
                RaisePropertyChanged(nameof(this.X4X5));

                ValidateProperty(nameof(this.X4X5));
                this.controller.SetHasChanges(true);
            }
        }

        /// <summary>
        /// Only the constructor and EditModeChanged set this; the private setter keeps the view
        /// from changing it.
        /// </summary>
        public bool IsReadOnly
        {
            get { return this.isReadOnly; }
            private set
            {
                this.isReadOnly = value;
                this.RaisePropertyChanged(nameof(this.IsReadOnly));
            }
        }

        #endregion

        /// <summary>
        /// The error message is built from the same minimum, maximum and digit count passed to the
        /// rule, so message and rule cannot drift apart.
        /// </summary>
        private static FloatValidationRule CreateFloatValidationRule(float minimumValue, float maximumValue, int decimalDigits)
        {
            return new FloatValidationRule(minimumValue, maximumValue, decimalDigits, true,
                string.Format(StaticUi.INVALID_INOM_VALUE, minimumValue, maximumValue, decimalDigits));
        }

        #region Controller Events Handler

        private void Controller_ModuleClosing(object sender, EventArgs e)
        {
            this.Cleanup();
        }

        /// <summary>
        /// Reloading overwrites every TapInfo from the database, which discards edited text that
        /// was never saved.
        /// </summary>
        private void Controller_RollbackChanges(object sender, EventArgs e)
        {
            this.LoadAsync();
        }

        private void Controller_EditModeChanged(object sender, EditModeEventArgs e)
        {
            this.IsReadOnly = !e.IsInEditMode;
        }

        /// <summary>
        /// The controller does not wait for this handler. If the save throws, SetHasChanges(false)
        /// is skipped, so the controller still reports changes.
        /// </summary>
        private async void Controller_SavingChangesAsync(object sender, EventArgs e)
        {
            await this.SaveChangesAsync();
        }

        #endregion

        /// <summary>
        /// Loads the current profile's winding systems ordered by WS, with their taps included. The
        /// first system supplies the single Secondary value and the second supplies the ten tap
        /// values. Assigning INom refreshes each text, and PropertyChanged is raised by
        /// PropertyName so the bindings pick up the new text.
        /// </summary>
        private async void LoadAsync()
        {
            using (var context = new Database.ToolboxDatabaseEntities())
            {
                var windingSystems = await context.WindingSystems
                    .Where(ws => ws.ProfileId == this.controller.CurrentProfile.Id)
                    .OrderBy(ws => ws.WS)
                    .Include(ws => ws.SetupTaps)
                    .ToListAsync();

                // Assumes at least two winding systems; with fewer, indexing throws.
                var primaryWindingSystem = windingSystems[0];
                var secondaryWindingSystem = windingSystems[1];

                // Single throws unless the first winding system has exactly one tap.
                var primaryTap = primaryWindingSystem.SetupTaps.Single();
                this.primaryTapInfo.INom = primaryTap.Inom;
                RaisePropertyChanged(this.primaryTapInfo.PropertyName);

                var secondaryTaps = secondaryWindingSystem.SetupTaps.ToArray();
                // Taps are matched by position in SetupTaps as loaded, so a tenth tap must exist,
                // and any taps past the tenth are ignored.
                for (int i = 0; i < SpecialCurrentTransformerWindingSystemViewModel.MaxSecondaryTaps; i++)
                {
                    this.secondaryTapInfos[i].INom = secondaryTaps[i].Inom;
                    RaisePropertyChanged(this.secondaryTapInfos[i].PropertyName);
                }
            }
            // Runs after the context is disposed, checking every registered rule against the
            // freshly loaded text.
            this.Validator.ValidateAll();
        }

        /// <summary>
        /// Repeats LoadAsync's query and position matching, then copies each TapInfo's Description
        /// and INom onto the matching entity before saving in one batch.
        /// </summary>
        private async Task SaveChangesAsync()
        {
            using (var context = new Database.ToolboxDatabaseEntities())
            {
                var windingSystems = await context.WindingSystems
                    .Where(ws => ws.ProfileId == this.controller.CurrentProfile.Id)
                    .OrderBy(ws => ws.WS)
                    .Include(ws => ws.SetupTaps)
                    .ToListAsync();

                var primaryWindingSystem = windingSystems[0];
                var secondaryWindingSystem = windingSystems[1];

                var primaryTap = primaryWindingSystem.SetupTaps.Single();
                primaryTap.Description = this.primaryTapInfo.Description;
                // INom reparses the edited text here, so text that does not parse saves the last
                // successfully parsed value instead of the text.
                primaryTap.Inom = this.primaryTapInfo.INom;

                var secondaryTaps = secondaryWindingSystem.SetupTaps.ToArray();
                for (int i = 0; i < SpecialCurrentTransformerWindingSystemViewModel.MaxSecondaryTaps; i++)
                {
                    secondaryTaps[i].Description = this.secondaryTapInfos[i].Description;
                    secondaryTaps[i].Inom = this.secondaryTapInfos[i].INom;
                }

                // Uses the long-timeout saver, and the update message below is sent only after it
                // completes.
                await Database.Queries.LongTimeoutSaver.SaveAsync(context);

                // Tells the rest of the module, tagged with the controller's current id, that tap
                // settings were updated so it can refresh.
                this.controller.ModuleMessenger.Send(new InternalMessage<Actions>(this.controller.CurrentId,
                    Actions.UpdateTapSettings));
            }

            // Reached only after a successful save and disposal of the context; it clears the
            // dirty flag that the property setters raise.
            this.controller.SetHasChanges(false);
        }
    }
}
