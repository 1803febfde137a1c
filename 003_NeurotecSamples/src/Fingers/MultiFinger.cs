/*
 * A Finger for a slap position, either four fingers of one hand or both thumbs, with an
 * InnerFinger for each contained position so single fingers can be marked amputated. Every inner
 * change calls back stateChanged. That method keeps the outer Amputated flag equal to "all inner
 * fingers amputated" and otherwise raises OnChange. Setting the outer Amputated pushes the value
 * into each inner finger first.
 */
using System.Collections.Generic;
using Neurotec.Biometrics;

namespace Neurotec.Samples.Fingers
{
	public class MultiFinger : Finger
	{
		public class InnerFinger
		{
			private NFPosition _position;
			private MultiFinger _owner;
			private bool _amputated;
			
			internal InnerFinger(NFPosition position, MultiFinger owner)
			{
				_position = position;
				_owner = owner;
			}

			public NFPosition Position
			{
				get { return _position; }
			}

			public bool Amputated
			{
				get
				{
					return _amputated;
				}
				set
				{
					if (value != _amputated)
					{
						_amputated = value;
						// Reports the change to the owning slap so that it can recompute the
						// aggregate state.
						_owner.stateChanged(this);
					}
				}
			}
		}

		private Dictionary<NFPosition, InnerFinger> _innerFingers;

		internal MultiFinger(NFPosition position)
			: base(position)
		{
			NFPosition[] innerFingers;
			switch (position)
			{
				case NFPosition.PlainLeftFourFingers:
					innerFingers = new NFPosition[] {NFPosition.LeftLittleFinger, NFPosition.LeftRingFinger,
						NFPosition.LeftMiddleFinger, NFPosition.LeftIndexFinger};
					break;

				case NFPosition.PlainRightFourFingers:
					innerFingers = new NFPosition[] {NFPosition.RightIndexFinger, NFPosition.RightMiddleFinger,
						NFPosition.RightRingFinger, NFPosition.RightLittleFinger};
					break;

				case NFPosition.PlainThumbs:
					innerFingers = new NFPosition[] {NFPosition.LeftThumb, NFPosition.RightThumb};
					break;

				default:
					// For any other position no inner fingers are created and _innerFingers stays
					// null.
					innerFingers = null;
					break;
			}

			if (innerFingers != null)
			{
				_innerFingers = new Dictionary<NFPosition, InnerFinger>();
				foreach (NFPosition pos in innerFingers)
				{
					_innerFingers.Add(pos, new InnerFinger(pos, this));
				}
			}
		}

		public override NFPosition[] MissingPositions
		{
			get
			{
				List<NFPosition> pos = new List<NFPosition>();

				foreach (InnerFinger inner in _innerFingers.Values)
				{
					if (inner.Amputated)
					{
						pos.Add(inner.Position);
					}
				}

				// Returns null rather than an empty array when no inner finger is amputated.
				return pos.Count == 0 ? null : pos.ToArray();
			}
		}

		public override bool Amputated
		{
			get
			{
				return base.Amputated;
			}
			set
			{
				if (Amputated != value)
				{
					// Example: setting true on a four-finger slap; inner fingers one to three each
					// raise an Amputated event, the fourth makes all amputated so stateChanged
					// sets base.Amputated, and the following line then finds nothing to change.
					foreach (InnerFinger inner in _innerFingers.Values)
					{
						inner.Amputated = value;
					}

					base.Amputated = value;
				}
			}
		}

		public NFPosition[] InnerFingers
		{
			get
			{
				List<NFPosition> pos = new List<NFPosition>(_innerFingers.Keys);
				return pos.ToArray();
			}
		}

		public InnerFinger this[NFPosition inner]
		{
			get
			{
				// Returns null for a position that is not part of this slap instead of throwing.
				return _innerFingers.ContainsKey(inner) ? _innerFingers[inner] : null;
			}
		}			

		private void stateChanged(InnerFinger finger)
		{
			bool amputated = finger.Amputated;

			bool allAmputated = true;
			foreach (InnerFinger inner in _innerFingers.Values)
			{
				if (!inner.Amputated)
				{
					allAmputated = false;
					break;
				}
			}

			// If the aggregate flag must flip, the base setter does so and raises its own event;
			// otherwise only the single inner change is reported.
			if (Amputated && !allAmputated)
			{
				base.Amputated = false;
			}
			else if (!Amputated && allAmputated)
			{
				base.Amputated = true;
			}
			else
			{
				CallOnChange(this, amputated ? StateArgs.Amputated : StateArgs.NotAmputated);
			}
		}
	}
}
