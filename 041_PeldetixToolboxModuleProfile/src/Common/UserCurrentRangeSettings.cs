using System;
using System.Collections.Generic;

namespace Peldetix.Toolbox.Module.Profile.Common
{
    /// <summary>
    /// The user's WR current ranges, kept per device name in the module settings: the eleven
    /// range values and the range last selected.
    /// </summary>
    [Serializable]
    public class UserCurrentRangeSettings
    {
        public Dictionary<string, float[]> Collection { get; set; } = new Dictionary<string, float[]>();

        public Dictionary<string, float> SelectedValue { get; set; } = new Dictionary<string, float>();
    }
}
