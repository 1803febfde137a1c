// Stand-in for the SDK's device event arguments (see README, "Stand-ins").
using System;

namespace Neurotec.Devices
{
	public class NDeviceManagerDeviceEventArgs : EventArgs
	{
		public NDeviceManagerDeviceEventArgs(NDevice device)
		{
			Device = device;
		}

		public NDevice Device { get; private set; }
	}
}
