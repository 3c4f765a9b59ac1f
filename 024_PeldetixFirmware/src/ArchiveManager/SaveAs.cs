/*
 * Picks the data adapter that a save should use. If the key adapter reports no database root, the
 * device adapter is returned without asking the user. Otherwise the selection from
 * Peldetix.Controls.SaveAs picks the device adapter for CT1 or the key adapter for USB.
 */
using Peldetix.DataAdapter;
using Peldetix.Firmware.DataAdapters;

namespace Peldetix.Firmware.ArchiveManager
{
    public static class SaveAs
    {
        public static DataAdapterFast SaveTransformer()
        {
            if (!DataAdapterKeyFast.GetInstance.DataBaseRootAvaiable)
            {                
                return DataAdapterDeviceFast.GetInstance;
            }
            else
            {
                Peldetix.Controls.SaveAs save = new Peldetix.Controls.SaveAs();
                switch (Peldetix.Controls.SaveAs.SaveTransformer())
                {
                    case Peldetix.Controls.SaveAs.eSelection.CT1:                        
                        return DataAdapterDeviceFast.GetInstance;
                    case Peldetix.Controls.SaveAs.eSelection.USB:
                        return DataAdapterKeyFast.GetInstance;
                    // Any other selection returns null, so callers must check for null before
                    // saving.
                    default:
                        return null;
                }
            }
            
        }

    }
}
