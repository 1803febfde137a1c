/*
 * Delegate signature for handlers of device manager device events.
 */
using Neurotec.Devices;

namespace Neurotec.Samples
{
	public delegate void OnDeviceChange(object sender, NDeviceManagerDeviceEventArgs e);
}
