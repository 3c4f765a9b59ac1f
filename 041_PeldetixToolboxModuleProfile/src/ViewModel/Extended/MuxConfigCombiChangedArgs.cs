using System;

namespace Peldetix.Toolbox.Module.Profile.ViewModel.Extended
{
    /// <summary>
    /// Names the active MUX grid cell whose selection changed.
    /// </summary>
    public class MuxConfigCombiChangedArgs : EventArgs
    {
        public MuxConfigCombiChangedArgs(MuxConfigCombi muxConfigCombi)
        {
            MuxConfigCombi = muxConfigCombi;
        }

        public MuxConfigCombi MuxConfigCombi { get; private set; }
    }
}
