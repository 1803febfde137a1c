// Stand-in for a microphone (see README, "Stand-ins"): each recording is the next WAV file of the microphone's
// folder (NDevice).
using Neurotec.Sound;

namespace Neurotec.Devices
{
	public class NMicrophone : NDevice
	{
		internal NMicrophone(string folder)
			: base(NDeviceType.Microphone, folder, new string[] { ".wav" })
		{
		}

		// Returns the next recording, or null when the capture was cancelled.
		public NSoundBuffer Capture()
		{
			string file = NextFile();
			return file == null ? null : NSoundBuffer.FromFile(file);
		}
	}
}
