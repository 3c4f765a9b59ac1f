/*
 * Holds four caller-supplied values, the strings Vg, Ws1 and Ws2 and the short WS, together with
 * the Profile they belong to; the constructor only copies its arguments, and every property stays
 * publicly settable afterwards.
 */
using Peldetix.Toolbox.Database.Entities;


namespace Peldetix.Toolbox.Library.Common
{
    class VectorParameterContainer
    {
        public VectorParameterContainer(string vg, string ws1, string ws2, short ws, Profile source)
        {
            this.Vg = vg;
            this.Ws1 = ws1;
            this.Ws2 = ws2;
            this.WS = ws;
            this.Source = source;
        }

        public string Vg
        {
            get;
            set;
        }

        public string Ws1
        {
            get;
            set;
        }

        public string Ws2
        {
            get;
            set;
        }

        public short WS
        {
            get;
            set;
        }

        public Profile Source
        {
            get;
            set;
        }
    }
}
