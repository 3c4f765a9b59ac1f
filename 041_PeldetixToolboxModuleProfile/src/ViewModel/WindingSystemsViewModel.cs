using System;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Library.MVVM;
using Peldetix.Toolbox.Module.Profile.Common;
using Peldetix.DataAdapter;

namespace Peldetix.Toolbox.Module.Profile.ViewModel
{
    /// <summary>
    /// Represents a view model for managing a collection of winding systems and their associated winding components.
    /// </summary>
    /// <remarks>WindingSystemsViewModel exposes properties and methods for loading and displaying winding
    /// systems and their component details. The models are reloaded when a refresh message arrives through the
    /// module's messenger.</remarks>
    public class WindingSystemsViewModel : ViewModelBase
    {
        #region private Members
        private readonly IModuleController controller;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the WindingSystemsViewModel class for the specified controller identifier.
        /// </summary>
        /// <param name="id">The unique identifier of the controller for which to initialize the view model.</param>
        public WindingSystemsViewModel(string id)
        {
            Windings = new ObservableCollection<WindingSystemViewModel>();
            controller = Helper.GetControllerInstance(id);
            MessengerInstance = controller.ModuleMessenger;
            // The load starts without being awaited, so the constructor returns before the
            // collections are filled.
            InitializeModelsAsync();
            MessengerInstance.Register<InternalMessage<Actions>>(this, message =>
            {
                // Each Refresh message repeats the whole load, clearing and rebuilding the models.
                if (message.Content == Actions.Refresh) InitializeModelsAsync();
            });
        }
        #endregion

        #region public Methods
        public override void Cleanup()
        {
            foreach (var w in Windings)
            {
                w?.Cleanup();
            }
            SpecialCurrentTransformerWinding?.Cleanup();
            // Unregistering stops refresh messages from reloading into a cleaned-up instance.
            MessengerInstance?.Unregister(this);
            base.Cleanup();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the collection of winding systems managed by the application.
        /// </summary>
        public ObservableCollection<WindingSystemViewModel> Windings { get; }

        private SpecialCurrentTransformerWindingSystemViewModel specialCurrentTransformerWinding;
        /// <summary>
        /// Gets or sets the view model for the special current transformer winding system.
        /// </summary>
        public SpecialCurrentTransformerWindingSystemViewModel SpecialCurrentTransformerWinding
        {
            get => specialCurrentTransformerWinding;
            set
            {
                specialCurrentTransformerWinding = value;
                RaisePropertyChanged(() => SpecialCurrentTransformerWinding);
            }
        }

        private bool isSpecialCurrentTransformerWinding;
        /// <summary>
        /// Gets or sets a value indicating whether the winding configuration represents a special current transformer
        /// winding.
        /// </summary>
        /// <remarks>Changing this property also updates the value of the related standard windings
        /// indicator.</remarks>
        public bool IsSpecialCurrentTransformerWinding
        {
            get => isSpecialCurrentTransformerWinding;
            set
            {
                isSpecialCurrentTransformerWinding = value;
                RaisePropertyChanged(() => IsSpecialCurrentTransformerWinding);
                // IsStandardWindings is derived from this flag and has no setter, so its change is
                // raised here.
                RaisePropertyChanged(() => IsStandardWindings);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the current winding configuration uses standard windings.
        /// </summary>
        public bool IsStandardWindings => !IsSpecialCurrentTransformerWinding;
        #endregion
        #region Private Methods
        /// <summary>
        /// Asynchronously initializes the view model with data from the database, configuring winding systems and
        /// related controller state based on the current profile.
        /// </summary>
        /// <remarks>This method clears any existing winding configurations and determines whether the
        /// current profile matches a special current transformer configuration. It updates the collection
        /// of available winding systems accordingly. If the controller is in Offline mode, the method returns without
        /// accessing the database.</remarks>
        private async void InitializeModelsAsync()
        {
            // In offline mode the method returns before clearing, so any models already shown stay
            // in place.
            if (controller.Mode == Library.MVVM.CommonMessages.NavigationAction.Offline) return;
            // Both views are emptied and the flag reset before the awaited query, so stale models
            // are not displayed while loading.
            Windings.Clear();
            SpecialCurrentTransformerWinding = null;
            IsSpecialCurrentTransformerWinding = false;
            using (var context = new ToolboxDatabaseEntities())
            {
                var entries = await context.WindingSystems
                    .Where(ws => ws.ProfileId == controller.CurrentProfile.Id)
                    .OrderBy(ws => ws.WS)
                    .Include(ws => ws.SetupTaps)
                    .ToListAsync();
                // The dedicated layout is considered only for exactly two windings, where the
                // first has one setup tap and the second has ten. Any other shape leaves the flag
                // false.
                if (entries.Count == 2 && entries[0].SetupTaps.Count == 1 && entries[1].SetupTaps.Count == 10)
                {
                    var winding2Id = entries[1].Id;
                    // The vector group is looked up through the second winding. If none exists,
                    // the result is null and the "0" comparison fails.
                    var vectorGroup = await context.VectorGroups.Where(vg => vg.WindingSystemId1 == winding2Id)
                        .Select(vg => vg.VectorGroupDescription).FirstOrDefaultAsync();
                    // All three conditions must hold: both windings resolve to Winding_C_ and the
                    // vector group description is exactly "0".
                    IsSpecialCurrentTransformerWinding =
                        ProfilTypes.GetWinding(entries[0].WSystem) == ProfilTypes.strWinding.Winding_C_ &&
                        ProfilTypes.GetWinding(entries[1].WSystem) == ProfilTypes.strWinding.Winding_C_ && vectorGroup == "0";
                }
                // Only one of the two views is filled. Standard windings stay empty when the
                // dedicated editor is used.
                if (IsSpecialCurrentTransformerWinding)
                {
                    SpecialCurrentTransformerWinding = new SpecialCurrentTransformerWindingSystemViewModel(controller);

                }
                else
                {
                    foreach (var item in entries)
                    {
                        // The stored WS value is cast to the adapter's WS type that each winding
                        // view model is built for.
                        var model = new WindingSystemViewModel(controller, (DataAdapter.DataAdapter.WS)item.WS);
                        Windings.Add(model);
                    }
                }
            }
        }
        #endregion
    }
}
