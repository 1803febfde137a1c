namespace Neurotec.Samples.TenPrintCards
{
	/// <summary>
	/// Specifies if the container is TWON_ARRAY, TWON_ENUMERATION, or TWON_RANGE.
	/// </summary>
	internal enum TwOn : short
	{
		/// <summary>
		/// Container is an array of values. For an array used as the container for a value, 
		/// the first value is ItemList[0], the second value is ItemList[1], and so on.
		/// </summary>
		Array = 3,
		/// <summary>
		/// TWON_ENUMERATION means that the container is an enumeration of values. A value is simply 
		/// one of the possible settings for a particular capability. For an enumeration used as the 
		/// container for a value, the default value is ItemList[0], the current value is ItemList[CurrentIndex], 
		/// etc.
		/// </summary>
		Enum = 4,
		/// <summary>
		/// TWON_ONEVALUE means that the container holds one value. For a OneValue container, the 
		/// Source does not have to explicitly indicate what the value is that was returned because there 
		/// isn’t normally a choice of values that could be returned. The type specifies the only possibility.
		/// </summary>
		One = 5,
		/// <summary>
		/// A range is a set of numbers that have a minimum value, a maximum value, and a step size 
		/// by which the values are incremented. If you are trying to display a range as a pulldown list 
		/// then it may be easier to process and make more sense to the end user to treat it as an 
		/// enumeration. TWAIN supports automatic transformation of a range to an enumeration if 
		/// you prefer (see Common Sequences below).
		/// </summary>
		Range = 6,
		/// <summary>
		/// Must be a known value, but there is no constant for it in the specification
		/// Should be zero, according to docs, see http://www.twain.org/docs/CapSetCurrent.pdf
		/// </summary>
		DontCare = -1,
	}
}
