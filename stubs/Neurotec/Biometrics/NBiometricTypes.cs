// Stand-in for the maker's SDK (see README, "Stand-ins"): questions about finger positions and impression types.
namespace Neurotec.Biometrics
{
	public static class NBiometricTypes
	{
		public static bool IsPositionSingleFinger(NFPosition position)
		{
			return position == NFPosition.Unknown || (position >= NFPosition.RightThumb && position <= NFPosition.PlainLeftThumb);
		}

		public static bool IsPositionFourFingers(NFPosition position)
		{
			return position == NFPosition.PlainRightFourFingers || position == NFPosition.PlainLeftFourFingers
				|| position == (NFPosition)NFFingerPosition.UnknownFourFingers;
		}

		public static bool IsPositionPalm(NFPosition position)
		{
			return position >= NFPosition.UnknownPalm && position <= NFPosition.LeftHypothenar;
		}

		public static bool IsPositionLeft(NFPosition position)
		{
			return position.ToString().StartsWith("Left") || position.ToString().StartsWith("PlainLeft");
		}

		public static bool IsPositionLeftAndRight(NFPosition position)
		{
			return position == NFPosition.PlainThumbs;
		}

		public static bool IsImpressionTypeRolled(NFImpressionType impressionType)
		{
			return impressionType.ToString().EndsWith("Rolled");
		}

		public static bool IsImpressionTypePalm(NFImpressionType impressionType)
		{
			return impressionType.ToString().Contains("Palm");
		}
	}
}
