/*
 * Three named options with ushort values 0 to 2.
 */
namespace Peldetix.DataAdapter.License
{
	public enum RentTimeOption : ushort
	{
		Firmware,
		Heat_Run_Test,
		Remote
	}
}
