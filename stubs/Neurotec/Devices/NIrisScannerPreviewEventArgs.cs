// Stand-in for the SDK's iris scanner preview arguments (see README, "Stand-ins").
using System;
using Neurotec.Images;

namespace Neurotec.Devices
{
	public class NIrisScannerPreviewEventArgs : EventArgs
	{
		public NIrisScannerPreviewEventArgs(NImage image)
		{
			Image = image;
		}

		public NImage Image { get; private set; }
	}
}
