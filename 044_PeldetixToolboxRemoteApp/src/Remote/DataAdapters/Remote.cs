/*
 * Data adapter that uses the system temp folder for both folder arguments, passes false for its
 * three flags, always reports itself as master and returns an empty processor id.
 */
using Peldetix.DataAdapter;
using System.Data.OleDb;

namespace Peldetix.Toolbox.RemoteApp.Remote.DataAdapters
{
    public class Remote : Peldetix.DataAdapter.DataAdapter
    {

        static string DataBaseFolder
        {
            get
            {
                return System.IO.Path.GetTempPath();
            }
        }

        public Remote()
            : base(DataBaseFolder, DataBaseFolder, false, false, false)
        { }


        public override bool Master
        {
            get { return true; }
        }

        public override string GetProcessorId()
        {
            return string.Empty;
        }
    }
}
