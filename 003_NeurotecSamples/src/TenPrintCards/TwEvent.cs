using System.Runtime.InteropServices;

namespace Neurotec.Samples.TenPrintCards
{
	/// <summary>
	/// Contains device status data that is returned by TWAIN.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 2, CharSet = CharSet.Ansi)]
	internal struct TwEvent
	{
		/// <summary>
		/// Pointer to an event, which must be understood by the Application (like a WIN32 MSG structure).
		/// </summary>
		public System.IntPtr EventPtr;
		/// <summary>
		/// Messages passed from Source to Application use this field to hold their 16-bit code.
		/// </summary>
		public short Message;
	}
}
