// Stand-in for the maker's SDK (see README, "Stand-ins"): cuts a slap image into equal strips, one per finger.
using System;
using System.Collections.Generic;
using System.Drawing;
using Neurotec.Images;

namespace Neurotec.Biometrics.Tools
{
	public sealed class NFSegment
	{
		internal NFSegment(NFPosition position, Rectangle bounds, NBiometricStatus status)
		{
			Position = position;
			Bounds = bounds;
			Status = status;
		}

		public NFPosition Position { get; private set; }
		public NBiometricStatus Status { get; private set; }
		internal Rectangle Bounds { get; private set; }

		public PointF TopLeft
		{
			get { return new PointF(Bounds.Left, Bounds.Top); }
		}

		public PointF TopRight
		{
			get { return new PointF(Bounds.Right, Bounds.Top); }
		}

		public PointF BottomRight
		{
			get { return new PointF(Bounds.Right, Bounds.Bottom); }
		}

		public PointF BottomLeft
		{
			get { return new PointF(Bounds.Left, Bounds.Bottom); }
		}
	}

	public static class NFSegmenter
	{
		// Fingers of each slap as they lie from left to right in the image.
		private static NFPosition[] FingersOf(NFPosition position)
		{
			switch (position)
			{
				case NFPosition.PlainLeftFourFingers:
					return new[] { NFPosition.LeftLittleFinger, NFPosition.LeftRingFinger, NFPosition.LeftMiddleFinger, NFPosition.LeftIndexFinger };
				case NFPosition.PlainRightFourFingers:
					return new[] { NFPosition.RightIndexFinger, NFPosition.RightMiddleFinger, NFPosition.RightRingFinger, NFPosition.RightLittleFinger };
				case NFPosition.PlainThumbs:
					return new[] { NFPosition.LeftThumb, NFPosition.RightThumb };
				default:
					throw new ArgumentException(string.Format("{0} is not a slap position", position), "position");
			}
		}

		// One segment per finger of the slap that is not missing; a strip with nothing on it has status BadObject.
		public static NFSegment[] Locate(NGrayscaleImage image, NFPosition position, NFPosition[] missingPositions)
		{
			if (image == null) throw new ArgumentNullException("image");
			List<NFPosition> fingers = new List<NFPosition>(FingersOf(position));
			if (missingPositions != null) fingers.RemoveAll(p => Array.IndexOf(missingPositions, p) >= 0);
			NFSegment[] segments = new NFSegment[fingers.Count];
			for (int i = 0; i < fingers.Count; i++)
			{
				// Each finger gets an equal slice of the full width and height, whatever the image
				// shows. For example, 800 pixels with four fingers gives strips starting at 0,
				// 200, 400 and 600. The corner points therefore always form an upright rectangle,
				// whereas the SDK's segmenter locates the fingers in the image.
				int left = image.Width * i / fingers.Count, right = image.Width * (i + 1) / fingers.Count;
				Rectangle strip = new Rectangle(left, 0, right - left, image.Height);
				segments[i] = new NFSegment(fingers[i], strip, HasContent(image, strip) ? NBiometricStatus.Ok : NBiometricStatus.BadObject);
			}
			return segments;
		}

		public static NGrayscaleImage[] CutMultiple(NGrayscaleImage image, NFSegment[] segments)
		{
			NGrayscaleImage[] images = new NGrayscaleImage[segments.Length];
			for (int i = 0; i < segments.Length; i++)
			{
				Rectangle r = segments[i].Bounds;
				images[i] = (NGrayscaleImage)image.Crop((uint)r.Left, (uint)r.Top, (uint)r.Width, (uint)r.Height);
			}
			return images;
		}

		private static bool HasContent(NGrayscaleImage image, Rectangle strip)
		{
			int min = 255, max = 0;
			for (int y = strip.Top; y < strip.Bottom; y++)
			{
				for (int x = strip.Left; x < strip.Right; x++)
				{
					int v = image[x, y];
					min = Math.Min(min, v);
					max = Math.Max(max, v);
				}
			}
			return max - min >= 32 && strip.Width > 0;
		}
	}
}
