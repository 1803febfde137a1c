/*
 * A Finger for palm positions. Any non-palm position becomes UnknownPalm, Record is exposed as a
 * PalmRecord, and amputation and missing positions are not supported.
 */
using Neurotec.Biometrics;
using Neurotec.Samples.Palms;

namespace Neurotec.Samples.Fingers
{
	public class Palm : Finger
	{
		internal Palm(NFPosition position)
			: base(NBiometricTypes.IsPositionPalm(position) ? position : NFPosition.UnknownPalm)
		{
		}

		public new PalmRecord Record
		{
			// The as cast yields null when the stored record is not a PalmRecord.
			get { return base.Record as PalmRecord; }
			set { base.Record = value; }
		}

		public override bool IsPalm
		{
			get { return true; }
		}
		
		// amputated not supported for palm
		public override bool Amputated
		{
			get { return false; }
			// Any assignment throws, even false, which already matches the getter.
			set { throw new System.InvalidOperationException(); }
		}

		public override bool IsSingleFinger
		{
			get { return false; }
		}

		public override NFPosition[] MissingPositions
		{
			get { return null; }
		}
	}
}
