// Stand-in for the SDK's device manager (see README, "Stand-ins"). Devices are not here: a manager of one kind lists
// one stand-in device while the folder named by that kind's environment variable exists, and none otherwise. It looks
// at the folder once a second and raises DeviceAdded or DeviceRemoved (on a timer thread) when it appears or goes.
using System;
using System.IO;
using System.Threading;

namespace Neurotec.Devices
{
	public class NDeviceManager
	{
		private readonly NDeviceType _deviceType;
		private readonly string _folder;
		private readonly Timer _timer;
		private NDevice _device;

		public NDeviceManager(NDeviceType deviceType)
		{
			_deviceType = deviceType;
			_folder = Environment.GetEnvironmentVariable(GetFolderVariable(deviceType));
			if (!string.IsNullOrEmpty(_folder))
			{
				Update();
				_timer = new Timer(delegate { Update(); }, null, 1000, 1000);
			}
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

		private NDevice CreateDevice()
		{
			switch (_deviceType)
			{
				case NDeviceType.FingerScanner: return new NFScanner(_folder, false);
				case NDeviceType.PalmScanner: return new NFScanner(_folder, true);
				case NDeviceType.IrisScanner: return new NIrisScanner(_folder);
				case NDeviceType.Camera: return new NCamera(_folder);
				default: return new NMicrophone(_folder);
			}
		}

		private void Update()
		{
			bool present = Directory.Exists(_folder);
			NDevice added = null, removed = null;
			lock (this)
			{
				if (present && _device == null)
					added = _device = CreateDevice();
				else if (!present && _device != null)
				{
					removed = _device;
					_device = null;
				}
			}
			EventHandler<NDeviceManagerDeviceEventArgs> handler = added != null ? DeviceAdded : DeviceRemoved;
			if ((added ?? removed) != null && handler != null)
				handler(this, new NDeviceManagerDeviceEventArgs(added ?? removed));
		}
	}
}
