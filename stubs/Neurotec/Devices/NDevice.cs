// Stand-in for a capture device (see README, "Stand-ins"): the device is not here, so it takes its captures from the
// files of a folder, the next file (by name) on each capture, starting over after the last one.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace Neurotec.Devices
{
	public abstract class NDevice
	{
		internal static readonly string[] ImageExtensions = { ".bmp", ".png", ".jpg", ".jpeg", ".gif", ".tif", ".tiff" };

		private readonly string _folder;
		private readonly string[] _extensions;
		private readonly object _sync = new object();
		private int _next;
		private bool _capturing;
		private bool _canceled;

		internal NDevice(NDeviceType deviceType, string folder, string[] extensions)
		{
			DeviceType = deviceType;
			_folder = folder;
			_extensions = extensions;
		}

		public NDeviceType DeviceType { get; private set; }

		internal string Folder
		{
			get { return _folder; }
		}

		public string DisplayName
		{
			get { return string.Format("{0} ({1})", DeviceType, Path.GetFileName(_folder.TrimEnd(Path.DirectorySeparatorChar))); }
		}

		// Ends the capture that is waiting for a file; the capture returns with the cancelled status.
		public void Cancel()
		{
			lock (_sync)
			{
				if (_capturing)
				{
					_canceled = true;
					Monitor.PulseAll(_sync);
				}
			}
		}

		// The stand-in keeps no state between the captures of a sequence, so both are harmless at any time.
		public void StartSequence()
		{
		}

		public void EndSequence()
		{
		}

		public override string ToString()
		{
			return DisplayName;
		}

		// Waits until the folder holds a file of the device's kind and returns the next one; null when Cancel ended
		// the wait. The stand-in waits without a time limit, as its callers ask (timeout -1).
		protected string NextFile()
		{
			lock (_sync)
			{
				_capturing = true;
				_canceled = false;
				try
				{
					while (!_canceled)
					{
						string[] files = ListFiles();
						if (files.Length > 0)
						{
							string file = files[_next % files.Length];
							_next = _next % files.Length + 1;
							return file;
						}
						Monitor.Wait(_sync, 100);
					}
					return null;
				}
				finally
				{
					_capturing = false;
				}
			}
		}

		private string[] ListFiles()
		{
			List<string> files = new List<string>();
			if (Directory.Exists(_folder))
			{
				foreach (string file in Directory.GetFiles(_folder))
				{
					if (Array.IndexOf(_extensions, Path.GetExtension(file).ToLowerInvariant()) >= 0)
						files.Add(file);
				}
			}
			files.Sort(StringComparer.Ordinal);
			return files.ToArray();
		}
	}
}
