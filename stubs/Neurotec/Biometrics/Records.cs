// Stand-in for the maker's SDK (see README, "Stand-ins"): biometric records and templates, saved in the stand-in's own byte format.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Neurotec.IO;

namespace Neurotec.Biometrics
{
	// A minutia: a point of the image and the direction (degrees, 0..359) of the darkening around it.
	public sealed class NFMinutia
	{
		public NFMinutia(int x, int y, int direction)
		{
			X = x;
			Y = y;
			Direction = direction;
		}

		public int X { get; set; }
		public int Y { get; set; }
		public int Direction { get; set; }
	}

	public sealed class NFRecord : IDisposable, ICloneable
	{
		private const string Tag = "NFR1";
		private readonly List<NFMinutia> minutiae = new List<NFMinutia>();

		public NFRecord(int width, int height)
		{
			if (width <= 0 || height <= 0) throw new ArgumentOutOfRangeException("width");
			Width = width;
			Height = height;
			Position = NFPosition.Unknown;
			ImpressionType = NFImpressionType.Unknown;
		}

		public NFRecord(int width, int height, NFPosition position, NFImpressionType impressionType)
			: this(width, height)
		{
			Position = position;
			ImpressionType = impressionType;
		}

		public NFRecord(NBuffer buffer)
			: this(buffer.ToByteArray())
		{
		}

		internal NFRecord(byte[] data)
		{
			BinaryReader r = Serial.Open(data, Tag);
			Width = r.ReadInt32();
			Height = r.ReadInt32();
			Position = (NFPosition)r.ReadInt32();
			ImpressionType = (NFImpressionType)r.ReadInt32();
			int count = r.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				minutiae.Add(new NFMinutia(r.ReadInt32(), r.ReadInt32(), r.ReadInt32()));
			}
		}

		public int Width { get; private set; }
		public int Height { get; private set; }
		public NFPosition Position { get; set; }
		public NFImpressionType ImpressionType { get; set; }

		// The record's minutiae; edit them in place and Save again.
		public List<NFMinutia> Minutiae
		{
			get { return minutiae; }
		}

		public NBuffer Save()
		{
			return new NBuffer(ToBytes());
		}

		internal byte[] ToBytes()
		{
			return Serial.Write(Tag, w =>
			{
				w.Write(Width);
				w.Write(Height);
				w.Write((int)Position);
				w.Write((int)ImpressionType);
				w.Write(minutiae.Count);
				foreach (NFMinutia m in minutiae)
				{
					w.Write(m.X);
					w.Write(m.Y);
					w.Write(m.Direction);
				}
			});
		}

		public object Clone()
		{
			return new NFRecord(ToBytes());
		}

		public void Dispose()
		{
		}
	}

	// Base of the records whose features are a short vector of averages (irises, faces, voices).
	public abstract class NVectorRecord : IDisposable, ICloneable
	{
		private readonly string tag;

		internal NVectorRecord(string tag, float[] features)
		{
			this.tag = tag;
			Features = features;
		}

		internal NVectorRecord(string tag, byte[] data)
		{
			this.tag = tag;
			BinaryReader r = Serial.Open(data, tag);
			ReadHeader(r);
			float[] f = new float[r.ReadInt32()];
			for (int i = 0; i < f.Length; i++) f[i] = r.ReadSingle();
			Features = f;
		}

		internal float[] Features { get; private set; }

		internal virtual void ReadHeader(BinaryReader r)
		{
		}

		internal virtual void WriteHeader(BinaryWriter w)
		{
		}

		public NBuffer Save()
		{
			return new NBuffer(ToBytes());
		}

		internal byte[] ToBytes()
		{
			return Serial.Write(tag, w =>
			{
				WriteHeader(w);
				w.Write(Features.Length);
				foreach (float f in Features) w.Write(f);
			});
		}

		public abstract object Clone();

		public void Dispose()
		{
		}
	}

	public sealed class NERecord : NVectorRecord
	{
		internal const string Tag = "NER1";

		internal NERecord(NEPosition position, float[] features) : base(Tag, features)
		{
			Position = position;
		}

		public NERecord(NBuffer buffer) : base(Tag, buffer.ToByteArray())
		{
		}

		public NEPosition Position { get; set; }

		internal override void ReadHeader(BinaryReader r)
		{
			Position = (NEPosition)r.ReadInt32();
		}

		internal override void WriteHeader(BinaryWriter w)
		{
			w.Write((int)Position);
		}

		public override object Clone()
		{
			return new NERecord(Save());
		}
	}

	public sealed class NLRecord : NVectorRecord
	{
		internal const string Tag = "NLR1";

		internal NLRecord(float[] features) : base(Tag, features)
		{
		}

		public NLRecord(NBuffer buffer) : base(Tag, buffer.ToByteArray())
		{
		}

		public override object Clone()
		{
			return new NLRecord(Save());
		}
	}

	public sealed class NSRecord : NVectorRecord
	{
		internal const string Tag = "NSR1";

		internal NSRecord(float[] features) : base(Tag, features)
		{
		}

		public NSRecord(NBuffer buffer) : base(Tag, buffer.ToByteArray())
		{
		}

		public override object Clone()
		{
			return new NSRecord(Save());
		}
	}

	public sealed class NRecordCollection<T> : IEnumerable<T> where T : class, ICloneable
	{
		private readonly List<T> items = new List<T>();

		internal NRecordCollection()
		{
		}

		public int Count
		{
			get { return items.Count; }
		}

		public T this[int index]
		{
			get { return items[index]; }
		}

		public void Add(T record)
		{
			if (record == null) throw new ArgumentNullException("record");
			items.Add(record);
		}

		public T AddCopy(T record)
		{
			if (record == null) throw new ArgumentNullException("record");
			T copy = (T)record.Clone();
			items.Add(copy);
			return copy;
		}

		public IEnumerator<T> GetEnumerator()
		{
			return items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return items.GetEnumerator();
		}
	}

	// Finger or palm part of a template.
	public sealed class NFTemplate : IDisposable
	{
		private readonly NRecordCollection<NFRecord> records = new NRecordCollection<NFRecord>();

		public NRecordCollection<NFRecord> Records
		{
			get { return records; }
		}

		public void Dispose()
		{
		}
	}

	// Iris part of a template.
	public sealed class NETemplate : IDisposable
	{
		private readonly NRecordCollection<NERecord> records = new NRecordCollection<NERecord>();

		public NRecordCollection<NERecord> Records
		{
			get { return records; }
		}

		public void Dispose()
		{
		}
	}

	// Face part of a template; the face extractor returns one with a record per face found.
	public sealed class NLTemplate : IDisposable
	{
		private readonly NRecordCollection<NLRecord> records = new NRecordCollection<NLRecord>();

		public NRecordCollection<NLRecord> Records
		{
			get { return records; }
		}

		public void Dispose()
		{
		}
	}

	// Voice part of a template.
	public sealed class NSTemplate : IDisposable
	{
		private readonly NRecordCollection<NSRecord> records = new NRecordCollection<NSRecord>();

		public NRecordCollection<NSRecord> Records
		{
			get { return records; }
		}

		public void Dispose()
		{
		}
	}

	public sealed class NTemplate : IDisposable
	{
		private const string Tag = "NTP1";

		public NTemplate()
		{
		}

		public NTemplate(byte[] data)
		{
			BinaryReader r = Serial.Open(data, Tag);
			foreach (byte[] b in ReadPart(r, () => AddFingers())) Fingers.Records.Add(new NFRecord(b));
			foreach (byte[] b in ReadPart(r, () => AddPalms())) Palms.Records.Add(new NFRecord(b));
			foreach (byte[] b in ReadPart(r, () => AddIrises())) Irises.Records.Add(new NERecord(new NBuffer(b)));
			foreach (byte[] b in ReadPart(r, () => AddFaces())) Faces.Records.Add(new NLRecord(new NBuffer(b)));
			foreach (byte[] b in ReadPart(r, () => AddVoices())) Voices.Records.Add(new NSRecord(new NBuffer(b)));
		}

		public NFTemplate Fingers { get; private set; }
		public NFTemplate Palms { get; private set; }
		public NETemplate Irises { get; private set; }
		public NLTemplate Faces { get; private set; }
		public NSTemplate Voices { get; private set; }

		public NFTemplate AddFingers()
		{
			if (Fingers != null) throw new InvalidOperationException("The template already holds fingers");
			return Fingers = new NFTemplate();
		}

		public NFTemplate AddPalms()
		{
			if (Palms != null) throw new InvalidOperationException("The template already holds palms");
			return Palms = new NFTemplate();
		}

		public NETemplate AddIrises()
		{
			if (Irises != null) throw new InvalidOperationException("The template already holds irises");
			return Irises = new NETemplate();
		}

		public NLTemplate AddFaces()
		{
			if (Faces != null) throw new InvalidOperationException("The template already holds faces");
			return Faces = new NLTemplate();
		}

		public NSTemplate AddVoices()
		{
			if (Voices != null) throw new InvalidOperationException("The template already holds voices");
			return Voices = new NSTemplate();
		}

		public NBuffer Save()
		{
			return new NBuffer(Serial.Write(Tag, w =>
			{
				WritePart(w, Fingers == null ? null : Fingers.Records, x => x.ToBytes());
				WritePart(w, Palms == null ? null : Palms.Records, x => x.ToBytes());
				WritePart(w, Irises == null ? null : Irises.Records, x => x.ToBytes());
				WritePart(w, Faces == null ? null : Faces.Records, x => x.ToBytes());
				WritePart(w, Voices == null ? null : Voices.Records, x => x.ToBytes());
			}));
		}

		internal static bool IsTemplate(byte[] data)
		{
			return Serial.HasTag(data, Tag);
		}

		private static void WritePart<T>(BinaryWriter w, IEnumerable<T> records, Func<T, byte[]> toBytes)
		{
			if (records == null)
			{
				w.Write(-1);
				return;
			}
			List<byte[]> all = new List<byte[]>();
			foreach (T record in records) all.Add(toBytes(record));
			w.Write(all.Count);
			foreach (byte[] b in all)
			{
				w.Write(b.Length);
				w.Write(b);
			}
		}

		private static List<byte[]> ReadPart(BinaryReader r, Action add)
		{
			List<byte[]> result = new List<byte[]>();
			int count = r.ReadInt32();
			if (count < 0) return result;
			add();
			for (int i = 0; i < count; i++)
			{
				result.Add(r.ReadBytes(r.ReadInt32()));
			}
			return result;
		}

		/// <summary>
		/// The SDK's template wraps a native object that Dispose frees; this stub holds only
		/// managed lists, so Dispose does nothing here and does not dispose the parts or their
		/// records.
		/// </summary>
		public void Dispose()
		{
		}
	}

	// The stand-in's own byte format: a 4-character tag, then the content.
	internal static class Serial
	{
		public static byte[] Write(string tag, Action<BinaryWriter> content)
		{
			using (MemoryStream s = new MemoryStream())
			using (BinaryWriter w = new BinaryWriter(s))
			{
				w.Write(Encoding.ASCII.GetBytes(tag));
				content(w);
				w.Flush();
				return s.ToArray();
			}
		}

		public static bool HasTag(byte[] data, string tag)
		{
			return data != null && data.Length >= 4 && Encoding.ASCII.GetString(data, 0, 4) == tag;
		}

		public static BinaryReader Open(byte[] data, string tag)
		{
			if (!HasTag(data, tag)) throw new FormatException("The data is not a " + tag.Substring(0, 3) + " record of this SDK");
			BinaryReader r = new BinaryReader(new MemoryStream(data));
			r.ReadBytes(4);
			return r;
		}
	}
}
