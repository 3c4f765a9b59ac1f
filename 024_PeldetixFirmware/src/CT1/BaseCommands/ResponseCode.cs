/*
 * Numeric response codes 0 to 15 for CT1 commands, including five reserved NotUsed slots.
 */
namespace Peldetix.Firmware.CT1.BaseCommands 
{ 
	public enum ResponseCode
	{ 
		None = 0, 
		Ok = 1, 
		Fail = 2, 
		Range = 3, 
		NoResult = 4, 
		Overload = 5, 
		Calibration = 6, 
		NotAllowed = 7, 
		NotUsed1 = 8,
		NotUsed2 = 9,
		NotUsed3 = 10,
		NotUsed4 = 11, 
		NotUsed5 = 12, 
		Terminator = 13,
		ParityError=14,
		Error=15
	} 
}
