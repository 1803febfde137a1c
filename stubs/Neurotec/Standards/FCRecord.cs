// Stand-in for the maker's SDK (see README, "Stand-ins"): a face image record (ISO/IEC 19794-5:2005,
// ANSI INCITS 385-2004): its facial images, with JPEG image data.
using System;
using System.Collections.Generic;
using Neurotec.Images;

namespace Neurotec.Biometrics.Standards
{
	public sealed class FCRecord : IDisposable
	{
		private readonly List<FcrFaceImage> images = new List<FcrFaceImage>();

		public FCRecord(byte[] data, BdifStandard standard)
		{
			BdifReader r = new BdifReader(data, "face image record");
			r.Expect("FAC\0");
			r.Skip(4); // version
			r.CheckLength(r.U32());
			int count = r.U16();
			for (int i = 0; i < count; i++)
			{
				int start = r.Position;
				long length = r.U32();
				int points = r.U16();
				r.Skip(14); // gender, eye and hair colour, feature mask, expression, pose angles and uncertainty
				r.Skip(8 * points);
				r.Skip(1); // face image type
				int dataType = r.U8();
				r.Skip(10); // width, height, colour space, source type, device type, quality
				images.Add(new FcrFaceImage(dataType, r.Bytes(length - (r.Position - start))));
			}
		}

		public IList<FcrFaceImage> FaceImages
		{
			get { return images.AsReadOnly(); }
		}

		public void Dispose()
		{
		}
	}

	public sealed class FcrFaceImage
	{
		private readonly int dataType;
		private readonly byte[] data;

		internal FcrFaceImage(int dataType, byte[] data)
		{
			this.dataType = dataType;
			this.data = data;
		}

		public NImage ToNImage()
		{
			const string what = "face image record";
			switch (dataType)
			{
				case 0: return StandardImages.Decode(data, what);
				case 1: throw StandardImages.Unsupported(what, "JPEG 2000");
				default: throw StandardImages.Unsupported(what, "image data type " + dataType);
			}
		}
	}
}
