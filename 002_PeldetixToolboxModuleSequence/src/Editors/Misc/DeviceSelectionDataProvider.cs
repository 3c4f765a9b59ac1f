/*
 * Supplies device names for a selection list. Outside design mode, Source holds the names of the
 * current device's members whose type, upper-cased, contains "WR".
 */
using System.Collections.Generic;
using System.Linq;

using GalaSoft.MvvmLight;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Module.Sequence.Common;

namespace Peldetix.Toolbox.Module.Sequence.Editors.Misc
{
    class DeviceSelectionDataProvider
    {
        #region Fields

        private const string WR = "WR";

        #endregion

        #region Constructor

        public DeviceSelectionDataProvider()
        {
            if(!ViewModelBase.IsInDesignModeStatic)
            {
                var members = DataProvider.CurrentAtosDevice?.AtosMember;
                // The LINQ query is deferred, so it runs on each enumeration. Source stays null in
                // design mode, or when there is no current device or member list.
                Source = members?.Where(d => d.Device.Type.ToUpperInvariant().Contains(WR)).Select(d => d.Device.Name);
            }
        }

        #endregion

        #region Properties

        public IEnumerable<string> Source { get; private set; }

        #endregion
    }
}
