/*
 * Keeps one NDeviceManager for each kind of device (finger, palm and iris scanners, cameras and
 * microphones) in a single lazily created instance, so every caller of Instance gets the same
 * managers. All five managers are created together when that instance is first built.
 */
using Neurotec.Devices;

namespace Neurotec.Samples
{
	/// <summary>
	/// The device managers the capture pages share, one per kind of device, made once.
	/// </summary>
	public sealed class Devices
	{
		private static Devices _instance;

		private readonly NDeviceManager _fingerScanners = new NDeviceManager(NDeviceType.FingerScanner);
		private readonly NDeviceManager _palmScanners = new NDeviceManager(NDeviceType.PalmScanner);
		private readonly NDeviceManager _irisScanners = new NDeviceManager(NDeviceType.IrisScanner);
		private readonly NDeviceManager _cameras = new NDeviceManager(NDeviceType.Camera);
		private readonly NDeviceManager _microphones = new NDeviceManager(NDeviceType.Microphone);

		/// <summary>
		/// Private, so Instance is the only way to get an object.
		/// </summary>
		private Devices()
		{
		}

		public static Devices Instance
		{
			get
			{
				// Locking the type object makes the null check and the creation one step, so
				// concurrent first calls create only one instance.
				lock (typeof(Devices))
				{
					if (_instance == null)
					{
						_instance = new Devices();
					}
					return _instance;
				}
			}
		}

		public NDeviceManager FingerScanners
		{
			get { return _fingerScanners; }
		}

		public NDeviceManager PalmScanners
		{
			get { return _palmScanners; }
		}

		public NDeviceManager IrisScanners
		{
			get { return _irisScanners; }
		}

		public NDeviceManager Cameras
		{
			get { return _cameras; }
		}

		public NDeviceManager Microphones
		{
			get { return _microphones; }
		}
	}
}
