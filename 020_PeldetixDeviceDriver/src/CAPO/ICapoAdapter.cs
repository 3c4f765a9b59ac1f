/*
 * Contract for CAPO drivers: IDriverBase plus three bool flags, a State text, a status Tasker,
 * GetStatus, and a StartMeasure that takes a whole list of CapoConfiguration entries.
 */
using LibUsbDotNet;
using Peldetix.DataAdapter;
using Peldetix.Device.Driver.Common;
using Peldetix.Device.Driver.InformationHandling;
using Peldetix.Device.Driver.Scheduling;
using System;
using System.Collections.Generic;

namespace Peldetix.Device.Driver.CAPO
{
	public interface ICapoAdapter : IDriverBase, IDisposable
	{
		bool IsTriggerSwitchClose { get; }
		bool IsHVLoopOpen { get; }
		bool IsCapoUnSafe { get; }
		string State { get; }
		Tasker StatusChecker { get; }
		void GetStatus();
		void StartMeasure(List<CapoConfiguration> CmdList);
	}
}
