// Stand-in for the maker's SDK (see README, "Stand-ins"): a finger image record (ISO/IEC 19794-4:2005,
// ANSI INCITS 381-2004): its views, with uncompressed 8-bit gray, JPEG or PNG image data.
using System;
using System.Collections.Generic;
using Neurotec.Images;

namespace Neurotec.Biometrics.Standards
{
	public sealed class FIRecord : IDisposable
	{
		private readonly List<FirFingerView> views = new List<FirFingerView>();

		public FIRecord(byte[] data, BdifStandard standard)
		{
			BdifReader r = new BdifReader(data, "finger image record");
			r.Expect("FIR\0");
			r.Skip(4); // version
			r.CheckLength(r.Number(6));
			if (standard == BdifStandard.Ansi) r.Skip(4); // CBEFF product identifier
			r.Skip(4); // capture device, image acquisition level
			int count = r.U8();
			r.Skip(9); // scale units, scan and image resolutions
			int depth = r.U8();
			int compression = r.U8();
			r.Skip(2);
			for (int i = 0; i < count; i++)
			{
				long length = r.U32();
				NFPosition position = (NFPosition)r.U8();
				r.Skip(3); // count of views, view number, quality
				NFImpressionType impressionType = (NFImpressionType)r.U8();
				int width = r.U16();
				int height = r.U16();
				r.Skip(1);
				views.Add(new FirFingerView(position, impressionType, width, height, depth, compression, r.Bytes(length - 14)));
			}
		}

		public IList<FirFingerView> FingerViews
		{
			get { return views.AsReadOnly(); }
		}

		public void Dispose()
		{
		}
	}

	public sealed class FirFingerView
	{
		private readonly int width, height, depth, compression;
		private readonly byte[] data;

		internal FirFingerView(NFPosition position, NFImpressionType impressionType, int width, int height, int depth, int compression, byte[] data)
		{
			Position = position;
			ImpressionType = impressionType;
			this.width = width;
			this.height = height;
			this.depth = depth;
			this.compression = compression;
			this.data = data;
		}

		public NFPosition Position { get; private set; }
		public NFImpressionType ImpressionType { get; private set; }

		public NImage ToNImage()
		{
			const string what = "finger image record";
			switch (compression)
			{
				case 0: return StandardImages.Gray(width, height, depth, data, what);
				case 3:
				case 5: return StandardImages.Decode(data, what);
				case 1: throw StandardImages.Unsupported(what, "bit-packed");
				case 2: throw StandardImages.Unsupported(what, "WSQ");
				case 4: throw StandardImages.Unsupported(what, "JPEG 2000");
				default: throw StandardImages.Unsupported(what, "code " + compression);
			}
		}
	}
}
