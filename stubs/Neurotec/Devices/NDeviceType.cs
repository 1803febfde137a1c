// Stand-in for the SDK's device kinds (see README, "Stand-ins"): the kinds of device the stand-in manager lists.
using System;

namespace Neurotec.Devices
{
	[Flags]
	public enum NDeviceType
	{
		None = 0,
		FingerScanner = 1,
		PalmScanner = 2,
		IrisScanner = 4,
		Camera = 8,
		Microphone = 16
	}
}
