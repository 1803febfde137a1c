// Stand-in for the maker's SDK (see README, "Stand-ins"): the matcher, scoring how many features of two templates coincide.
using System;
using System.Collections.Generic;
using Neurotec.IO;

namespace Neurotec.Biometrics
{
	// Scores are on the false acceptance scale: 12 = 10 %, 24 = 1 %, 36 = 0.1 %, 48 = 0.01 %.
	public sealed class NMatcher : IDisposable
	{
		private const int PositionTolerance = 6;
		private const int DirectionTolerance = 30;
		private const float ValueTolerance = 0.15f;

		public NMatcher()
		{
			MatchingThreshold = 48;
			FusionType = NMFusionType.Always;
			FingersMatchingSpeed = NMatchingSpeed.Low;
			FingersMode = 0;
			FingersMaximalRotation = 32;
			FingersMinMatchedCount = 1;
			FingersMinMatchedCountThreshold = 48;
			PalmsMatchingSpeed = NMatchingSpeed.Low;
			PalmsMaximalRotation = 32;
			PalmsMinMatchedCount = 1;
			PalmsMinMatchedCountThreshold = 48;
			IrisesMatchingSpeed = NMatchingSpeed.Low;
			IrisesMatchingThreshold = 48;
			IrisesMaximalRotation = 32;
			IrisesMinMatchedCount = 1;
			IrisesMinMatchedCountThreshold = 48;
		}

		public int MatchingThreshold { get; set; }
		public NMFusionType FusionType { get; set; }

		public NMatchingSpeed FingersMatchingSpeed { get; set; }
		public uint FingersMode { get; set; }
		public byte FingersMaximalRotation { get; set; }
		public int FingersMinMatchedCount { get; set; }
		public int FingersMinMatchedCountThreshold { get; set; }

		public NMatchingSpeed PalmsMatchingSpeed { get; set; }
		public byte PalmsMaximalRotation { get; set; }
		public int PalmsMinMatchedCount { get; set; }
		public int PalmsMinMatchedCountThreshold { get; set; }

		public NMatchingSpeed IrisesMatchingSpeed { get; set; }
		public int IrisesMatchingThreshold { get; set; }
		public byte IrisesMaximalRotation { get; set; }
		public int IrisesMinMatchedCount { get; set; }
		public int IrisesMinMatchedCountThreshold { get; set; }

		// Each buffer holds a template or a single record; returns the score, or 0 below MatchingThreshold.
		public int Verify(NBuffer probe, NBuffer gallery, out NMatchingDetails matchingDetails)
		{
			return Verify(ToTemplate(probe), ToTemplate(gallery), out matchingDetails);
		}

		public int Verify(NTemplate probe, NTemplate gallery, out NMatchingDetails matchingDetails)
		{
			if (probe == null) throw new ArgumentNullException("probe");
			if (gallery == null) throw new ArgumentNullException("gallery");
			matchingDetails = new NMatchingDetails();
			NBiometricType types = NBiometricType.None;
			if (probe.Fingers != null && gallery.Fingers != null)
			{
				types |= NBiometricType.Finger;
				matchingDetails.FingersScore = Modality(probe.Fingers.Records, gallery.Fingers.Records, FingerScore, matchingDetails.Fingers, FingersMinMatchedCount, FingersMinMatchedCountThreshold);
			}
			if (probe.Palms != null && gallery.Palms != null)
			{
				types |= NBiometricType.Palm;
				matchingDetails.PalmsScore = Modality(probe.Palms.Records, gallery.Palms.Records, FingerScore, matchingDetails.Palms, PalmsMinMatchedCount, PalmsMinMatchedCountThreshold);
			}
			if (probe.Irises != null && gallery.Irises != null)
			{
				types |= NBiometricType.Iris;
				int score = Modality(probe.Irises.Records, gallery.Irises.Records, VectorScore, matchingDetails.Irises, IrisesMinMatchedCount, IrisesMinMatchedCountThreshold);
				matchingDetails.IrisesScore = score < IrisesMatchingThreshold ? 0 : score;
			}
			if (probe.Faces != null && gallery.Faces != null)
			{
				types |= NBiometricType.Face;
				matchingDetails.FacesScore = Modality(probe.Faces.Records, gallery.Faces.Records, VectorScore, matchingDetails.Faces, 1, MatchingThreshold);
			}
			if (probe.Voices != null && gallery.Voices != null)
			{
				types |= NBiometricType.Voice;
				matchingDetails.VoicesScore = Modality(probe.Voices.Records, gallery.Voices.Records, VectorScore, matchingDetails.Voices, 1, MatchingThreshold);
			}
			matchingDetails.BiometricType = types;
			int total = matchingDetails.FingersScore + matchingDetails.PalmsScore + matchingDetails.VoicesScore;
			if (FusionType == NMFusionType.Always)
			{
				total += matchingDetails.FacesScore + matchingDetails.IrisesScore;
			}
			else
			{
				total += Math.Max(matchingDetails.FacesScore, matchingDetails.IrisesScore);
			}
			matchingDetails.Score = total >= MatchingThreshold ? total : 0;
			return matchingDetails.Score;
		}

		private static NTemplate ToTemplate(NBuffer buffer)
		{
			if (buffer == null) throw new ArgumentNullException("buffer");
			byte[] data = buffer.ToByteArray();
			if (NTemplate.IsTemplate(data)) return new NTemplate(data);
			NTemplate template = new NTemplate();
			if (Serial.HasTag(data, "NFR1"))
			{
				NFRecord record = new NFRecord(data);
				(NBiometricTypes.IsPositionPalm(record.Position) ? template.AddPalms() : template.AddFingers()).Records.Add(record);
			}
			else if (Serial.HasTag(data, NERecord.Tag)) template.AddIrises().Records.Add(new NERecord(buffer));
			else if (Serial.HasTag(data, NLRecord.Tag)) template.AddFaces().Records.Add(new NLRecord(buffer));
			else if (Serial.HasTag(data, NSRecord.Tag)) template.AddVoices().Records.Add(new NSRecord(buffer));
			else throw new FormatException("The data is not a template or record of this SDK");
			return template;
		}

		// Each probe record takes its best gallery record; the modality scores the sum of the records that reach
		// recordThreshold, or 0 when fewer than minMatchedCount do.
		private static int Modality<TRecord, TDetails>(IEnumerable<TRecord> probe, NRecordCollection<TRecord> gallery, Func<TRecord, TRecord, int> score, List<TDetails> details, int minMatchedCount, int recordThreshold)
			where TRecord : class, ICloneable
			where TDetails : NXMatchingDetails, new()
		{
			int total = 0, matched = 0;
			foreach (TRecord p in probe)
			{
				int best = 0, index = -1;
				for (int i = 0; i < gallery.Count; i++)
				{
					int s = score(p, gallery[i]);
					if (s > best)
					{
						best = s;
						index = i;
					}
				}
				TDetails d = new TDetails();
				d.Score = best;
				d.MatchedIndex = best >= recordThreshold ? index : -1;
				details.Add(d);
				if (d.MatchedIndex != -1)
				{
					total += best;
					matched++;
				}
			}
			return matched == 0 || matched < minMatchedCount ? 0 : total;
		}

		private static int Score(int matched, int count1, int count2)
		{
			return matched == 0 ? 0 : (int)Math.Round(200.0 * matched * matched / ((double)count1 * count2));
		}

		private static int FingerScore(NFRecord a, NFRecord b)
		{
			bool[] used = new bool[b.Minutiae.Count];
			int matched = 0;
			foreach (NFMinutia m in a.Minutiae)
			{
				for (int i = 0; i < used.Length; i++)
				{
					NFMinutia n = b.Minutiae[i];
					int turn = Math.Abs(m.Direction - n.Direction) % 360;
					if (used[i] || Math.Abs(m.X - n.X) > PositionTolerance || Math.Abs(m.Y - n.Y) > PositionTolerance
						|| Math.Min(turn, 360 - turn) > DirectionTolerance) continue;
					used[i] = true;
					matched++;
					break;
				}
			}
			return Score(matched, a.Minutiae.Count, b.Minutiae.Count);
		}

		private static int VectorScore<T>(T a, T b) where T : NVectorRecord
		{
			float[] x = a.Features, y = b.Features;
			if (x.Length != y.Length) return 0;
			int matched = 0;
			for (int i = 0; i < x.Length; i++)
			{
				if (Math.Abs(x[i] - y[i]) <= ValueTolerance) matched++;
			}
			return Score(matched, x.Length, y.Length);
		}

		/// <summary>
		/// The SDK's matcher frees a native object when it is disposed; this stub holds none, so
		/// Dispose does nothing here.
		/// </summary>
		public void Dispose()
		{
		}
	}
}
