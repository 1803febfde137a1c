// Stand-in for the maker's SDK (see README, "Stand-ins"): attributes and detection details of biometric samples.
using System.Drawing;

namespace Neurotec.Biometrics
{
	// One finger found in a scanner's preview.
	public sealed class NFAttributes
	{
		public NFAttributes(NFPosition position, NBiometricStatus status)
		{
			Position = position;
			Status = status;
		}

		public NFPosition Position { get; private set; }
		public NBiometricStatus Status { get; private set; }
	}

	// One iris found in a capture of both eyes.
	public sealed class NEAttributes
	{
		public NEAttributes(NEPosition position, Rectangle boundingRect)
		{
			Position = position;
			BoundingRect = boundingRect;
		}

		public NEPosition Position { get; private set; }
		public Rectangle BoundingRect { get; private set; }
	}

	// Where the iris extractor found the pupil (inner boundary) and the iris (outer boundary).
	public sealed class NeeSegmentationDetails
	{
		public NeeSegmentationDetails(Point innerBoundaryCenter, int innerBoundaryRadius, Point outerBoundaryCenter, int outerBoundaryRadius)
		{
			InnerBoundaryCenter = innerBoundaryCenter;
			InnerBoundaryRadius = innerBoundaryRadius;
			OuterBoundaryCenter = outerBoundaryCenter;
			OuterBoundaryRadius = outerBoundaryRadius;
		}

		public Point InnerBoundaryCenter { get; private set; }
		public int InnerBoundaryRadius { get; private set; }
		public Point OuterBoundaryCenter { get; private set; }
		public int OuterBoundaryRadius { get; private set; }
	}

	// Where the face extractor found the face and the centres of the eyes (image coordinates).
	public sealed class NleDetectionDetails
	{
		public NleDetectionDetails(bool faceAvailable, Rectangle faceRectangle, Point leftEyeCenter, Point rightEyeCenter)
		{
			FaceAvailable = faceAvailable;
			FaceRectangle = faceRectangle;
			LeftEyeCenter = leftEyeCenter;
			RightEyeCenter = rightEyeCenter;
		}

		public bool FaceAvailable { get; private set; }
		public Rectangle FaceRectangle { get; private set; }
		public Point LeftEyeCenter { get; private set; }
		public Point RightEyeCenter { get; private set; }
	}
}
