// Stand-in for the SDK's device manager (see README, "Stand-ins"). Devices are not here: a manager of one kind lists
// one stand-in device while the folder named by that kind's environment variable exists, and none otherwise. It looks
// at the variable and the folder once a second and raises DeviceAdded or DeviceRemoved (on a timer thread) when the
// folder appears, goes or changes.
using System;
using System.IO;
using System.Threading;

namespace Neurotec.Devices
{
	public class NDeviceManager
	{
		private readonly NDeviceType _deviceType;
		private readonly Timer _timer;
		private NDevice _device;

		public NDeviceManager(NDeviceType deviceType)
		{
			_deviceType = deviceType;
			Update();
			_timer = new Timer(delegate { Update(); }, null, 1000, 1000);
		}

		public event EventHandler<NDeviceManagerDeviceEventArgs> DeviceAdded;
		public event EventHandler<NDeviceManagerDeviceEventArgs> DeviceRemoved;

		public NDevice[] Devices
		{
			get
			{
				lock (this)
				{
					return _device == null ? new NDevice[0] : new NDevice[] { _device };
				}
			}
		}

		// The environment variable that names the folder of a device kind.
		public static string GetFolderVariable(NDeviceType deviceType)
		{
			switch (deviceType)
			{
				case NDeviceType.FingerScanner: return "FINGER_SCANNER_DIR";
				case NDeviceType.PalmScanner: return "PALM_SCANNER_DIR";
				case NDeviceType.IrisScanner: return "IRIS_SCANNER_DIR";
				case NDeviceType.Camera: return "CAMERA_DIR";
				case NDeviceType.Microphone: return "MICROPHONE_DIR";
				default: throw new ArgumentException("Not a single device kind", "deviceType");
			}
		}

		private NDevice CreateDevice(string folder)
		{
			switch (_deviceType)
			{
				case NDeviceType.FingerScanner: return new NFScanner(folder, false);
				case NDeviceType.PalmScanner: return new NFScanner(folder, true);
				case NDeviceType.IrisScanner: return new NIrisScanner(folder);
				case NDeviceType.Camera: return new NCamera(folder);
				default: return new NMicrophone(folder);
			}
		}

		private void Update()
		{
			string folder = Environment.GetEnvironmentVariable(GetFolderVariable(_deviceType));
			bool present = !string.IsNullOrEmpty(folder) && Directory.Exists(folder);
			NDevice added = null, removed = null;
			lock (this)
			{
				if (_device != null && (!present || _device.Folder != folder))
				{
					removed = _device;
					_device = null;
				}
				if (present && _device == null)
					added = _device = CreateDevice(folder);
			}
			EventHandler<NDeviceManagerDeviceEventArgs> handler = DeviceRemoved;
			if (removed != null && handler != null)
				handler(this, new NDeviceManagerDeviceEventArgs(removed));
			handler = DeviceAdded;
			if (added != null && handler != null)
				handler(this, new NDeviceManagerDeviceEventArgs(added));
		}
	}
}
