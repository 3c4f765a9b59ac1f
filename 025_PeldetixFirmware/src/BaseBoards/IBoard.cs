/*
 * Extends the base board contract with a flash switch, two read-only inputs, SIPS loading,
 * shutdown and two read-only path strings.
 */
namespace Peldetix.Firmware.BaseBoards {
	using Peldetix.Library.CE.Settings;
	using Peldetix.Firmware.Settings;
	using Peldetix.Library.CE.BaseBoards;

	public interface IBoard : IBaseBoard {
		void SetFlash(bool flashOn);
		bool Input1 { get; }
		bool Input2 { get; }
		void LoadSIPS();
		void ShutDown();
		string PathLoader { get; }
		string PathMeasurement { get; }
	}
}
