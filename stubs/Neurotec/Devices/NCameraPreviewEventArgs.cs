// Stand-in for the camera preview arguments (see README, "Stand-ins").
using System;
using Neurotec.Images;

namespace Neurotec.Devices
{
	public class NCameraPreviewEventArgs : EventArgs
	{
		public NCameraPreviewEventArgs(NImage image)
		{
			Image = image;
		}

		public NImage Image { get; private set; }
	}
}
