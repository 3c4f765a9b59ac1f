/*
 * Keeps the list of vector-group captions for the current profile and the selected entry, and
 * reloads them from the database when the messenger delivers a load or update action for the
 * current measurement id, or when an ATOS connection arrives. LoadTurnRatioDataAsync fills
 * CaptionExpression and picks a selection. The VectorGroupSelection setter passes that choice to
 * the measurement controller and broadcasts it unless this is suppressed. On an ATOS slave the
 * list is first narrowed to combinations built from the channel panels, and the multiplexer index
 * of each kept caption is stored for CurrentSelectionParameter and the notifications. The isUpdate
 * and KeepVectorGroupSelection flags last for one load and are reset after every load; Cleanup
 * removes the event handlers and the messenger registration.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Library.Data;
using Peldetix.Toolbox.Library.MVVM;
using Peldetix.Toolbox.Module.Profile.Common;

namespace Peldetix.Toolbox.Module.Profile.ViewModel.Extended
{
    public class VectorGroupSelectionViewModel : ViewModelBase, IVectorGroupSelectionViewModel
    {
        #region Fields
        /// <summary>
        /// Channel panels of the ATOS control, built when AtosConnected fires; while this is null
        /// on a slave, every load returns early.
        /// </summary>
        private List<IWrResultPanelViewModel> atosChannelModels;
        private readonly AtosControlViewModel atosModel;
        /// <summary>
        /// Set by the UpdateVectorGroups action. It makes the load change only the selected caption
        /// and stops the setter from sending a notification; it is cleared in the load's finally
        /// block.
        /// </summary>
        private bool isUpdate;
        private readonly IMeasurementController measurementController;
        /// <summary>
        /// Maps a multiplexer index (2 or 3) to the caption chosen for it in
        /// FilterAtosSelectionList; entries are overwritten but never removed.
        /// </summary>
        private readonly Dictionary<int, string> selectionMuxArgumentCollection;
        private KeyValuePair<int, string> vectorGroupSelection;
        private string vgRelaisConfig;
        #endregion

        #region Constructors
        public VectorGroupSelectionViewModel(IMeasurementController measurementController)
        {
            this.measurementController = measurementController;
            // Messages sent and received here go through the controller's messenger, so they are
            // shared with everything else registered on it.
            MessengerInstance = (IMessenger)this.measurementController.ControllerMessenger;
            isUpdate = false;
            SilentVectorGroupSelection = false;
            CaptionExpression = new ObservableDictionary<int, string>();
            selectionMuxArgumentCollection = new Dictionary<int, string>();

            // Register listener
            MessengerInstance.Register<InternalMessage<Actions>>(this, OnInternalMessageReceived);
            // The initial enabled state follows the controller's measuring state; after that,
            // MeasurementStateChanged keeps it in step.
            IsVectorGroupSelectionEnabled = !this.measurementController.IsMeasuring;

            this.measurementController.MeasurementStateChanged += MeasurementController_MeasurementStateChanged;
        }

        /// <summary>
        /// With an ATOS control the view model also waits for AtosConnected, which builds the
        /// channel list and loads the data.
        /// </summary>
        public VectorGroupSelectionViewModel(IMeasurementController measurementController, AtosControlViewModel atosModel) : this(measurementController)
        {
            this.atosModel = atosModel;
            this.atosModel.AtosConnected += atosModel_AtosConnected;
        }

        private void MeasurementController_MeasurementStateChanged(object sender, MeasurementStateEventArgs e)
        {
            IsVectorGroupSelectionEnabled = !e.IsMeasuring;
            // The property's private auto-setter raises no change notification, so it is raised
            // here.
            RaisePropertyChanged(() => IsVectorGroupSelectionEnabled);
        }

        public override void Cleanup()
        {
            if (measurementController != null)
            {
                measurementController.MeasurementStateChanged -= MeasurementController_MeasurementStateChanged;
            }
            if (atosModel != null)
            {
                atosModel.AtosConnected -= atosModel_AtosConnected;
            }
            MessengerInstance.Unregister(this);
            base.Cleanup();
        }
        #endregion

        /// <summary>
        /// Gibt die Schaltgruppen Eintraege basierend auf dem Schutz heraus, mit dem die Messung gestartet wurde.
        /// </summary>
        public ObservableDictionary<int, string> CaptionExpression { get; private set; }

        /// <summary>
        /// Returns null when no caption is selected. On a slave it returns the multiplexer index
        /// whose stored caption equals the selected one; otherwise it returns the caption's first
        /// space-separated token, so "1:2 rest" gives "1:2".
        /// </summary>
        public string CurrentSelectionParameter
        {
            get
            {
                if (string.IsNullOrEmpty(VectorGroupSelection.Value))
                {
                    return null;
                }
                if (measurementController.Configuration.IsAtosSlave)
                {
                    // FirstOrDefault returns a default pair when no caption matches, so the result
                    // is then "0".
                    var selectionParam = selectionMuxArgumentCollection.FirstOrDefault(s => s.Value == VectorGroupSelection.Value).Key.ToString(CultureInfo.InvariantCulture);
                    return selectionParam;
                }
                return VectorGroupSelection.Value.Split(' ')[0];
            }
        }

        public bool IsVectorGroupSelectionEnabled { get; private set; }
        /// <summary>
        /// Prüft ob die Schaltgruppe belassen werden soll (aufgrund einer Wiederholungsmessung) oder beim ersten Eintrag
        /// gesetzt werden soll.
        /// </summary>
        public bool KeepVectorGroupSelection { get; set; }

        public string RelaisConfigs
        {
            get { return vgRelaisConfig; }
            private set
            {
                vgRelaisConfig = value;
                RaisePropertyChanged("RelaisConfigs");
            }
        }

        /// <summary>
        /// When true, the setter only stores the value and raises the change; it does not update
        /// the controller and sends no notification.
        /// </summary>
        public bool SilentVectorGroupSelection { get; set; }

        public KeyValuePair<int, string> VectorGroupSelection
        {
            get { return vectorGroupSelection; }
            // Order: store and raise first, then update the controller unless silent, then send
            // the notification unless silent or updating. During an update reload the controller
            // still gets the new caption but no notification goes out.
            set
            {
                vectorGroupSelection = value;
                RaisePropertyChanged("VectorGroupSelection");
                if (SilentVectorGroupSelection) return;
                measurementController.SetCurrentSelectedVGCaption(value);
                if (isUpdate) return;
                SendVectorGroupNotification();
            }
        }

        /// <summary>
        /// True when there are no captions; CheckWarning raises the change after each load.
        /// </summary>
        public bool WarningVisible => CaptionExpression == null || CaptionExpression.Count < 1;

        /// <summary>
        /// Gibt das aktuell gewählte Vektorgruppenobjekt zurück.
        /// </summary>
        public async Task<VectorGroup> GetCurrentVectorGroupAsync()
        {
            using (var context = new ToolboxDatabaseEntities())
            {
                // Awaiting inside the using block finishes the lookup before the context is
                // disposed.
                return await context.VectorGroups.FindAsync(VectorGroupSelection.Key);
            }
        }

        public async Task LoadDataAsync(Actions action)
        {
            // Actions other than these two are ignored. UpdateVectorGroups sets isUpdate before
            // loading, so the load changes the selected caption instead of rebuilding the list.
            switch (action)
            {
                case Actions.LoadTurnRatioData:
                    await LoadTurnRatioDataAsync();
                    break;
                case Actions.UpdateVectorGroups:
                    isUpdate = true;
                    await LoadTurnRatioDataAsync();
                    break;
            }
        }
        /// <summary>
        /// Sendet eine Notification inklusive Vektorgruppenmessung.
        /// </summary>
        public void SendVectorGroupNotification()
        {
            var definedTrafoCheck = measurementController.CurrentTrafoCheck;
            // Pairs the current trafo check with the selected vector-group key.
            var kvp = new KeyValuePair<TrafoCheck, int>(definedTrafoCheck, VectorGroupSelection.Key);
            // Notification wird Weitergeleitet auf TurnRatioCollection. Dort wird der ausgewählte Eintrag der KeyValuePair markiert und die gemessenen Werte im ViewModel angezeigt.
            var notification = new NotificationMessage<KeyValuePair<TrafoCheck, int>>(this, kvp, "{15C102F2-C567-49C3-A65F-C6DE82C44FCB}");
            MessengerInstance.Send(notification);

            var cConfig = measurementController.Configuration;
            // The multiplexer index is sent only for a slave configuration or one in ATOS mode.
            if (!cConfig.IsAtosSlave && cConfig.Mode != ConfigurationMode.ATOS) return;

            // Only a slave's filter registers multiplexer indices; a caption without one, as on the
            // master, yields the default pair and so index 0, as in CurrentSelectionParameter.
            var vgIndex = selectionMuxArgumentCollection.FirstOrDefault(s => s.Value == VectorGroupSelection.Value).Key;
            // The index is sent as an invariant-culture string on the separate ATOS messenger.
            cConfig.AtosMessengerInstance.Send(new NotificationMessage<string>(vgIndex.ToString(CultureInfo.InvariantCulture),
                        "{A9600A54-796A-476E-9A9B-3A11E7B60967}"));
        }
        /// <summary>
        /// The channel list must exist first, because LoadTurnRatioDataAsync returns early on a
        /// slave while atosChannelModels is null. Detaching after the awaited load means only the
        /// first connection triggers this.
        /// </summary>
        private async void atosModel_AtosConnected(object sender, EventArgs e)
        {
            InitalizeAtosChannelList();
            await LoadTurnRatioDataAsync();
            // Detach event-listener
            atosModel.AtosConnected -= atosModel_AtosConnected;
        }

        /// <summary>
        /// Collects the non-null display contexts in first-to-fourth order, up to four of them;
        /// does nothing without an ATOS control.
        /// </summary>
        private void InitalizeAtosChannelList()
        {
            if (atosModel != null)
            {
                atosChannelModels = new List<IWrResultPanelViewModel>();
                if (atosModel.FirstDisplayContext != null)
                {
                    atosChannelModels.Add(atosModel.FirstDisplayContext);
                }
                if (atosModel.SecondDisplayContext != null)
                {
                    atosChannelModels.Add(atosModel.SecondDisplayContext);
                }
                if (atosModel.ThirdDisplayContext != null)
                {
                    atosChannelModels.Add(atosModel.ThirdDisplayContext);
                }
                if (atosModel.FourthDisplayContext != null)
                {
                    atosChannelModels.Add(atosModel.FourthDisplayContext);
                }
            }
        }

        private async void OnInternalMessageReceived(InternalMessage<Actions> message)
        {
            // Actions addressed to another measurement id are ignored.
            if (message.Id != measurementController.CurrentId) return;
            await LoadDataAsync(message.Content);
        }

        private void CheckWarning()
        {
            RaisePropertyChanged("WarningVisible");
        }


        /// <summary>
        /// Ladet die Messdaten in das VectorGroupSelection-Objekt
        /// </summary>
        private async Task LoadTurnRatioDataAsync()
        {
            if (measurementController.Configuration.IsAtosSlave && atosChannelModels == null) return;
            // While a measurement runs, only update reloads continue.
            if (measurementController.IsMeasuring && !isUpdate) return;
            // Wir wollen keinen doppelten KeyValuePairs
            if (!isUpdate && CaptionExpression.Count > 0) CaptionExpression.Clear();
            using (var context = new ToolboxDatabaseEntities())
            {
                try
                {
                    // Saved before the list is rebuilt, so KeepVectorGroupSelection can select the
                    // same key again afterwards.
                    var selectionToKeep = VectorGroupSelection.Key;
                    // SingleAsync throws when the profile id matches no row or several rows; the
                    // finally block still resets the flags.
                    var profile = await context.Profiles.Include(x => x.VectorGroups)
                        .SingleAsync(p => p.Id == measurementController.ModuleControllerInstance.CurrentProfile.Id);
                    if (profile.VectorGroups.Count > 0)
                    {
                        var wsSelectionCollection = await
                            Task.Run(
                                () => SelectionDataFactory.WsSelectionCollection(context, profile));

                        if (measurementController.Configuration.IsAtosSlave)
                        {
                            // Im ATOS Sequenzmodus werden die Schaltgruppeneinträge gefiltert, um Mehrfachmessungen von einzigartigen WS-Kombinationen sowie toten WSCs (wie 3-21 im YNyn bei einer Phase) zu unterbinden.
                            FilterAtosSelectionList(wsSelectionCollection);
                        }

                        // Returning here still runs the finally block. Since a non-update load has
                        // already cleared the list, WarningVisible then becomes true.
                        if (wsSelectionCollection.Count < 1) return;

                        if (!isUpdate)
                        {
                            // In manchen Setups muss die Liste erst initialisiert werden 
                            foreach (var kv in wsSelectionCollection)
                            {
                                CaptionExpression.Add(kv.Key, kv.Value);
                            }

                            // Standardmäßig setzen wir das erste Element als Selektiert.
                            if (KeepVectorGroupSelection)
                            {
                                // Das vorher ausgewählte Element behalten. Wird verwendet wenn man die Messung wiederholt und das SelectedIndex so beizubehalten wird.
                                SilentVectorGroupSelection = true;
                                try
                                {
                                    // Silent mode restores the earlier key without updating the
                                    // controller or sending a notification. Single throws if that
                                    // key is missing from the new list, and the finally block
                                    // still turns silent mode off.
                                    VectorGroupSelection = CaptionExpression.Single(c => c.Key == selectionToKeep);
                                }
                                finally
                                {
                                    SilentVectorGroupSelection = false;
                                }
                            }
                            else
                            {
                                // Picks the first caption in the dictionary's enumeration order;
                                // because isUpdate is false, the setter updates the controller and
                                // sends the notification.
                                VectorGroupSelection = CaptionExpression.ElementAt(0);
                            }
                        }
                        else
                        {
                            // Hier geht es um Multifrequenzmessungen. Hierbei wird bei der Bestimmung der Wicklungssysteme nicht auf die Bemessung geachtet werden. Die Einträge in wsSelectionCollections wird 
                            // anhand des aktuellen Eintrags entsprechend angepasst.
                            var currentSelectedItemId = VectorGroupSelection.Key;
                            // A missing key yields a default pair whose Value is null, and the
                            // check below treats that case as "nothing to do".
                            var newItem = wsSelectionCollection.SingleOrDefault(nt => nt.Key == currentSelectedItemId);
                            var oldItem = CaptionExpression.SingleOrDefault(oi => oi.Key == currentSelectedItemId);
  
                            // When the key is missing from the new data, or its caption is
                            // unchanged, the reload stops without changes.
                            if (newItem.Value == null || newItem.Value == oldItem.Value) return;

                            // Replaces only the selected caption, then assigns the selection again
                            // so it holds the new text. isUpdate is still true, so the controller
                            // is updated but no notification is sent.
                            CaptionExpression[newItem.Key] = newItem.Value;
                            VectorGroupSelection = CaptionExpression.Single(x => x.Key == newItem.Key);
                        }

                        if (measurementController.Configuration.IsAtosSlave)
                        {
                            // Schaltgruppenbezeichnungen an Ctrl+Panel weitergeben zur Anzeige in der Ergebnisvorschau.
                            MessengerInstance.Send(new NotificationMessage<ICollection<string>>(CaptionExpression.Values, "{03F97DBE-8F4B-41A7-B27B-F1A7CE0FFE40}"));
                        }

                        CheckWarning();
                    }
                }
                finally
                {
                    // Nach dem Lade-Vorgang muss der isUpdate-Flag und KeepVectorGroupSelection Flag zurückgesetzt werden, da es nach jedem Lade-Vorgang einmalig ist.
                    isUpdate = false;
                    // Both flags apply to one load only, and the warning is recalculated on every
                    // exit path, including exceptions.
                    KeepVectorGroupSelection = false;
                    CheckWarning();
                }
            }
        }


        /// <summary>
        /// On a slave, keeps only captions whose first token equals a "primary:secondary" or
        /// "primary:tertiary" winding-system pair taken from channels A, B and C. Each pair needs a
        /// primary selection other than 0 that is lower than the other channel's selection. For
        /// example, primary 1 and secondary 2 give the pair of the WS names at those source
        /// indices, and it is stored under mux index 2.
        /// </summary>
        private void FilterAtosSelectionList(IDictionary<int, string> dict)
        {
            if (dict.Count == 0) return;
            var prmChannel = TrControlModelHelper.ResultPanelModelSelection(atosChannelModels, 'A');
            var secChannel = TrControlModelHelper.ResultPanelModelSelection(atosChannelModels, 'B');
            var terChannel = TrControlModelHelper.ResultPanelModelSelection(atosChannelModels, 'C');

            var combinations = new List<string>();
            // check first triple
            if (prmChannel != null && prmChannel.WsSelection != 0 && secChannel != null && prmChannel.WsSelection < secChannel.WsSelection)
            {
                var datastring = $"{prmChannel.WsSource.ElementAt(prmChannel.WsSelection).Key.WS}:{secChannel.WsSource.ElementAt(secChannel.WsSelection).Key.WS}";
                combinations.Add(datastring);
                // Single throws unless exactly one caption starts with the pair string.
                HandleMuxArgumenCollection(2, dict.Values.Single(v => v.StartsWith(datastring)));
            }

            // check second triple
            if (prmChannel != null && prmChannel.WsSelection != 0 && prmChannel.WsSelection < terChannel?.WsSelection && secChannel?.WsSelection < terChannel.WsSelection)
            {
                var datastring = $"{prmChannel.WsSource.ElementAt(prmChannel.WsSelection).Key.WS}:{terChannel.WsSource.ElementAt(terChannel.WsSelection).Key.WS}";
                combinations.Add(datastring);
                HandleMuxArgumenCollection(3, dict.Values.Single(v => v.StartsWith(datastring)));
            }

            // Non-unique entries are removed
            foreach (var cd in dict.Values.ToArray())
            {
                var dl = cd.Split(' ')[0];
                if (combinations.Any(c => c.Equals(dl, StringComparison.Ordinal))) continue;
                // Removes the entry whose caption starts with this one; Single throws if several
                // captions share that prefix.
                dict.Remove(dict.Single(x => x.Value.StartsWith(cd)).Key);
            }
        }

        /// <summary>
        /// Adds the index, or replaces its caption if it already exists.
        /// </summary>
        private void HandleMuxArgumenCollection(int key, string arg)
        {
            if (selectionMuxArgumentCollection.ContainsKey(key))
            {
                selectionMuxArgumentCollection[key] = arg;
            }
            else
            {
                selectionMuxArgumentCollection.Add(key, arg);
            }
        }
    }
}
