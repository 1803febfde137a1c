// Stand-in for the maker's SDK (see README, "Stand-ins"): per-modality scores and matched indexes of a verification.
using System.Collections.Generic;
using System.IO;
using Neurotec.IO;

namespace Neurotec.Biometrics
{
	// How one record of the probe matched: the index of its best gallery record (-1 = none reached the threshold).
	public abstract class NXMatchingDetails
	{
		protected NXMatchingDetails()
		{
			MatchedIndex = -1;
		}

		public int Score { get; internal set; }
		public int MatchedIndex { get; internal set; }
	}

	public sealed class NFMatchingDetails : NXMatchingDetails
	{
	}

	public sealed class NEMatchingDetails : NXMatchingDetails
	{
	}

	public sealed class NLMatchingDetails : NXMatchingDetails
	{
	}

	public sealed class NSMatchingDetails : NXMatchingDetails
	{
	}

	public sealed class NMatchingDetails
	{
		private const string Tag = "NMD1";
		private readonly List<NFMatchingDetails> fingers = new List<NFMatchingDetails>();
		private readonly List<NFMatchingDetails> palms = new List<NFMatchingDetails>();
		private readonly List<NEMatchingDetails> irises = new List<NEMatchingDetails>();
		private readonly List<NLMatchingDetails> faces = new List<NLMatchingDetails>();
		private readonly List<NSMatchingDetails> voices = new List<NSMatchingDetails>();

		internal NMatchingDetails()
		{
		}

		public NMatchingDetails(NBuffer buffer)
		{
			BinaryReader r = Serial.Open(buffer.ToByteArray(), Tag);
			BiometricType = (NBiometricType)r.ReadInt32();
			Score = r.ReadInt32();
			FingersScore = r.ReadInt32();
			PalmsScore = r.ReadInt32();
			IrisesScore = r.ReadInt32();
			FacesScore = r.ReadInt32();
			VoicesScore = r.ReadInt32();
			Read(r, fingers);
			Read(r, palms);
			Read(r, irises);
			Read(r, faces);
			Read(r, voices);
		}

		public NBiometricType BiometricType { get; internal set; }
		public int Score { get; internal set; }
		public int FingersScore { get; internal set; }
		public int PalmsScore { get; internal set; }
		public int IrisesScore { get; internal set; }
		public int FacesScore { get; internal set; }
		public int VoicesScore { get; internal set; }

		public List<NFMatchingDetails> Fingers
		{
			get { return fingers; }
		}

		public List<NFMatchingDetails> Palms
		{
			get { return palms; }
		}

		public List<NEMatchingDetails> Irises
		{
			get { return irises; }
		}

		public List<NLMatchingDetails> Faces
		{
			get { return faces; }
		}

		public List<NSMatchingDetails> Voices
		{
			get { return voices; }
		}

		public NBuffer Save()
		{
			return new NBuffer(Serial.Write(Tag, w =>
			{
				w.Write((int)BiometricType);
				w.Write(Score);
				w.Write(FingersScore);
				w.Write(PalmsScore);
				w.Write(IrisesScore);
				w.Write(FacesScore);
				w.Write(VoicesScore);
				Write(w, fingers);
				Write(w, palms);
				Write(w, irises);
				Write(w, faces);
				Write(w, voices);
			}));
		}

		private static void Write<T>(BinaryWriter w, List<T> details) where T : NXMatchingDetails
		{
			w.Write(details.Count);
			foreach (T d in details)
			{
				w.Write(d.Score);
				w.Write(d.MatchedIndex);
			}
		}

		private static void Read<T>(BinaryReader r, List<T> details) where T : NXMatchingDetails, new()
		{
			int count = r.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				T d = new T();
				d.Score = r.ReadInt32();
				d.MatchedIndex = r.ReadInt32();
				details.Add(d);
			}
		}
	}
}
