/*
 * Event arguments wrapping a State value, with static shared instances that Finger and its
 * subclasses pass to OnChange instead of allocating new arguments for each event.
 */
namespace Neurotec.Samples.Fingers
{
	public class StateArgs : System.EventArgs
	{
		private State _state;

		internal StateArgs(State state)
		{
			this.State = state;
		}

		internal State State
		{
			get { return _state; }
			set { _state = value; }
		}

		/// <summary>
		/// These instances are shared and State has an internal setter, so changing one alters
		/// every later event that passes it.
		/// </summary>
		public static StateArgs Amputated = new StateArgs(State.Amputated);
		public static StateArgs NotAmputated = new StateArgs(State.NotAmputated);
		public static StateArgs Empty = new StateArgs(State.Unselected);
		public static StateArgs Selected = new StateArgs(State.Selected);
		public static StateArgs Unselected = new StateArgs(State.Unselected);
		public static StateArgs Enrolled = new StateArgs(State.Enrolled);
		public static StateArgs Highlight = new StateArgs(State.Higlight);
	}
}
