/*
 * Declares the vector group selection: captions keyed by int, a selected int and caption pair, and
 * flags that control whether a selection is kept or made silently. It also covers asynchronous
 * loading of the data and of the current VectorGroup.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Library.Data;
using Peldetix.Toolbox.Module.Profile.Common;

namespace Peldetix.Toolbox.Module.Profile.ViewModel.Extended
{
    /// <summary>
    /// Contract of the vector group selection (see VectorGroupSelectionViewModel).
    /// </summary>
    public interface IVectorGroupSelectionViewModel
    {
        void Cleanup();
        ObservableDictionary<int, string> CaptionExpression { get; }
        string CurrentSelectionParameter { get; }
        bool IsVectorGroupSelectionEnabled { get; }
        bool KeepVectorGroupSelection { get; set; }
        string RelaisConfigs { get; }
        bool SilentVectorGroupSelection { get; set; }
        KeyValuePair<int, string> VectorGroupSelection { get; set; }
        bool WarningVisible { get; }
        /// <summary>
        /// Returns a Task, so callers await the VectorGroup instead of reading it synchronously.
        /// </summary>
        Task<VectorGroup> GetCurrentVectorGroupAsync();
        Task LoadDataAsync(Actions action);
        void SendVectorGroupNotification();
    }
}
