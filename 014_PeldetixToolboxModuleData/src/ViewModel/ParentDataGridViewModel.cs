/*
 * Keeps a grid header line and a view mode in step with navigation messages sent through the
 * default messenger. An incoming NavigationMessage updates the cached profile and, for
 * measurement-history targets, the selected TrafoCheck. SetHeaderAndMode then picks a header
 * builder by target and sets Mode. Each builder opens its own database context, awaits counts of
 * header rows and writes HeaderText, whose setter raises PropertyChanged and HeaderTextLoaded. A
 * ResetViewMessage with IsReset clears the selection and header; because the builders are async
 * void, Mode changes first and the new header text arrives later.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Peldetix.Toolbox.Library.Helpers;
using Peldetix.Toolbox.Library.MVVM.CommonMessages;
using Peldetix.Toolbox.Library.MVVM.Extended;
using Peldetix.Toolbox.Module.Data.Resources;
using System;
using System.Data.Entity;
using System.Linq;
using System.Text;

namespace Peldetix.Toolbox.Module.Data.ViewModel
{
    internal class ParentDataGridViewModel : ViewModelBase
    {
        #region Constructor
        public ParentDataGridViewModel()
        {
            // Registration happens only outside design mode, so in the designer no messages
            // arrive, Mode keeps its default and DescriptionModel stays null.
            if (!IsInDesignModeStatic)
            {
                Mode = NavigationTarget.None;
                DescriptionModel = new MeasurementDescriptionModelView();
                // Both handlers run for every message of these types sent through
                // Messenger.Default while this instance is registered.
                Messenger.Default.Register<NavigationMessage>(this, NavigationMessageReceived);
                Messenger.Default.Register<ResetViewMessage>(this, Cleanup);
            }
        }
        #endregion

        #region Construction Registrations
        #endregion

        #region Event Handlers
        /// <summary>
        /// This is a public delegate field, not an event, so outside code can also assign or invoke
        /// it directly; it fires after every HeaderText assignment.
        /// </summary>
        public EventHandler HeaderTextLoaded;
        #endregion

        #region Properties
        public MeasurementDescriptionModelView DescriptionModel { get; }
        public string HeaderText
        {
            get => headerText;
            private set
            {
                headerText = value;
                RaisePropertyChanged(nameof(HeaderText));
                // Fires after PropertyChanged on every set, including null and unchanged values,
                // so listeners also see a reset or a failed header build.
                HeaderTextLoaded?.Invoke(this, EventArgs.Empty);
            }
        }
        private string headerText;

        public NavigationTarget Mode
        {
            get => mode;
            private set
            {
                mode = value;
                RaisePropertyChanged(nameof(Mode));
            }
        }
        private NavigationTarget mode;

        /// <summary>
        /// The setter is public, but setting it here does not rebuild the header; only
        /// NavigationMessageReceived triggers that.
        /// </summary>
        public Toolbox.Database.Entities.TrafoCheck TrafoCheckObject
        {
            get => trafoCheck;
            set
            {
                trafoCheck = value;
                RaisePropertyChanged(nameof(TrafoCheckObject));
            }
        }
        #endregion

        /// <summary>
        /// Last master profile received; it is replaced only when the Id differs, so a new object
        /// with the same Id keeps the old one and its Name.
        /// </summary>
        private Toolbox.Database.Entities.Profile profile;
        private Toolbox.Database.Entities.TrafoCheck trafoCheck;

        #region Methods

        public void Cleanup(ResetViewMessage message)
        {
            // Only a reset with IsReset true clears anything, and the cached profile and Mode are
            // kept.
            if (message.IsReset)
            {
                TrafoCheckObject = null;
                HeaderText = null;
            }
        }

        private void NavigationMessageReceived(NavigationMessage message)
        {
            switch (message.Type)
            {
                case NavigationTarget.ProfileHistory:
                    // Profile history reacts only to Open, while the measurement targets below
                    // also react to Update.
                    if (message.Action == Library.MVVM.CommonMessages.NavigationAction.Open)
                    {
                        // When a profile is already cached, message.MasterProfile must be non-null
                        // or reading its Id throws.
                        if (profile is null || profile.Id != message.MasterProfile.Id)
                            profile = message.MasterProfile;
                        SetHeaderAndMode(message);
                    }
                    break;

                case NavigationTarget.TRHistory:
                case NavigationTarget.WRHistory:
                case NavigationTarget.CTHistory:
                case NavigationTarget.ActiveCurrentHistory:
                case NavigationTarget.ChopHistory:
                    if (message.Action == Library.MVVM.CommonMessages.NavigationAction.Open || message.Action == Library.MVVM.CommonMessages.NavigationAction.Update)
                    {
                        if (profile is null || profile.Id != message.MasterProfile.Id)
                            profile = message.MasterProfile;

                        // Direct cast: SelectionObject must be a TrafoCheck or an
                        // InvalidCastException is thrown before any state changes.
                        var selection = (Toolbox.Database.Entities.TrafoCheck)message.SelectionObject;
                        if (TrafoCheckObject is null || TrafoCheckObject.Id != selection.Id)
                            TrafoCheckObject = selection;

                        SetHeaderAndMode(message);
                    }
                    break;
            }
        }

        private void SetHeaderAndMode(NavigationMessage message)
        {
            // The header builders are async void, so Mode is set before their text lands; only the
            // default case sets HeaderText synchronously.
            SetHeaderText(message.Type);
            Mode = message.Type;
        }

        private void SetHeaderText(NavigationTarget target)
        {
            switch (target)
            {
                case NavigationTarget.ProfileHistory:
                    SetHeaderTextAsync(true);
                    break;

                case NavigationTarget.TRHistory:
                    SetHeaderTextAsync(false);
                    break;

                case NavigationTarget.WRHistory:
                    SetTurnRationHeaderTextAsync();
                    break;

                case NavigationTarget.CTHistory:
                    SetWindingResistanceHeaderTextAsync();
                    break;

                case NavigationTarget.ChopHistory:
                    SetCapoHeaderTextAsync();
                    break;

                case NavigationTarget.ActiveCurrentHistory:
                    SetCTHeaderTextAsync();
                    break;

                default:
                    // Reached only for a target outside the six handled ones, which
                    // NavigationMessageReceived never passes.
                    HeaderText = null;
                    break;
            }
        }


        /// <summary>
        /// Used with true for profile history and false for TR history; with no cached profile
        /// nothing is written and the previous header stays.
        /// </summary>
        private async void SetHeaderTextAsync(bool isProfileSelected)
        {
            try
            {
                if (profile != null)
                {
                    using (var dbContext = new Toolbox.Database.ToolboxDatabaseEntities())
                    {
                        // Yields one row per TrafoCheck of the profile, holding the counts of its
                        // four header collections, computed by the database.
                        var headerCountsTask = dbContext.TrafoChecks.Include(t => t.TRHeaders).Include(t => t.WRHeaders).Include(t => t.CTHeaders).Include(t => t.CAPOHeaders).Where(t => t.ProfileId == profile.Id).Select(t => new { trHeaderCount = t.TRHeaders.Count, wrHeaderCount = t.WRHeaders.Count, ctHeaderCount = t.CTHeaders.Count, capoHeaderCount = t.CAPOHeaders.Count }).ToListAsync();

                        var results = await headerCountsTask;

                        int trResults = 0;
                        int wrResults = 0;
                        int ctResults = 0;
                        int capoResults = 0;
                        // Sums per-check counts, e.g. two checks with 3 and 1 TR headers give
                        // trResults 4.
                        foreach (var item in results)
                        {
                            trResults += item.trHeaderCount;
                            wrResults += item.wrHeaderCount;
                            ctResults += item.ctHeaderCount;
                            capoResults += item.capoHeaderCount;
                        }

                        // Example: profile "A", two checks, 4 TR results and no others gives
                        // "Profile: A | Measurements: 2 | TR Results: 4".
                        StringBuilder sb = new StringBuilder();
                        if (isProfileSelected)
                            sb.Append("Profile: " + profile.Name);
                        // With no checks the header is just the profile part, or an empty string
                        // when isProfileSelected is false.
                        if (results?.Count > 0)
                        {
                            // The non-profile branch reads trafoCheck.Date, so it requires a
                            // selected TrafoCheck; a null one throws, and that exception is not
                            // handled here.
                            if (isProfileSelected)
                                sb.Append($" | Measurements: {results.Count}");
                            else
                                sb.Append($"Measurement {trafoCheck.Date}");
                            if (trResults > 0)
                                sb.Append($" | TR Results: {trResults}");
                            if (wrResults > 0)
                                sb.Append($" | WR Results: {wrResults}");
                            if (ctResults > 0)
                                sb.Append($" | CT Results: {ctResults}");
                            if (capoResults > 0)
                                sb.Append($" | CAPO Results: {capoResults}");
                        }
                        HeaderText = sb.ToString();
                    }
                }
            }
            catch (System.Reflection.TargetException)
            {
                // Only TargetException is caught and clears the header; any other exception
                // escapes this async void method.
                HeaderText = null;
            }
        }

        /// <summary>
        /// Counts TRHeaders rows of the selected TrafoCheck and shows "MEASUREMENT date", adding
        /// the count only when it is above zero, e.g. 3 rows add " | TR_RESULTS: 3".
        /// </summary>
        private async void SetTurnRationHeaderTextAsync()
        {
            if (TrafoCheckObject != null)
            {
                using (var dbContext = new Toolbox.Database.ToolboxDatabaseEntities())
                {
                    // TrafoCheckObject is read again after the await for the date, so the text
                    // uses whatever is selected at that moment.
                    var headerCountTask = dbContext.TRHeaders.Where(h => h.TrafoCheckId == TrafoCheckObject.Id).CountAsync();

                    var results = await headerCountTask;

                    StringBuilder sb = new StringBuilder();
                    sb.Append(StaticUi.MEASUREMENT + " " + TrafoCheckObject.Date);
                    if (results > 0)
                        sb.Append($" | {StaticUi.TR_RESULTS}: {results}");
                    HeaderText = sb.ToString();
                }
            }
            else
                HeaderText = null;
        }

        /// <summary>
        /// Same pattern as above, counting WRHeaders rows and labelling the count with WR_RESULTS.
        /// </summary>
        private async void SetWindingResistanceHeaderTextAsync()
        {
            if (TrafoCheckObject != null)
            {
                using (var dbContext = new Toolbox.Database.ToolboxDatabaseEntities())
                {
                    var headerCountTask = dbContext.WRHeaders.Where(h => h.TrafoCheckId == TrafoCheckObject.Id).CountAsync();

                    var results = await headerCountTask;

                    StringBuilder sb = new StringBuilder();
                    sb.Append(StaticUi.MEASUREMENT + " " + TrafoCheckObject.Date);
                    if (results > 0)
                        sb.Append($" | {StaticUi.WR_RESULTS}: {results}");
                    HeaderText = sb.ToString();
                }
            }
            else
                HeaderText = null;
        }

        /// <summary>
        /// Same pattern, counting CTHeaders rows and labelling the count with CT_RESULTS.
        /// </summary>
        private async void SetCTHeaderTextAsync()
        {
            if (TrafoCheckObject != null)
            {
                using (var dbContext = new Toolbox.Database.ToolboxDatabaseEntities())
                {
                    var headerCountTask = dbContext.CTHeaders.Where(h => h.TrafoCheckId == TrafoCheckObject.Id).CountAsync();

                    var results = await headerCountTask;

                    StringBuilder sb = new StringBuilder();
                    sb.Append(StaticUi.MEASUREMENT + " " + TrafoCheckObject.Date);
                    if (results > 0)
                        sb.Append($" | {StaticUi.CT_RESULTS}: {results}");
                    HeaderText = sb.ToString();
                }
            }
            else
                HeaderText = null;
        }

        /// <summary>
        /// Same pattern, counting CAPOHeaders rows and labelling the count with CAPO_RESULTS.
        /// </summary>
        private async void SetCapoHeaderTextAsync()
        {
            if (TrafoCheckObject != null)
            {
                using (var dbContext = new Toolbox.Database.ToolboxDatabaseEntities())
                {
                    var headerCountTask = dbContext.CAPOHeaders.Where(h => h.TrafoCheckId == TrafoCheckObject.Id).CountAsync();

                    var results = await headerCountTask;

                    StringBuilder sb = new StringBuilder();
                    sb.Append(StaticUi.MEASUREMENT + " " + TrafoCheckObject.Date);
                    if (results > 0)
                        sb.Append($" | {StaticUi.CAPO_RESULTS}: {results}");
                    HeaderText = sb.ToString();
                }
            }
            else
                HeaderText = null;
        }
        #endregion
    }
}
