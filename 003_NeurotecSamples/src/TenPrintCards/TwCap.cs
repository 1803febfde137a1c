namespace Neurotec.Samples.TenPrintCards
{
	/// <summary>
	/// Specifies various capabilities.
	/// </summary>
	enum TwCap : short
	{
		/// <summary>
		/// Specifies how many sides are to be transferred per trip through the ADF.
		/// If there is a problem, for example, a paper jam, then only completed 
		/// transfers are included in the count.
		/// </summary>
		XferCount = 0x0001,
		/// <summary>
		/// Describes the compression used in native or file transfer modes. When compression 
		/// is used in a buffered memory transfer, this cap does not apply.
		/// </summary>
		ICompression = 0x0100,
		/// <summary>
		/// Describes the pixel structure that will be used in a buffered transfer.
		/// </summary>
		IPixelType = 0x0101,
		/// <summary>
		/// Specifies how the measurements should be interpreted.
		/// </summary>
		IUnits = 0x0102,
		/// <summary>
		/// Describes the transfer methods the Source supports and then the method it will use.
		/// </summary>
		IXferMech = 0x0103
	}
}
