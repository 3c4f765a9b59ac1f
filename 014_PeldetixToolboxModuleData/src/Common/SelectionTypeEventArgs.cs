using System;

namespace Peldetix.Toolbox.Module.Data.Common
{
    /// <summary>
    /// Carries the new selection type of <see cref="DataModuleController.SelectionChanged"/>.
    /// </summary>
    public class SelectionTypeEventArgs : EventArgs
    {
        public SelectionTypeEventArgs(SelectionType selectionType)
        {
            SelectionType = selectionType;
        }

        public SelectionType SelectionType { get; }
    }
}
