/*
 * Models one finger or palm slot in an enrollment UI. It tracks the selected, highlighted,
 * amputated and enrolled flags and the attached FingerRecord. Every change is reported to OnChange
 * subscribers using a shared StateArgs instance. Attaching a record forces selection, and
 * amputating clears the record and deselects. While a finger is amputated, the Selected and
 * Highlight setters are ignored. Internal code assigns Index and Owner and can mute notifications
 * through FireEvents.
 */
using Neurotec.Biometrics;

namespace Neurotec.Samples.Fingers
{
	public class Finger
	{
		#region Protected fields
		protected FingerSelector.FingerCollection _owner;
		#endregion

		#region Private fields
		/// <summary>
		/// Stays -1 until internal code assigns a position through the Index setter.
		/// </summary>
		private int _index = -1;

		private bool _isSelected;
		private bool _isEnrolled;
		private bool _isHighlighted;
		private bool _isAmputated;
		/// <summary>
		/// When false, setters still change state but raise no OnChange notification; CallOnChange
		/// does not consult this flag.
		/// </summary>
		private bool _fireEvents = true;

		private NFPosition _position;

		private System.EventHandler<StateArgs> _eventHandler;
		private FingerRecord _record;
		#endregion

		#region Events

		/// <summary>
		/// Subscribing and unsubscribing lock on this instance, so concurrent add and remove calls
		/// cannot lose a handler from the combined delegate.
		/// </summary>
		internal event System.EventHandler<StateArgs> OnChange
		{
			add
			{
				lock (this)
				{
					_eventHandler += value;
				}
			}
			remove
			{
				lock (this)
				{
					_eventHandler -= value;
				}
			}
		}
		/// <summary>
		/// Lets subclasses raise OnChange with any sender and arguments, even while FireEvents is
		/// false.
		/// </summary>
		protected void CallOnChange(object sender, StateArgs args)
		{
			if (_eventHandler != null)
			{
				_eventHandler(sender, args);
			}
		}

		#endregion

		#region Public properties

		public int Index
		{
			get { return _index; }
			internal set { _index = value; }
		}

		public virtual bool Amputated
		{
			get { return _isAmputated; }
			set
			{
				if (value != _isAmputated)
				{
					// Record and Selected are cleared before _isAmputated is set, because the
					// Selected setter returns early once the finger is amputated; done afterwards,
					// the deselection would be ignored.
					if (value)
					{
						Record = null;
						Selected = false;
						_isAmputated = true;

						if (_eventHandler != null && _fireEvents)
						{
							_eventHandler(this, StateArgs.Amputated);
						}
					}
					else
					{
						_isAmputated = value;

						if (_eventHandler != null && _fireEvents)
						{
							_eventHandler(this, StateArgs.NotAmputated);
						}
					}
				}
			}
		}

		public bool Selected
		{
			get
			{
				return _isSelected;
			}

			set
			{
				// An amputated finger can neither be selected nor deselected; the call silently
				// does nothing.
				if (_isAmputated)
				{
					return;
				}

				if (_isSelected != value)
				{
					_isSelected = value;

					if (_eventHandler != null && _fireEvents)
					{
						_eventHandler(this, StateArgs.Empty);
					}
				}
			}
		}

		/// <summary>
		/// The getter derives enrollment from whether a record is attached; _isEnrolled only
		/// decides whether the setter raises a change event, and that event is raised before the
		/// field is updated.
		/// </summary>
		public virtual bool IsEnrolled
		{
			get
			{
				return _record != null;
			}
			protected set
			{
				if (_isEnrolled != value)
				{
					if (_eventHandler != null && _fireEvents)
					{
						_eventHandler(this, StateArgs.Empty);
					}
				}

				_isEnrolled = value;
			}
		}

		public virtual bool Highlight
		{
			get
			{
				return _isHighlighted;
			}
			set
			{
				if (_isAmputated)
				{
					return;
				}

				if (_isHighlighted != value)
				{
					_isHighlighted = value;

					if (_eventHandler != null && _fireEvents)
					{
						_eventHandler(this, StateArgs.Highlight);
					}
				}
			}
		}

		public virtual FingerRecord Record
		{
			get { return _record; }
			set
			{
				// Example: attaching a record to an unselected, non-amputated finger stores it,
				// then sets Selected (one event) and IsEnrolled (a second event), so subscribers
				// see two notifications.
				_record = value;

				if (value != null)
				{
					Selected = true; // when user enrolls the finger it must be selected
					IsEnrolled = true;
				}
				else
				{
					IsEnrolled = false;
				}
			}
		}

		public NFPosition Position
		{
			get { return _position; }
		}


		public virtual FingerSelector.FingerCollection Owner
		{
			get { return _owner; }
			internal set { _owner = value; }
		}

		/// <summary>
		/// Returns a one-element array holding this position when amputated, and null rather than
		/// an empty array otherwise.
		/// </summary>
		public virtual NFPosition[] MissingPositions
		{
			get
			{
				if (_isAmputated)
				{
					return new NFPosition[] { _position };
				}

				return null;
			}
		}

		public virtual bool IsSingleFinger
		{
			get { return NBiometricTypes.IsPositionSingleFinger(_position); }
		}

		public virtual bool IsPalm
		{
			get { return false; }
		}
		#endregion

		#region Internal properties

		internal bool FireEvents
		{
			get { return _fireEvents; }
			set { _fireEvents = value; }
		}

		#endregion

		#region Constructor

		internal Finger(NFPosition position)
		{
			_position = position;
		}
		#endregion
	}
}
