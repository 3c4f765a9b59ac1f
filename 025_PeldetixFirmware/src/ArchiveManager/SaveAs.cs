/*
 * Chooses the data adapter a save goes to. When the key's database root is unavailable, it returns
 * the device adapter without asking; otherwise it returns the target picked through the
 * controls-level SaveAs selection.
 */
using Peldetix.Controls;
using Peldetix.DataAdapter;
using Peldetix.Firmware.DataAdapters;

namespace Peldetix.Firmware.ArchiveManager
{
	public static class SaveAs
	{
		public static DataAdapterFast SaveTransformer()
		{
			if (DataAdapterKeyFast.GetInstance.DataBaseRootAvaiable == false)
				return DataAdapterDeviceFast.GetInstance;
			Peldetix.Controls.SaveAs sa = new Peldetix.Controls.SaveAs();


			// if SD Card and Storage card are available
			switch (Peldetix.Controls.SaveAs.SaveTransformer())
			{
				case Peldetix.Controls.SaveAs.eSelection.eSAVE_TO_DEVICE:
					return DataAdapterDeviceFast.GetInstance;
				case Peldetix.Controls.SaveAs.eSelection.eSAVE_TO_KEY:
					return DataAdapterKeyFast.GetInstance;
			}
			// Any selection other than the two handled cases gives null, and callers must handle
			// that.
			return null;
		}
	}
}
