/*
 * Lists the actions that navigation messages carry, from simple edits to module, busy-mode and
 * device-communication events.
 */
namespace Peldetix.Toolbox.Library.MVVM.CommonMessages
{
    /// <summary>
    /// What a NavigationMessage asks for or reports. The names are written to the log, so each
    /// value has one name.
    /// </summary>
    public enum NavigationAction
    {
        /// <summary>
        /// None is the zero value, so an unset NavigationAction reads as None.
        /// </summary>
        None,
        Import,
        Remove,
        Removed,
        New,
        Select,
        Open,
        Edit,
        Update,
        Lock,
        Unlock,
        Close,
        Closing,
        Copy,
        CreateNewFile,
        Created,
        Loaded,
        MasterProfileChanged,
        Modified,
        ModuleChanged,
        NavigatedFrom,
        NavigatedTo,
        /// <summary>
        /// These three values frame a change in control-device communication: before a switch,
        /// before destruction and after destruction.
        /// </summary>
        NavigationAfterControlDeviceCommunicationDestruction,
        NavigationBeforeControlDeivceCommunicationSwitch,
        NavigationBeforeControlDeviceCommunicationDestruction,
        NavigationReverseSelection,
        Offline,
        OpenFile,
        OpenFromGridView,
        OpenInSameTab,
        OpenTemplate,
        Preview,
        PrintPreview,
        ProfileReset,
        ProfileSelection,
        REFRESH_EDITOR_VIEW,
        REMOVE_EDITOR_VIEW,
        /// <summary>
        /// START_BUSY_MODE and STOP_BUSY_MODE form a pair, and each start should be matched by a
        /// stop.
        /// </summary>
        START_BUSY_MODE,
        STOP_BUSY_MODE,
        Send,
        SimpleSelected,
        TrafoEdited,
        Unloading,
        Unlocked,
    }
}
