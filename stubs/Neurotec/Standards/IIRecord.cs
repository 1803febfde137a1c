// Stand-in for the maker's SDK (see README, "Stand-ins"): an iris image record (ISO/IEC 19794-6:2005,
// ANSI INCITS 379-2004): its images, with uncompressed 8-bit gray or JPEG image data.
using System;
using System.Collections.Generic;
using Neurotec.Images;

namespace Neurotec.Biometrics.Standards
{
	public sealed class IIRecord : IDisposable
	{
		private readonly List<IirIrisImage> images = new List<IirIrisImage>();

		public IIRecord(byte[] data, BdifStandard standard)
		{
			BdifReader r = new BdifReader(data, "iris image record");
			r.Expect("IIR\0");
			r.Skip(4); // version
			r.CheckLength(r.U32());
			r.Skip(2); // capture device
			int subtypes = r.U8();
			int headerLength = r.U16();
			r.Skip(4); // image properties, iris diameter
			int format = r.U16();
			int width = r.U16();
			int height = r.U16();
			int depth = r.U8();
			r.Skip(headerLength - r.Position); // image transformation, device unique identifier and what else the header holds
			for (int i = 0; i < subtypes; i++)
			{
				r.Skip(1); // eye
				int count = r.U16();
				for (int j = 0; j < count; j++)
				{
					r.Skip(7); // image number, quality, rotation angle and uncertainty
					images.Add(new IirIrisImage(format, width, height, depth, r.Bytes(r.U32())));
				}
			}
		}

		public IList<IirIrisImage> IrisImages
		{
			get { return images.AsReadOnly(); }
		}

		public void Dispose()
		{
		}
	}

	public sealed class IirIrisImage
	{
		private readonly int format, width, height, depth;
		private readonly byte[] data;

		internal IirIrisImage(int format, int width, int height, int depth, byte[] data)
		{
			this.format = format;
			this.width = width;
			this.height = height;
			this.depth = depth;
			this.data = data;
		}

		public NImage ToNImage()
		{
			const string what = "iris image record";
			switch (format)
			{
				case 0x02: return StandardImages.Gray(width, height, depth, data, what);
				case 0x06:
				case 0x08: return StandardImages.Decode(data, what);
				case 0x04: throw StandardImages.Unsupported(what, "uncompressed RGB");
				case 0x0A:
				case 0x0C: throw StandardImages.Unsupported(what, "JPEG-LS");
				case 0x0E:
				case 0x10: throw StandardImages.Unsupported(what, "JPEG 2000");
				default: throw StandardImages.Unsupported(what, "image format " + format);
			}
		}
	}
}
