// Stand-in for the maker's SDK (see README, "Stand-ins"): sound samples read from a PCM WAV file.
using System;
using System.IO;
using System.Text;
using Neurotec.Media;

namespace Neurotec.Sound
{
	public sealed class NSoundBuffer : IDisposable
	{
		private readonly float[] samples;

		public NSoundBuffer(NAudioFormat format, float[] samples)
		{
			if (format == null) throw new ArgumentNullException("format");
			if (samples == null) throw new ArgumentNullException("samples");
			Format = format;
			this.samples = (float[])samples.Clone();
		}

		public NAudioFormat Format { get; private set; }

		// Mono samples in -1..1 (channels averaged).
		public float[] Samples
		{
			get { return samples; }
		}

		public static NSoundBuffer FromFile(string fileName)
		{
			using (BinaryReader r = new BinaryReader(File.OpenRead(fileName)))
			{
				if (r.BaseStream.Length < 12 || Tag(r) != "RIFF") throw NotWav(fileName);
				r.ReadInt32();
				if (Tag(r) != "WAVE") throw NotWav(fileName);
				NAudioFormat format = null;
				while (r.BaseStream.Position + 8 <= r.BaseStream.Length)
				{
					string id = Tag(r);
					int size = r.ReadInt32();
					if (size < 0 || r.BaseStream.Position + size > r.BaseStream.Length) size = (int)(r.BaseStream.Length - r.BaseStream.Position);
					if (id == "fmt ")
					{
						byte[] fmt = r.ReadBytes(size);
						if (fmt.Length < 16 || BitConverter.ToInt16(fmt, 0) != 1) throw new NotSupportedException(string.Format("'{0}' is not PCM sound", fileName));
						format = new NAudioFormat(BitConverter.ToInt32(fmt, 4), BitConverter.ToInt16(fmt, 2), BitConverter.ToInt16(fmt, 14));
						if (format.Channels < 1 || format.SampleRate < 1 || (format.BitsPerSample != 8 && format.BitsPerSample != 16)) throw new NotSupportedException(string.Format("'{0}': only 8 or 16 bit PCM is supported", fileName));
					}
					else if (id == "data")
					{
						if (format == null) throw NotWav(fileName);
						return new NSoundBuffer(format, Decode(r.ReadBytes(size), format));
					}
					else
					{
						r.ReadBytes(size);
					}
					if ((size & 1) == 1 && r.BaseStream.Position < r.BaseStream.Length) r.ReadByte();
				}
				throw NotWav(fileName);
			}
		}

		private static float[] Decode(byte[] data, NAudioFormat format)
		{
			int bytes = format.BitsPerSample / 8;
			int frames = data.Length / (bytes * format.Channels);
			float[] result = new float[frames];
			for (int i = 0; i < frames; i++)
			{
				float sum = 0;
				for (int c = 0; c < format.Channels; c++)
				{
					int at = (i * format.Channels + c) * bytes;
					sum += bytes == 1 ? (data[at] - 128) / 128f : BitConverter.ToInt16(data, at) / 32768f;
				}
				result[i] = sum / format.Channels;
			}
			return result;
		}

		private static string Tag(BinaryReader r)
		{
			return Encoding.ASCII.GetString(r.ReadBytes(4));
		}

		private static Exception NotWav(string fileName)
		{
			return new FormatException(string.Format("'{0}' is not a PCM WAV file", fileName));
		}

		/// <summary>
		/// Nothing is released here, as the samples are a managed array; the SDK's sound buffer
		/// frees its native memory on Dispose.
		/// </summary>
		public void Dispose()
		{
		}
	}
}
