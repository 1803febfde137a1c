// Stand-in for a fingerprint or palm scanner (see README, "Stand-ins"): each capture takes the next image file of the
// scanner's folder (NDevice) and raises Preview with it before returning.
using System;
using System.Collections.Generic;
using Neurotec.Biometrics;
using Neurotec.Images;

namespace Neurotec.Devices
{
	public class NFScanner : NDevice
	{
		private readonly bool _palms;

		internal NFScanner(string folder, bool palms)
			: base(palms ? NDeviceType.PalmScanner : NDeviceType.FingerScanner, folder, ImageExtensions)
		{
			_palms = palms;
		}

		public event EventHandler<NFScannerPreviewEventArgs> Preview;

		public NFImpressionType[] GetSupportedImpressionTypes()
		{
			if (_palms)
				return new NFImpressionType[] { NFImpressionType.LiveScanPalm };
			return new NFImpressionType[] { NFImpressionType.LiveScanPlain, NFImpressionType.LiveScanRolled };
		}

		public NFPosition[] GetSupportedPositions()
		{
			if (_palms)
				return new NFPosition[]
				{
					NFPosition.RightUpperPalm, NFPosition.RightLowerPalm, NFPosition.RightFullPalm, NFPosition.RightWritersPalm,
					NFPosition.RightInterdigital, NFPosition.RightThenar, NFPosition.RightHypothenar,
					NFPosition.LeftUpperPalm, NFPosition.LeftLowerPalm, NFPosition.LeftFullPalm, NFPosition.LeftWritersPalm,
					NFPosition.LeftInterdigital, NFPosition.LeftThenar, NFPosition.LeftHypothenar
				};
			return new NFPosition[]
			{
				NFPosition.RightThumb, NFPosition.RightIndexFinger, NFPosition.RightMiddleFinger, NFPosition.RightRingFinger, NFPosition.RightLittleFinger,
				NFPosition.LeftThumb, NFPosition.LeftIndexFinger, NFPosition.LeftMiddleFinger, NFPosition.LeftRingFinger, NFPosition.LeftLittleFinger,
				NFPosition.PlainRightFourFingers, NFPosition.PlainLeftFourFingers, NFPosition.PlainThumbs
			};
		}

		// Returns null when the capture was cancelled.
		public NImage Capture(NFImpressionType impressionType, NFPosition position)
		{
			NBiometricStatus status;
			return Capture(impressionType, position, null, true, -1, out status);
		}

		/// <summary>
		/// timeout is ignored here: the capture waits for a file in the folder until Cancel is
		/// called, where the SDK's scanner gives up after timeout milliseconds; missingPositions
		/// only trims the preview's finger list.
		/// </summary>
		public NImage Capture(NFImpressionType impressionType, NFPosition position, NFPosition[] missingPositions, bool preview, int timeout, out NBiometricStatus status)
		{
			string file = NextFile();
			if (file == null)
			{
				status = NBiometricStatus.Canceled;
				return null;
			}
			NImage image = NImage.FromFile(file);
			status = NBiometricStatus.Ok;
			EventHandler<NFScannerPreviewEventArgs> handler = Preview;
			// Preview is raised once per capture, with the file's image and every finger Ok, not
			// for each live frame during the capture as the SDK's scanner does.
			if (preview && handler != null)
			{
				List<NFAttributes> objects = new List<NFAttributes>();
				foreach (NFPosition finger in GetFingers(position))
				{
					if (missingPositions == null || Array.IndexOf(missingPositions, finger) < 0)
						objects.Add(new NFAttributes(finger, status));
				}
				handler(this, new NFScannerPreviewEventArgs((NImage)image.Clone(), status, objects));
			}
			return image;
		}

		// The fingers that a capture of the position shows.
		private static NFPosition[] GetFingers(NFPosition position)
		{
			switch (position)
			{
				case NFPosition.PlainRightFourFingers:
					return new NFPosition[] { NFPosition.RightIndexFinger, NFPosition.RightMiddleFinger, NFPosition.RightRingFinger, NFPosition.RightLittleFinger };
				case NFPosition.PlainLeftFourFingers:
					return new NFPosition[] { NFPosition.LeftIndexFinger, NFPosition.LeftMiddleFinger, NFPosition.LeftRingFinger, NFPosition.LeftLittleFinger };
				case NFPosition.PlainThumbs:
					return new NFPosition[] { NFPosition.LeftThumb, NFPosition.RightThumb };
				default:
					return new NFPosition[] { position };
			}
		}
	}
}
