using System;


namespace Neurotec.Samples.Fingers
{
	enum State
	{
		Selected = 0,
		Unselected,
		Amputated,
		NotAmputated,
		Enrolled,
		Higlight
	}

	/// <summary>
	/// Fingerprint combination of fingers
	/// </summary>
	[Flags]
	public enum SelectorCtrlMode
	{
		/// <summary>
		/// Finger selector control with thumbs layed in one row. Cannot be combined with SeparateThumbs or SlapsSeparateThumbs flag.
		/// </summary>
		SeparateThumbs = 1,

		/// <summary>
		/// Finger selector control with only fingers.
		/// </summary>
		Fingers = 2,
		
		/// <summary>
		/// Finger selector control with only slaps. Can be combined with SeparateThumbs or SlapsSeparateThumbs flag to specify separate thumb styles.
		/// </summary>
		Slaps = 4,

		/// <summary>
		/// Finger selector control with both slaps and separate thumbs
		/// </summary>
		SlapsSeparateThumbs = 5,
		
		/// <summary>
		/// Finger selector control with both fingers and slaps. Can be combined with SeparateThumbs or SlapsSeparateThumbs flag to specify separate thumb styles.
		/// </summary>
		All = 6,

		/// <summary>
		/// Finger selector control with both fingers and slaps with separate thumbs
		/// </summary>
		AllSeparateThumbs = 7,

		/// <summary>
		/// Finger selector control with also palms.
		/// </summary>
		Palms = 8
	};
}
