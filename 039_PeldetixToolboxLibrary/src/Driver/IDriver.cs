using System;

namespace Peldetix.Toolbox.Library.Driver
{
	/// <summary>
	/// The driver an add-in gets from the host: port, simulation and connection state.
	/// </summary>
	public interface IDriver
	{
		bool Simulation { get; set; }

		string PortName { get; set; }

		Exception LastException { get; }

		bool HasErrors { get; }

		bool Connect();

		void Disconnect();

		bool CheckConnectivity();
	}
}
