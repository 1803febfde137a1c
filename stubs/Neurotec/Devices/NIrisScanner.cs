// Stand-in for an iris scanner (see README, "Stand-ins"): each capture takes the next image file of the scanner's
// folder (NDevice) and raises Preview with it before returning. A capture of both irises gives the left half of the
// image as the right iris and the right half as the left one (the eyes of a person facing the camera).
using System;
using System.Drawing;
using Neurotec.Biometrics;
using Neurotec.Images;

namespace Neurotec.Devices
{
	public class NIrisScanner : NDevice
	{
		internal NIrisScanner(string folder)
			: base(NDeviceType.IrisScanner, folder, ImageExtensions)
		{
		}

		public event EventHandler<NIrisScannerPreviewEventArgs> Preview;

		public NEPosition[] GetSupportedPositions()
		{
			return new NEPosition[] { NEPosition.Right, NEPosition.Left, NEPosition.BothIrises };
		}

		public NImage Capture(NEPosition position, NEPosition[] missingPositions, bool preview, int timeout, out NBiometricStatus status)
		{
			NEAttributes[] attributes;
			return Capture(position, missingPositions, preview, timeout, out status, out attributes);
		}

		public NImage Capture(NEPosition position, NEPosition[] missingPositions, bool preview, int timeout, out NBiometricStatus status, out NEAttributes[] attributes)
		{
			attributes = null;
			string file = NextFile();
			if (file == null)
			{
				status = NBiometricStatus.Canceled;
				return null;
			}
			NImage image = NImage.FromFile(file);
			status = NBiometricStatus.Ok;
			int width = (int)image.Width, height = (int)image.Height;
			if (position == NEPosition.BothIrises)
				attributes = new NEAttributes[]
				{
					new NEAttributes(NEPosition.Right, new Rectangle(0, 0, width / 2, height)),
					new NEAttributes(NEPosition.Left, new Rectangle(width / 2, 0, width - width / 2, height))
				};
			else
				attributes = new NEAttributes[] { new NEAttributes(position, new Rectangle(0, 0, width, height)) };
			EventHandler<NIrisScannerPreviewEventArgs> handler = Preview;
			if (preview && handler != null)
				handler(this, new NIrisScannerPreviewEventArgs((NImage)image.Clone()));
			return image;
		}
	}
}
