// Stand-in for the maker's SDK (see README, "Stand-ins"): a block of bytes.
using System;

namespace Neurotec.IO
{
	public sealed class NBuffer : IDisposable
	{
		private readonly byte[] data;

		public NBuffer(byte[] data)
		{
			if (data == null) throw new ArgumentNullException("data");
			this.data = (byte[])data.Clone();
		}

		public byte[] ToByteArray()
		{
			return (byte[])data.Clone();
		}

		public void Dispose()
		{
		}
	}
}
