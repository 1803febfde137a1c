using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

namespace Neurotec.Tests.Standards
{
	// Builds standard records byte by byte, as each standard's published layout gives them, and test images.
	internal sealed class RecordBytes
	{
		private readonly List<byte> bytes = new List<byte>();

		public RecordBytes Ascii(string text)
		{
			bytes.AddRange(Encoding.ASCII.GetBytes(text));
			return this;
		}

		// big-endian number of the given size in bytes
		public RecordBytes N(long value, int size)
		{
			for (int i = size - 1; i >= 0; i--) bytes.Add((byte)(value >> (8 * i)));
			return this;
		}

		public RecordBytes Bytes(byte[] data)
		{
			bytes.AddRange(data);
			return this;
		}

		public int Count
		{
			get { return bytes.Count; }
		}

		public byte[] ToArray()
		{
			return bytes.ToArray();
		}

		// Writes the record length (size bytes) at offset.
		public byte[] WithLength(int offset, int size)
		{
			byte[] result = ToArray();
			for (int i = 0; i < size; i++) result[offset + i] = (byte)((long)result.Length >> (8 * (size - 1 - i)));
			return result;
		}

		// A finger-like image: dark blobs of varying strength on a light background, 8-bit gray.
		public static byte[] FingerPixels(int width, int height, int seed)
		{
			byte[] p = new byte[width * height];
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					double v = 150 + 80 * Math.Sin(x * 0.19 + seed) * Math.Cos(y * 0.23 - seed) + 20 * Math.Sin((x + 2 * y) * 0.05 * (seed + 1));
					p[y * width + x] = (byte)Math.Max(0, Math.Min(255, v));
				}
			}
			return p;
		}

		// An eye: dark pupil inside a darker iris on a light background.
		public static byte[] IrisPixels(int width, int height)
		{
			byte[] p = new byte[width * height];
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					double r = Math.Sqrt((x - width / 2.0) * (x - width / 2.0) + (y - height / 2.0) * (y - height / 2.0));
					p[y * width + x] = (byte)(r < 15 ? 10 : r < 45 ? 90 + (int)(20 * Math.Sin(Math.Atan2(y, x) * 6)) : 220);
				}
			}
			return p;
		}

		public static Bitmap ToBitmap(int width, int height, byte[] gray)
		{
			Bitmap b = new Bitmap(width, height, PixelFormat.Format24bppRgb);
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					int v = gray[y * width + x];
					b.SetPixel(x, y, Color.FromArgb(v, v, v));
				}
			}
			return b;
		}

		// A face: a light oval with two dark eyes and a mouth on a dark background.
		public static Bitmap Face(int width, int height)
		{
			Bitmap b = new Bitmap(width, height, PixelFormat.Format24bppRgb);
			using (Graphics g = Graphics.FromImage(b))
			{
				g.Clear(Color.FromArgb(40, 40, 40));
				g.FillEllipse(Brushes.Bisque, width / 4, height / 8, width / 2, height * 3 / 4);
				g.FillEllipse(Brushes.Black, width * 3 / 8 - 6, height * 3 / 8, 12, 8);
				g.FillEllipse(Brushes.Black, width * 5 / 8 - 6, height * 3 / 8, 12, 8);
				g.FillRectangle(Brushes.Brown, width * 7 / 16, height * 5 / 8, width / 8, 6);
			}
			return b;
		}

		public static byte[] Encode(Bitmap bitmap, ImageFormat format)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				bitmap.Save(stream, format);
				return stream.ToArray();
			}
		}
	}

	// Standard records written byte by byte as each standard's published layout gives them.
	internal static class StandardRecords
	{
		public static byte[] Fmr()
		{
			RecordBytes r = new RecordBytes().Ascii("FMR\0").Ascii(" 20\0").N(0, 4);
			r.N(0, 2).N(400, 2).N(500, 2).N(197, 2).N(197, 2).N(2, 1).N(0, 1); // equipment, size, resolution, views
			r.N(2, 1).N(0x01, 1).N(70, 1).N(2, 1); // right index, view 0 live-scan rolled, quality, 2 minutiae
			r.N((1 << 14) | 100, 2).N(200, 2).N(64, 1).N(80, 1);
			r.N((2 << 14) | 150, 2).N(250, 2).N(90, 1).N(80, 1);
			r.N(0, 2); // no extended data
			r.N(7, 1).N(0x10, 1).N(60, 1).N(1, 1); // left index, view 1 live-scan plain, quality, 1 minutia
			r.N(300, 2).N(10, 2).N(0, 1).N(50, 1);
			r.N(4, 2).N(0, 4); // 4 bytes of extended data
			return r.WithLength(8, 4);
		}

		// PNG-compressed views
		public static byte[] Fir(byte[][] images)
		{
			RecordBytes r = new RecordBytes().Ascii("FIR\0").Ascii("010\0").N(0, 6);
			r.N(0, 2).N(31, 2).N(images.Length, 1).N(1, 1).N(500, 2).N(500, 2).N(500, 2).N(500, 2).N(8, 1).N(5, 1).N(0, 2);
			for (int i = 0; i < images.Length; i++)
			{
				r.N(14 + images[i].Length, 4).N(i == 0 ? 1 : 6, 1).N(1, 1).N(1, 1).N(80, 1).N(i, 1).N(120, 2).N(150, 2).N(0, 1).Bytes(images[i]);
			}
			return r.WithLength(8, 6);
		}

		// An ANSI/NIST-ITL tagged-field record: T.001 (its length) first, fields in order, GS between, FS at the end.
		public static byte[] Tagged(int type, params object[] fields)
		{
			RecordBytes body = new RecordBytes();
			for (int i = 0; i < fields.Length; i += 2)
			{
				body.Ascii("\x1D" + type + "." + ((int)fields[i]).ToString("000") + ":");
				if (fields[i + 1] is byte[]) body.Bytes((byte[])fields[i + 1]);
				else body.Ascii((string)fields[i + 1]);
			}
			body.Ascii("\x1C");
			string head = type + ".001:";
			int digits = 1;
			while ((head.Length + body.Count + digits).ToString().Length != digits) digits++;
			int length = head.Length + body.Count + digits;
			return new RecordBytes().Ascii(head + length).Bytes(body.ToArray()).ToArray();
		}

		public static byte[] Iir(byte[] pixels, int width, int height)
		{
			RecordBytes r = new RecordBytes().Ascii("IIR\0").Ascii("010\0").N(0, 4).N(0, 2).N(1, 1).N(45, 2).N(0, 2).N(90, 2);
			r.N(0x0002, 2).N(width, 2).N(height, 2).N(8, 1).N(0, 1).Bytes(new byte[16]); // mono raw, size, depth
			r.N(1, 1).N(1, 2); // right eye, one image
			r.N(1, 2).N(80, 1).N(0, 2).N(0, 2).N(pixels.Length, 4).Bytes(pixels);
			return r.WithLength(8, 4);
		}

		public static byte[] Fac(byte[] jpeg, int width, int height)
		{
			RecordBytes r = new RecordBytes().Ascii("FAC\0").Ascii("010\0").N(0, 4).N(1, 2);
			r.N(20 + 12 + jpeg.Length, 4).N(0, 2).N(0, 1).N(0, 1).N(0, 1).N(0, 3).N(0, 2).N(0, 3).N(0, 3);
			r.N(1, 1).N(0, 1).N(width, 2).N(height, 2).N(1, 1).N(2, 1).N(0, 2).N(0, 2).Bytes(jpeg); // full frontal, JPEG
			return r.WithLength(8, 4);
		}

		// Type-1, a type-9 minutiae record (IDC 1) and a type-14 image of another finger (IDC 2).
		public static byte[] AnsiNist()
		{
			byte[] type1 = Tagged(1, 2, "0400", 3, "1\x1F" + "2\x1E" + "9\x1F" + "1\x1E" + "14\x1F" + "2", 4, "TEST", 5, "20260101", 7, "DAI", 8, "ORI", 9, "TCN1",
				11, "19.69", 12, "19.69");
			// two minutiae of the right middle finger, x y in 0.01 mm from the bottom left, theta in degrees
			byte[] type9 = Tagged(9, 2, "1", 3, "0", 4, "S", 5, "TEST\x1F" + "A", 6, "3", 7, "T\x1FUU", 10, "2", 11, "0",
				12, "1\x1F" + "05080508045\x1F" + "60\x1F" + "A\x1E" + "2\x1F" + "10160000359\x1F" + "60\x1F" + "B");
			byte[] pixels = RecordBytes.FingerPixels(120, 150, 3);
			byte[] type14 = Tagged(14, 2, "2", 3, "1", 4, "TEST", 5, "20260101", 6, "120", 7, "150", 8, "1", 9, "500", 10, "500",
				11, "NONE", 12, "8", 13, "7", 999, pixels);
			byte[] file = new RecordBytes().Bytes(type1).Bytes(type9).Bytes(type14).ToArray();
			return file;
		}
	}
}
