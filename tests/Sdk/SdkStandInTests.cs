using System;
using System.IO;
using Neurotec.Biometrics;
using Neurotec.Images;
using Neurotec.IO;
using Neurotec.Sound;
using Xunit;

namespace Neurotec.Tests.Sdk
{
	// Rules of the SDK stand-in that the wizard's jobs rest on.
	public class SdkStandInTests
	{
		private static NGrayscaleImage Image(int w, int h, Func<int, int, int> gray)
		{
			byte[] p = new byte[w * h];
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++)
					p[y * w + x] = (byte)Math.Max(0, Math.Min(255, gray(x, y)));
			return new NGrayscaleImage(w, h, p);
		}

		// Ridges around a centre, with noise; the seed moves the centre and changes the period.
		private static NGrayscaleImage Fingerprint(int seed)
		{
			Random rnd = new Random(seed);
			double cx = 100 + rnd.Next(100), cy = 100 + rnd.Next(100), period = 7 + 4 * rnd.NextDouble();
			return Image(300, 300, (x, y) => (int)(128 + 100 * Math.Sin(2 * Math.PI * Math.Sqrt((x - cx) * (x - cx) + (y - cy) * (y - cy)) / period
				+ 2 * Math.Sin(3 * Math.Atan2(y - cy, x - cx)))) + rnd.Next(-20, 20));
		}

		// A textured oval on a light background.
		private static NGrayscaleImage Face(int seed)
		{
			Random rnd = new Random(seed);
			int[] blocks = new int[100];
			for (int i = 0; i < blocks.Length; i++) blocks[i] = 60 + rnd.Next(140);
			return Image(200, 200, (x, y) => Math.Pow((x - 100) / 60.0, 2) + Math.Pow((y - 100) / 80.0, 2) <= 1 ? blocks[y / 20 * 10 + x / 20] : 240);
		}

		// A dark pupil in a textured iris on a light background.
		private static NGrayscaleImage Eye(int seed)
		{
			Random rnd = new Random(seed);
			int[] texture = new int[64];
			for (int i = 0; i < texture.Length; i++) texture[i] = 80 + rnd.Next(60);
			return Image(200, 200, (x, y) =>
			{
				double r = Math.Sqrt((x - 100) * (x - 100) + (y - 100) * (y - 100));
				return r < 20 ? 5 : r < 60 ? texture[(int)((Math.Atan2(y - 100, x - 100) + Math.PI) / (2 * Math.PI) * 63.99)] : 250;
			});
		}

		private static string Wav(Func<int, double> sample, int count)
		{
			string file = Path.GetTempFileName();
			using (BinaryWriter w = new BinaryWriter(File.Create(file)))
			{
				w.Write("RIFF".ToCharArray()); w.Write(36 + count * 2); w.Write("WAVEfmt ".ToCharArray());
				w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(8000); w.Write(16000); w.Write((short)2); w.Write((short)16);
				w.Write("data".ToCharArray()); w.Write(count * 2);
				for (int i = 0; i < count; i++) w.Write((short)(sample(i) * 30000));
			}
			return file;
		}

		private static NFRecord ExtractFinger(NGrayscaleImage image)
		{
			NfeExtractionStatus status;
			NFRecord record = new NFExtractor().Extract(image, NFPosition.Unknown, NFImpressionType.LiveScanPlain, out status);
			Assert.Equal(NfeExtractionStatus.TemplateCreated, status);
			return record;
		}

		private static NLTemplate ExtractFace(NGrayscaleImage image)
		{
			NleDetectionDetails details;
			NleExtractionStatus status;
			NLTemplate template = new NLExtractor().Extract(image, out details, out status);
			Assert.Equal(NleExtractionStatus.TemplateCreated, status);
			return template;
		}

		[Fact]
		public void TemplateSavesAndLoadsWithItsRecords()
		{
			NTemplate template = new NTemplate();
			template.AddFingers().Records.Add(ExtractFinger(Fingerprint(1)));
			NFRecord palm = ExtractFinger(Fingerprint(2));
			palm.Position = NFPosition.LeftUpperPalm;
			template.AddPalms().Records.Add(palm);
			NeeSegmentationDetails segmentation;
			NeeExtractionStatus irisStatus;
			template.AddIrises().Records.Add(new NEExtractor().Extract(Eye(3), NEPosition.Left, out segmentation, out irisStatus));
			template.AddFaces().Records.AddCopy(ExtractFace(Face(4)).Records[0]);
			string wav = Wav(i => Math.Sin(i * (0.05 + i / 400000.0)) * (0.2 + 0.8 * Math.Abs(Math.Sin(i / 900.0))), 16000);
			NseExtractionStatus voiceStatus;
			using (NSoundBuffer sound = NSoundBuffer.FromFile(wav))
			{
				template.AddVoices().Records.Add(new NSExtractor().Extract(sound, out voiceStatus));
			}
			File.Delete(wav);

			byte[] saved = template.Save().ToByteArray();
			NTemplate loaded = new NTemplate(saved);

			Assert.Equal(saved, loaded.Save().ToByteArray());
			Assert.Equal(template.Fingers.Records[0].Minutiae.Count, loaded.Fingers.Records[0].Minutiae.Count);
			Assert.Equal(NFPosition.LeftUpperPalm, loaded.Palms.Records[0].Position);
			NMatchingDetails details;
			Assert.True(new NMatcher().Verify(template, loaded, out details) > 0);
			NMatchingDetails copy = new NMatchingDetails(details.Save());
			Assert.Equal(NBiometricType.Finger | NBiometricType.Palm | NBiometricType.Iris | NBiometricType.Face | NBiometricType.Voice, copy.BiometricType);
			foreach (int score in new[] { copy.FingersScore, copy.PalmsScore, copy.IrisesScore, copy.FacesScore, copy.VoicesScore })
			{
				Assert.True(score >= 48, "modality score " + score);
			}
			Assert.Equal(details.Score, copy.Score);
			Assert.Equal(0, copy.Voices[0].MatchedIndex);
		}

		[Fact]
		public void SameImageMatchesAndUnrelatedImageDoesNot()
		{
			NMatcher matcher = new NMatcher();
			NMatchingDetails details;
			NGrayscaleImage print = Fingerprint(1);
			NFRecord record = ExtractFinger(print);
			Assert.All(print.Pixels, v => Assert.True(v == 0 || v == 255));
			NBuffer probe = record.Save();
			Assert.True(matcher.Verify(probe, ExtractFinger(Fingerprint(1)).Save(), out details) >= 48);
			Assert.Equal(0, matcher.Verify(probe, ExtractFinger(Fingerprint(2)).Save(), out details));
			Assert.Equal(-1, details.Fingers[0].MatchedIndex);

			NTemplate face = new NTemplate();
			face.AddFaces().Records.Add(ExtractFace(Face(1)).Records[0]);
			NTemplate sameFace = new NTemplate();
			sameFace.AddFaces().Records.Add(ExtractFace(Face(1)).Records[0]);
			NTemplate otherFace = new NTemplate();
			otherFace.AddFaces().Records.Add(ExtractFace(Face(2)).Records[0]);
			Assert.True(matcher.Verify(face, sameFace, out details) >= 48);
			Assert.Equal(0, matcher.Verify(face, otherFace, out details));
		}

		[Fact]
		public void BlankInputGivesFailureStatus()
		{
			NGrayscaleImage blank = Image(200, 200, (x, y) => 255);
			NfeExtractionStatus fingerStatus;
			Assert.Null(new NFExtractor().Extract(blank, NFPosition.Unknown, NFImpressionType.LiveScanPlain, out fingerStatus));
			Assert.Equal(NfeExtractionStatus.TooFewMinutiaeDetected, fingerStatus);
			NeeSegmentationDetails segmentation;
			NeeExtractionStatus irisStatus;
			Assert.Null(new NEExtractor().Extract(blank, NEPosition.Unknown, out segmentation, out irisStatus));
			Assert.Equal(NeeExtractionStatus.SegmentationFailed, irisStatus);
			NleDetectionDetails detection;
			NleExtractionStatus faceStatus;
			Assert.Null(new NLExtractor().Extract(blank, out detection, out faceStatus));
			Assert.Equal(NleExtractionStatus.FaceNotDetected, faceStatus);
			Assert.False(detection.FaceAvailable);

			string silent = Wav(i => 0, 8000);
			NseExtractionStatus voiceStatus;
			using (NSoundBuffer sound = NSoundBuffer.FromFile(silent))
			{
				Assert.Null(new NSExtractor().Extract(sound, out voiceStatus));
			}
			Assert.Equal(NseExtractionStatus.NoSoundDetected, voiceStatus);
			File.WriteAllText(silent, "not a sound");
			Assert.Throws<FormatException>(() => NSoundBuffer.FromFile(silent));
			File.Delete(silent);
		}
	}
}
