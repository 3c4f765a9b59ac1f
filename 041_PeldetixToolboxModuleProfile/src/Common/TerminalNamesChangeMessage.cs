using WS = Peldetix.DataAdapter.DataAdapter.WS;

namespace Peldetix.Toolbox.Module.Profile.Common
{
    /// <summary>
    /// The four terminal names of a winding system after the user changed them.
    /// </summary>
    public class TerminalNamesChangeMessage
    {
        public TerminalNamesChangeMessage(WS ws, string t1, string t2, string t3, string t4)
        {
            WS = ws;
            T1 = t1;
            T2 = t2;
            T3 = t3;
            T4 = t4;
        }

        public WS WS { get; private set; }

        public string T1 { get; private set; }

        public string T2 { get; private set; }

        public string T3 { get; private set; }

        public string T4 { get; private set; }
    }
}
