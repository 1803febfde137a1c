// Stand-in for the maker's SDK (see README, "Stand-ins"): an ANSI/NIST-ITL transaction file read in its plainest
// form: the type-1 record's content list, type-9 minutiae (standard format, fields 9.010-9.012) and type-4 and
// type-14 finger images; other records are skipped. ToNTemplate gives one NFRecord per minutiae record and, for an
// image that has no minutiae record of its own (IDC), the record the finger extractor makes from the image.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Neurotec.Images;
using Neurotec.IO;

namespace Neurotec.Biometrics.Standards
{
	public sealed class ANTemplate : IDisposable
	{
		private const char FS = '\x1C', GS = '\x1D', RS = '\x1E', US = '\x1F';

		private sealed class Minutiae
		{
			internal int Idc;
			internal NFPosition Position;
			internal NFImpressionType ImpressionType;
			internal List<int[]> Points = new List<int[]>(); // x, y (0.01 mm, y upwards), theta (degrees)
		}

		private sealed class Image
		{
			internal int Idc;
			internal NFPosition Position;
			internal NFImpressionType ImpressionType;
			internal int Width, Height;
			internal string Compression; // "NONE" = uncompressed 8-bit gray
			internal byte[] Data;
		}

		private readonly List<Minutiae> minutiae = new List<Minutiae>();
		private readonly List<Image> images = new List<Image>();
		private readonly double pixelsPerMm;

		/// <summary>
		/// validationLevel is ignored: the file gets the same checks whatever level is passed,
		/// while the SDK's ANTemplate validates it to the level given.
		/// </summary>
		public ANTemplate(NBuffer buffer, ANValidationLevel validationLevel)
		{
			byte[] data = buffer.ToByteArray();
			int position = 0;
			Dictionary<int, string> type1 = ReadTagged(data, ref position, 1);
			string resolution;
			if (!type1.TryGetValue(11, out resolution) || !double.TryParse(resolution, NumberStyles.Float, CultureInfo.InvariantCulture, out pixelsPerMm) || pixelsPerMm <= 0)
			{
				throw new FormatException("The ANSI/NIST-ITL file has no native scanning resolution (field 1.011)");
			}
			string content;
			if (!type1.TryGetValue(3, out content)) throw new FormatException("The ANSI/NIST-ITL file has no content list (field 1.003)");
			string[] records = content.Split(RS);
			for (int i = 1; i < records.Length; i++)
			{
				int type = Number(records[i].Split(US)[0], "1.003");
				if (type == 9)
				{
					ReadMinutiae(ReadTagged(data, ref position, type));
				}
				else if (type == 14)
				{
					ReadImage14(ReadTagged(data, ref position, type));
				}
				else if (type >= 3 && type <= 8)
				{
					// binary records: 4-byte length first
					if (position + 4 > data.Length) throw Truncated(position + 4, data.Length);
					int length = (data[position] << 24) | (data[position + 1] << 16) | (data[position + 2] << 8) | data[position + 3];
					if (length < 18 || position + length > data.Length) throw Truncated(position + length, data.Length);
					if (type == 4) ReadImage4(data, position, length);
					position += length;
				}
				else
				{
					ReadTagged(data, ref position, type);
				}
			}
		}

		private static FormatException Truncated(long needed, int present)
		{
			return new FormatException(string.Format("The ANSI/NIST-ITL file is truncated: {0} bytes needed, {1} present", needed, present));
		}

		private static int Number(string text, string field)
		{
			int value;
			if (!int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
			{
				throw new FormatException(string.Format("The ANSI/NIST-ITL field {0} is not a number: '{1}'", field, text));
			}
			return value;
		}

		// A tagged-field record: "T.001:<length>" GS "T.002:..." ... FS; field T.999 holds binary data to the end.
		private static Dictionary<int, string> ReadTagged(byte[] data, ref int position, int type)
		{
			string prefix = type + ".001:";
			if (position + prefix.Length > data.Length) throw Truncated(position + prefix.Length, data.Length);
			string head = Encoding.ASCII.GetString(data, position, Math.Min(data.Length - position, prefix.Length + 12));
			if (!head.StartsWith(prefix))
			{
				throw new FormatException(string.Format("Not an ANSI/NIST-ITL type-{0} record at byte {1}: '{2}'", type, position, head.Split(GS, ':')[0]));
			}
			int end = head.IndexOf(GS);
			int length = Number(end < 0 ? head.Substring(prefix.Length) : head.Substring(prefix.Length, end - prefix.Length), type + ".001");
			if (position + length > data.Length) throw Truncated(position + length, data.Length);

			Dictionary<int, string> fields = new Dictionary<int, string>();
			int last = position + length - 1; // the FS
			int at = position;
			while (at < last)
			{
				int separator = Array.IndexOf(data, (byte)':', at, last - at);
				if (separator < 0) break;
				string tag = Encoding.ASCII.GetString(data, at, separator - at);
				int field = Number(tag.Substring(tag.IndexOf('.') + 1), tag);
				int valueEnd = field == 999 ? last : Array.IndexOf(data, (byte)GS, separator, last - separator);
				if (valueEnd < 0) valueEnd = last;
				// binary data (field 999) kept byte for byte in Latin-1
				fields[field] = Encoding.GetEncoding("ISO-8859-1").GetString(data, separator + 1, valueEnd - separator - 1);
				at = valueEnd + 1;
			}
			position += length;
			return fields;
		}

		private static string Field(Dictionary<int, string> fields, int type, int field)
		{
			string value;
			if (!fields.TryGetValue(field, out value))
			{
				throw new FormatException(string.Format("The ANSI/NIST-ITL type-{0} record has no field {0}.{1:000}", type, field));
			}
			return value;
		}

		private void ReadMinutiae(Dictionary<int, string> fields)
		{
			if (Field(fields, 9, 4) != "S") return; // user-defined minutiae formats are not read
			Minutiae m = new Minutiae();
			m.Idc = Number(Field(fields, 9, 2), "9.002");
			m.ImpressionType = (NFImpressionType)Number(Field(fields, 9, 3), "9.003");
			m.Position = (NFPosition)Number(Field(fields, 9, 6).Split(RS)[0], "9.006");
			int count = Number(Field(fields, 9, 10), "9.010");
			string list = count == 0 ? "" : Field(fields, 9, 12);
			foreach (string subfield in list.Split(new char[] { RS }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] items = subfield.Split(US);
				string xyt = items.Length > 1 ? items[1] : "";
				if (xyt.Length != 11) throw new FormatException(string.Format("The ANSI/NIST-ITL minutia '{0}' is not XXXXYYYYTTT", xyt));
				m.Points.Add(new int[] { Number(xyt.Substring(0, 4), "9.012"), Number(xyt.Substring(4, 4), "9.012"), Number(xyt.Substring(8, 3), "9.012") });
			}
			if (m.Points.Count != count) throw new FormatException(string.Format("The ANSI/NIST-ITL type-9 record gives {0} minutiae in 9.010 and {1} in 9.012", count, m.Points.Count));
			minutiae.Add(m);
		}

		private void ReadImage4(byte[] data, int position, int length)
		{
			Image image = new Image();
			image.Idc = data[position + 4];
			image.ImpressionType = (NFImpressionType)data[position + 5];
			image.Position = (NFPosition)data[position + 6];
			image.Width = (data[position + 13] << 8) | data[position + 14];
			image.Height = (data[position + 15] << 8) | data[position + 16];
			image.Compression = data[position + 17] == 0 ? "NONE" : data[position + 17] == 1 ? "WSQ" : "code " + data[position + 17];
			image.Data = new byte[length - 18];
			Array.Copy(data, position + 18, image.Data, 0, image.Data.Length);
			images.Add(image);
		}

		private void ReadImage14(Dictionary<int, string> fields)
		{
			Image image = new Image();
			image.Idc = Number(Field(fields, 14, 2), "14.002");
			image.ImpressionType = (NFImpressionType)Number(Field(fields, 14, 3), "14.003");
			image.Width = Number(Field(fields, 14, 6), "14.006");
			image.Height = Number(Field(fields, 14, 7), "14.007");
			image.Compression = Field(fields, 14, 11);
			if (image.Compression == "NONE" && Number(Field(fields, 14, 12), "14.012") != 8)
			{
				throw StandardImages.Unsupported("ANSI/NIST-ITL", "uncompressed " + fields[12] + "-bit pixels");
			}
			image.Position = (NFPosition)Number(Field(fields, 14, 13).Split(RS)[0], "14.013");
			image.Data = Encoding.GetEncoding("ISO-8859-1").GetBytes(Field(fields, 14, 999));
			images.Add(image);
		}

		private static NImage ToNImage(Image image)
		{
			const string what = "ANSI/NIST-ITL";
			switch (image.Compression)
			{
				case "NONE": return StandardImages.Gray(image.Width, image.Height, 8, image.Data, what);
				case "JPEGB":
				case "JPEGL":
				case "PNG": return StandardImages.Decode(image.Data, what);
				default: throw StandardImages.Unsupported(what, image.Compression);
			}
		}

		public NTemplate ToNTemplate()
		{
			NTemplate template = new NTemplate();
			NFTemplate fingers = template.AddFingers();
			foreach (Minutiae m in minutiae)
			{
				// pixels from 0.01 mm; the image's own size where it has one, else the extent of the minutiae
				Image image = images.Find(i => i.Idc == m.Idc);
				List<int[]> points = m.Points.ConvertAll(p => new int[] { (int)Math.Round(p[0] * pixelsPerMm / 100), (int)Math.Round(p[1] * pixelsPerMm / 100), p[2] });
				int width = image != null ? image.Width : 1, height = image != null ? image.Height : 1;
				foreach (int[] p in points)
				{
					if (image == null)
					{
						width = Math.Max(width, p[0] + 1);
						height = Math.Max(height, p[1] + 1);
					}
				}
				NFRecord record = new NFRecord(width, height, m.Position, m.ImpressionType);
				foreach (int[] p in points)
				{
					record.Minutiae.Add(new NFMinutia(p[0], height - 1 - p[1], p[2] % 360)); // y counted from the bottom
				}
				fingers.Records.Add(record);
			}
			NFExtractor extractor = null;
			foreach (Image image in images)
			{
				if (minutiae.Exists(m => m.Idc == image.Idc)) continue;
				if (extractor == null) extractor = new NFExtractor();
				using (NImage nimage = ToNImage(image))
				using (NGrayscaleImage gray = nimage.ToGrayscale())
				{
					NfeExtractionStatus status;
					NFRecord record = extractor.Extract(gray, image.Position, image.ImpressionType, out status);
					if (status != NfeExtractionStatus.TemplateCreated)
					{
						throw new InvalidOperationException(string.Format("No minutiae could be extracted from the ANSI/NIST-ITL image record {0}: {1}", image.Idc, status));
					}
					fingers.Records.Add(record);
				}
			}
			if (extractor != null) extractor.Dispose();
			return template;
		}

		/// <summary>
		/// Empty here, as only managed lists are held; the SDK's template releases its native
		/// memory on Dispose.
		/// </summary>
		public void Dispose()
		{
		}
	}
}
