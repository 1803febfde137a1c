// Stand-in for the maker's SDK (see README, "Stand-ins"): a finger minutiae record (ISO/IEC 19794-2:2005,
// ANSI INCITS 378-2004) read into NFRecords, one per finger view.
using System;
using System.Collections.Generic;
using Neurotec.IO;

namespace Neurotec.Biometrics.Standards
{
	public sealed class FMRecord : IDisposable
	{
		private readonly List<NFRecord> records = new List<NFRecord>();

		public FMRecord(NBuffer buffer, BdifStandard standard)
		{
			BdifReader r = new BdifReader(buffer.ToByteArray(), "finger minutiae record");
			r.Expect("FMR\0");
			r.Skip(4); // version
			long length;
			if (standard == BdifStandard.Ansi)
			{
				length = r.U16();
				if (length == 0) length = r.U32();
				r.Skip(4); // CBEFF product identifier
			}
			else
			{
				length = r.U32();
			}
			r.CheckLength(length);
			r.Skip(2); // capture equipment
			int width = r.U16();
			int height = r.U16();
			r.Skip(4); // resolutions
			int views = r.U8();
			r.Skip(1);
			for (int i = 0; i < views; i++)
			{
				NFPosition position = (NFPosition)r.U8();
				NFImpressionType impressionType = (NFImpressionType)(r.U8() & 0x0F); // low 4 bits; view number above
				r.Skip(1); // quality
				int count = r.U8();
				NFRecord record = new NFRecord(width, height, position, impressionType);
				for (int j = 0; j < count; j++)
				{
					int x = r.U16() & 0x3FFF; // minutia type in the top 2 bits
					int y = r.U16() & 0x3FFF;
					int angle = r.U8(); // ANSI: 2-degree units; ISO: 360/256-degree units
					r.Skip(1); // quality
					record.Minutiae.Add(new NFMinutia(x, y, standard == BdifStandard.Ansi ? angle * 2 : angle * 360 / 256));
				}
				r.Skip(r.U16()); // extended data
				records.Add(record);
			}
		}

		public NTemplate ToNTemplate()
		{
			NTemplate template = new NTemplate();
			NFTemplate fingers = template.AddFingers();
			foreach (NFRecord record in records)
			{
				fingers.Records.AddCopy(record);
			}
			return template;
		}

		public void Dispose()
		{
		}
	}
}
