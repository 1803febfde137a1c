// Stand-in for a camera (see README, "Stand-ins"): each frame is the next image file of the camera's folder (NDevice);
// Preview shows it before Capture returns.
using System;
using Neurotec.Images;

namespace Neurotec.Devices
{
	public class NCamera : NDevice
	{
		internal NCamera(string folder)
			: base(NDeviceType.Camera, folder, ImageExtensions)
		{
		}

		public event EventHandler<NCameraPreviewEventArgs> Preview;

		// Returns the next frame, or null when the capture was cancelled.
		public NImage Capture()
		{
			string file = NextFile();
			if (file == null)
				return null;
			NImage image = NImage.FromFile(file);
			EventHandler<NCameraPreviewEventArgs> handler = Preview;
			if (handler != null)
				handler(this, new NCameraPreviewEventArgs((NImage)image.Clone()));
			return image;
		}
	}
}
