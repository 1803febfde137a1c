// Stand-in for the maker's SDK (see README, "Stand-ins"): the standards' shared parts, a big-endian reader that
// reports truncated or foreign records, and the image decoding of the image records.
using System;
using System.Drawing;
using System.IO;
using System.Text;
using Neurotec.Images;

namespace Neurotec.Biometrics.Standards
{
	public enum BdifStandard
	{
		Iso,
		Ansi
	}

	public enum ANValidationLevel
	{
		Standard
	}

	internal sealed class BdifReader
	{
		private readonly byte[] data;
		private readonly string what;

		internal BdifReader(byte[] data, string what)
		{
			if (data == null) throw new ArgumentNullException("data");
			this.data = data;
			this.what = what;
		}

		internal int Position { get; set; }

		// The record starts with this 4-byte format identifier.
		internal void Expect(string formatIdentifier)
		{
			string found = Encoding.ASCII.GetString(data, 0, Math.Min(4, data.Length));
			if (found != formatIdentifier)
			{
				throw new FormatException(string.Format("Not a {0}: format identifier '{1}', expected '{2}'", what, found.TrimEnd('\0'), formatIdentifier.TrimEnd('\0')));
			}
			Position = 4;
		}

		// The record length that the header gives must be there.
		internal void CheckLength(long length)
		{
			if (length > data.Length)
			{
				throw Truncated(length);
			}
		}

		private FormatException Truncated(long needed)
		{
			return new FormatException(string.Format("The {0} is truncated: {1} bytes needed, {2} present", what, needed, data.Length));
		}

		internal byte[] Bytes(long count)
		{
			if (count < 0) throw new FormatException(string.Format("The {0} is damaged: a length at offset {1} is too small", what, Position));
			if (Position + count > data.Length) throw Truncated(Position + count);
			byte[] result = new byte[count];
			Array.Copy(data, Position, result, 0, count);
			Position += (int)count;
			return result;
		}

		internal long Number(int size)
		{
			long value = 0;
			foreach (byte b in Bytes(size))
			{
				value = (value << 8) | b;
			}
			return value;
		}

		internal int U8()
		{
			return (int)Number(1);
		}

		internal int U16()
		{
			return (int)Number(2);
		}

		internal long U32()
		{
			return Number(4);
		}

		internal void Skip(int count)
		{
			Bytes(count);
		}
	}

	internal static class StandardImages
	{
		// Image data that System.Drawing decodes (JPEG, PNG, BMP...).
		internal static NImage Decode(byte[] data, string what)
		{
			try
			{
				using (MemoryStream stream = new MemoryStream(data))
				using (Bitmap bitmap = new Bitmap(stream))
				{
					return NImage.FromBitmap(bitmap);
				}
			}
			catch (ArgumentException e)
			{
				throw new FormatException(string.Format("The {0} image data could not be decoded", what), e);
			}
		}

		// Uncompressed 8-bit gray pixels, row by row.
		internal static NImage Gray(int width, int height, int depth, byte[] data, string what)
		{
			if (depth != 8)
			{
				throw Unsupported(what, string.Format("uncompressed {0}-bit pixels", depth));
			}
			if (data.Length < width * height)
			{
				throw new FormatException(string.Format("The {0} image is truncated: {1}x{2} pixels need {3} bytes, {4} present", what, width, height, width * height, data.Length));
			}
			return new NGrayscaleImage(width, height, data);
		}

		internal static NotSupportedException Unsupported(string what, string compression)
		{
			return new NotSupportedException(string.Format("The {0} image compression is not supported: {1}", what, compression));
		}
	}
}
