using System;

namespace Neurotec.Samples.TenPrintCards
{
	/// <summary>
	/// Specifies DAT_ of functional triplet and which DATs the Source supports.
	/// </summary>
	[Flags]
    enum TwDG : short
    {
		/// <summary>
		/// DAT_ contains operation directed to the data source (such as establishing the source 
		/// user interface). The data is structured according to the message directed to.
		/// </summary>
		Control = 0x0001,
		/// <summary>
		/// Image Data from source to application
		/// </summary>
		Image = 0x0002,
		/// <summary>
		/// Audio Data from source to application. This DAT_ is currently unsupported.
		/// </summary>
		Audio = 0x0004
    }
}
