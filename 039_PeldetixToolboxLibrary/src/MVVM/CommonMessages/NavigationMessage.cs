using GalaSoft.MvvmLight.Messaging;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Library.Helpers;

namespace Peldetix.Toolbox.Library.MVVM.CommonMessages
{
    /// <summary>
    /// Tells the modules and the host what happened to (or should happen with) a profile and its
    /// selected object (e.g. a trafo check): Type names the target, Action the action.
    /// </summary>
    public class NavigationMessage : MessageBase, INavigationMessage
    {
        public NavigationMessage(Profile masterProfile, object selectionObject, NavigationTarget type, NavigationAction action, params object[] additionalParameter)
        {
            Set(masterProfile, selectionObject, type, action, additionalParameter);
        }

        public NavigationMessage(object sender, Profile masterProfile, object selectionObject, NavigationTarget type, NavigationAction action, params object[] additionalParameter)
            : base(sender)
        {
            Set(masterProfile, selectionObject, type, action, additionalParameter);
        }

        public object[] AdditionalParameter { get; private set; }

        public object SelectionObject { get; private set; }

        public Profile MasterProfile { get; private set; }

        public NavigationTarget Type { get; private set; }

        public NavigationAction Action { get; private set; }

        private void Set(Profile masterProfile, object selectionObject, NavigationTarget type, NavigationAction action, object[] additionalParameter)
        {
            MasterProfile = masterProfile;
            SelectionObject = selectionObject;
            Type = type;
            Action = action;
            AdditionalParameter = additionalParameter;
        }
    }

    /// <summary>
    /// Asks the host to close or hide the module (ribbon tab) with the given id.
    /// </summary>
    public class PluginMessage : MessageBase, IPluginMessage
    {
        public PluginMessage(string pluginId, PluginAction action)
        {
            PluginId = pluginId;
            Action = action;
        }

        public PluginAction Action { get; private set; }

        public string PluginId { get; private set; }
    }

    /// <summary>
    /// Tells the views to clear what they show (IsReset true).
    /// </summary>
    public class ResetViewMessage : MessageBase
    {
        public ResetViewMessage(object sender, bool isReset)
            : base(sender)
        {
            IsReset = isReset;
        }

        public bool IsReset { get; private set; }
    }

    /// <summary>
    /// Base of the messages about removed measurements: the trafo check, the ids and the stage.
    /// </summary>
    public abstract class MeasurementRemoveMessageBase : MessageBase
    {
        protected MeasurementRemoveMessageBase(int parentTrafoCheckId, System.Collections.Generic.IEnumerable<int> idCollection, MeasurementActionType actionType)
        {
            ParentTrafoCheckId = parentTrafoCheckId;
            IdCollection = System.Linq.Enumerable.ToList(idCollection);
            ActionType = actionType;
        }

        protected MeasurementRemoveMessageBase(object sender, int parentTrafoCheckId, System.Collections.Generic.IEnumerable<int> idCollection, MeasurementActionType actionType)
            : this(parentTrafoCheckId, idCollection, actionType)
        {
            Sender = sender;
        }

        public int ParentTrafoCheckId { get; private set; }

        public System.Collections.Generic.ICollection<int> IdCollection { get; private set; }

        public MeasurementActionType ActionType { get; private set; }
    }

    public class TrHeadersRemoveMessage : MeasurementRemoveMessageBase
    {
        public TrHeadersRemoveMessage(int parentTrafoCheckId, System.Collections.Generic.IEnumerable<int> idCollection, MeasurementActionType actionType)
            : base(parentTrafoCheckId, idCollection, actionType)
        {
        }
    }

    public class WrHeadersRemoveMessage : MeasurementRemoveMessageBase
    {
        public WrHeadersRemoveMessage(int parentTrafoCheckId, System.Collections.Generic.IEnumerable<int> idCollection, MeasurementActionType actionType)
            : base(parentTrafoCheckId, idCollection, actionType)
        {
        }
    }

    public class WrResultsRemoveMessage : MeasurementRemoveMessageBase
    {
        public WrResultsRemoveMessage(int parentTrafoCheckId, System.Collections.Generic.IEnumerable<int> idCollection, MeasurementActionType actionType)
            : base(parentTrafoCheckId, idCollection, actionType)
        {
        }

        public WrResultsRemoveMessage(object sender, int parentTrafoCheckId, System.Collections.Generic.IEnumerable<int> idCollection, MeasurementActionType actionType)
            : base(sender, parentTrafoCheckId, idCollection, actionType)
        {
        }
    }

    /// <summary>
    /// The winding-resistance results shown in the result grid, with the setup taps of the profile,
    /// for the graphs.
    /// </summary>
    public class WrResultsMessage : MessageBase
    {
        public WrResultsMessage(System.Collections.Generic.IEnumerable<Data.IdentDataSource<Data.WrResultCalculated>> results, SetupTap[] setupTaps)
        {
            Results = results;
            SetupTaps = setupTaps;
        }

        public System.Collections.Generic.IEnumerable<Data.IdentDataSource<Data.WrResultCalculated>> Results { get; private set; }

        public SetupTap[] SetupTaps { get; private set; }
    }

    /// <summary>
    /// Switches the selection of winding-resistance headers on or off (off while measuring).
    /// </summary>
    public class WrEnabledSelectionMessage : MessageBase
    {
        public WrEnabledSelectionMessage(bool isSelectionEnabled)
        {
            IsSelectionEnabled = isSelectionEnabled;
        }

        public bool IsSelectionEnabled { get; private set; }
    }
}
