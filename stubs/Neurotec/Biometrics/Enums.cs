// Stand-in for the maker's SDK (see README, "Stand-ins"): the biometric enumerations the kit's files name.
using System;

namespace Neurotec.Biometrics
{
	public enum NFPosition
	{
		Unknown = 0,
		RightThumb = 1,
		RightIndexFinger = 2,
		RightMiddleFinger = 3,
		RightRingFinger = 4,
		RightLittleFinger = 5,
		LeftThumb = 6,
		LeftIndexFinger = 7,
		LeftMiddleFinger = 8,
		LeftRingFinger = 9,
		LeftLittleFinger = 10,
		PlainRightThumb = 11,
		PlainLeftThumb = 12,
		PlainRightFourFingers = 13,
		PlainLeftFourFingers = 14,
		PlainThumbs = 15,
		UnknownPalm = 20,
		RightFullPalm = 21,
		RightWritersPalm = 22,
		LeftFullPalm = 23,
		LeftWritersPalm = 24,
		RightLowerPalm = 25,
		RightUpperPalm = 26,
		LeftLowerPalm = 27,
		LeftUpperPalm = 28,
		RightOther = 29,
		LeftOther = 30,
		RightInterdigital = 31,
		RightThenar = 32,
		RightHypothenar = 33,
		LeftInterdigital = 34,
		LeftThenar = 35,
		LeftHypothenar = 36,
		RightIndexMiddleFingers = 40,
		RightMiddleRingFingers = 41,
		RightRingLittleFingers = 42,
		LeftIndexMiddleFingers = 43,
		LeftMiddleRingFingers = 44,
		LeftRingLittleFingers = 45,
		RightIndexMiddleRingFingers = 46,
		RightMiddleRingLittleFingers = 47,
		LeftIndexMiddleRingFingers = 48,
		LeftMiddleRingLittleFingers = 49
	}

	// Positions of several unknown fingers; cast to NFPosition, they are distinct from its values.
	public enum NFFingerPosition
	{
		UnknownTwoFingers = 50,
		UnknownThreeFingers = 51,
		UnknownFourFingers = 52
	}

	public enum NFImpressionType
	{
		LiveScanPlain = 0,
		LiveScanRolled = 1,
		NonliveScanPlain = 2,
		NonliveScanRolled = 3,
		LatentImpression = 4,
		LatentTracing = 5,
		LatentPhoto = 6,
		LatentLift = 7,
		LiveScanVerticalSwipe = 8,
		LiveScanPalm = 10,
		NonliveScanPalm = 11,
		LatentPalmImpression = 12,
		LatentPalmTracing = 13,
		LatentPalmPhoto = 14,
		LatentPalmLift = 15,
		LiveScanOpticalContactPlain = 20,
		LiveScanOpticalContactRolled = 21,
		LiveScanNonOpticalContactPlain = 22,
		LiveScanNonOpticalContactRolled = 23,
		LiveScanOpticalContactlessPlain = 24,
		LiveScanOpticalContactlessRolled = 25,
		LiveScanNonOpticalContactlessPlain = 26,
		LiveScanNonOpticalContactlessRolled = 27,
		Other = 28,
		Unknown = 29,
		LiveScanContactless = 30
	}

	public enum NFRidgeCountsType
	{
		None = 0,
		FourNeighbors = 1,
		EightNeighbors = 2,
		FourNeighborsWithIndexes = 3,
		EightNeighborsWithIndexes = 4,
		FourNeighborsWithIndices = 5,
		EightNeighborsWithIndices = 6
	}

	public enum NMatchingSpeed
	{
		Low = 0,
		Medium = 1,
		High = 2
	}

	public enum NfeTemplateSize
	{
		Small = 0,
		Large = 1
	}

	public enum NfeReturnedImage
	{
		None = 0,
		Binarized = 1,
		Skeletonized = 2
	}

	public enum NfeExtractionStatus
	{
		TemplateCreated = 0,
		TooFewMinutiaeDetected = 1,
		QualityCheckFailed = 2
	}

	public enum NEPosition
	{
		Unknown = 0,
		Right = 1,
		Left = 2,
		BothIrises = 3
	}

	public enum NeeExtractionStatus
	{
		TemplateCreated = 0,
		SegmentationFailed = 1
	}

	public enum NleTemplateSize
	{
		Compact = 0,
		Small = 1,
		Medium = 2,
		Large = 3
	}

	public enum NleExtractionStatus
	{
		TemplateCreated = 0,
		FaceNotDetected = 1
	}

	public enum NseExtractionStatus
	{
		TemplateCreated = 0,
		TooFewSamples = 1,
		NoSoundDetected = 2
	}

	public enum NBiometricStatus
	{
		Ok = 0,
		Canceled = 1,
		BadObject = 2
	}

	[Flags]
	public enum NBiometricType
	{
		None = 0,
		Face = 1,
		Finger = 2,
		Iris = 4,
		Palm = 8,
		Voice = 16
	}

	public enum NMFusionType
	{
		Always = 0,
		BestFaceIrisPair = 1,
		BestIrisFacePair = 2
	}
}
