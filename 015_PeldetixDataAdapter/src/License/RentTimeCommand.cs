/*
 * Named commands with fixed short codes, from None (-1) and Reset (0) up to
 * RemoteApplicationEnable (0x100).
 */
namespace Peldetix.DataAdapter.License
{
	public enum RentTimeCommand : short
	{
		None = -1,
		Reset = 0,
		NumOfChannels1 = 4,
		NumOfChannels2 = 5,
		NumOfChannels3 = 6,
		ActiveSyncOn = 8,
		ActiveSyncOff = 9,
		ExtendedRange2A = 0xa,
		ExtendedRange5A = 0xb,
		HRT_ExtendedEditEnable = 0x80,
		HRT_ExtendedEditDisable = 0x81,
		RemoteApplicationEnable = 0x100
	}
}
