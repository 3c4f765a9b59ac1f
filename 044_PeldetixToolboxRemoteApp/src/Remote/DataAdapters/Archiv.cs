/*
 * Fills DevExpress image combo boxes with the voltage levels of a winding and reads the machine's
 * processor id through WMI. The static members record the most recently constructed Archiv, which
 * getInstance returns, and the class reports itself as master. The combo overloads chain: a vector
 * group row yields winding-system strings, a string yields a winding, and the winding's Udef
 * levels become combo items.
 */
using System;
using System.Management;

namespace Peldetix.Toolbox.RemoteApp.Remote.DataAdapters
{
    public class Archiv : DataAdapter.DataAdapter
    {
        public static DataAdapter.TrafoProfilStructure _struct;
        public static Archiv _this;

        public Archiv(string DataBaseFolder, string DataBaseFolderRoot) : base(DataBaseFolder, DataBaseFolderRoot, true, true, true)
        {
            // Each construction overwrites this, so getInstance returns the latest instance, or
            // null before any is built.
            _this = this;
        }

        public static Archiv getInstance()
        {
            return _this;
        }

        public static void FillTestVoltageCombo(DevExpress.XtraEditors.ImageComboBoxEdit Combo, DataAdapter.TrafoProfilStructure.VectorGroupsRow Vector)
        {
            // Reads the Schaltgruppe of both winding-system rows linked to the vector group.
            FillTestVoltageCombo(Combo, Vector.WindingSystemRowByWindingSystem_VectorGroups.Schaltgruppe, Vector.WindingSystemRowByWindingSystem_VectorGroups1.Schaltgruppe);
        }

        public static void FillTestVoltageCombo(DevExpress.XtraEditors.ImageComboBoxEdit Combo, string WS1, string WS2)
        {

            DataAdapter.ProfilTypes.strWinding Combi = DataAdapter.ProfilTypes.GetWinding(WS1);
            FillTestVoltageCombo(Combo, Combi);
        }


        public static void FillTestVoltageCombo(DevExpress.XtraEditors.ImageComboBoxEdit Combo, DataAdapter.ProfilTypes.strWinding Combi)
        {
            // Clearing first makes repeated calls replace the list instead of appending to it.
            Combo.Properties.Items.Clear();
            foreach (DataAdapter.ProfilTypes.VoltageType VoltageLevel in Combi.Udef)
            {
                Combo.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem(VoltageLevel));
            }
        }

        public override bool Master
        {
            get
            {
                return true;
            }
    
         }

        public override string GetProcessorId()
        {
           string id = "";
           string wmiQuery = "SELECT ProcessorId FROM Win32_Processor";
           ManagementObjectSearcher searcher = new ManagementObjectSearcher(wmiQuery);
           ManagementObjectCollection mcollection;
           try
           {
              mcollection = searcher.Get();
           }
           catch (NotImplementedException)
           {
              // Mono has no WMI: the processor id stays empty there.
              return id;
           }
           // With several processors the last one's id wins; with none, the empty string is
           // returned.
           foreach (ManagementObject mo in mcollection)
           {
              id = (string)mo["ProcessorId"];
           }
           return id;
        }
    }
}
