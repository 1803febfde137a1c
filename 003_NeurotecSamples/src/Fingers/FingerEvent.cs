/*
 * Event data for a finger interaction, carrying the Finger, the optional mouse arguments and, when
 * built with a position, the matching InnerFinger of a MultiFinger.
 */
using System.Windows.Forms;
using Neurotec.Biometrics;

namespace Neurotec.Samples.Fingers
{
	public class FingerEvent : System.EventArgs
	{
		private Finger _finger;
		private MultiFinger.InnerFinger _innerFinger;
		private MouseEventArgs _mouseEvent;

		public FingerEvent(Finger finger, NFPosition pos, MouseEventArgs mouseEvent)
			: this(finger, mouseEvent)
		{
			// Casting requires finger to be a MultiFinger, otherwise InvalidCastException is
			// thrown; the indexer yields null for a position outside that slap.
			_innerFinger = ((MultiFinger)finger)[pos];
		}

		public FingerEvent(Finger finger, MouseEventArgs mouseEvent)
		{
			_finger = finger;
			_mouseEvent = mouseEvent;
		}

		public FingerEvent(Finger finger)
		{
			_finger = finger;
			_mouseEvent = null;
		}

		public Finger Finger
		{
			get { return _finger; }
		}

		public MouseEventArgs MouseEventArgs
		{
			get { return _mouseEvent; }
		}

		public MultiFinger.InnerFinger InnerFinger
		{
			get { return _innerFinger; }
		}	
	}
}
