/*
 * An exception for sample errors that carries a message and, optionally, the exception that caused
 * it.
 */
using System;

namespace Neurotec.Samples
{
	public class SampleException : Exception
	{
		public SampleException(string message)
			: base(message)
		{
		}

		public SampleException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
