// Stand-in for the SDK's scanner preview arguments (see README, "Stand-ins").
using System;
using System.Collections.Generic;
using Neurotec.Biometrics;
using Neurotec.Images;

namespace Neurotec.Devices
{
	public class NFScannerPreviewEventArgs : EventArgs
	{
		public NFScannerPreviewEventArgs(NImage image, NBiometricStatus status, IList<NFAttributes> objects)
		{
			Image = image;
			Status = status;
			Objects = objects;
		}

		public NImage Image { get; private set; }
		public NBiometricStatus Status { get; private set; }
		public IList<NFAttributes> Objects { get; private set; }
	}
}
