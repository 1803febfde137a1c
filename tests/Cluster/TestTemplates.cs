/*
 * Builds finger templates from synthetic ridge images, each seed giving its own image. Get caches
 * by seed, so each seed is extracted only once and later calls return the same byte array.
 */
using System;
using System.Collections.Generic;
using Neurotec.Biometrics;
using Neurotec.Images;

namespace Neurotec.Tests.Cluster
{
	// Finger templates extracted by the SDK stand-in from ridge images drawn here; other seeds, unrelated fingers.
	internal static class TestTemplates
	{
		public const string Query = "SELECT node_id, dbid FROM node_tbl";

		private static readonly Dictionary<int, byte[]> Made = new Dictionary<int, byte[]>();

		public static byte[] Get(int seed)
		{
			byte[] template;
			if (!Made.TryGetValue(seed, out template)) Made[seed] = template = Make(seed);
			return template;
		}

		private static byte[] Make(int seed)
		{
			Random rnd = new Random(seed);
			// The centre lies in [80, 220) on both axes and the ring period in [7, 11) pixels.
			// Each pixel is 128 + 100·sin(…) plus noise in [-20, 19], clamped to 0..255. The
			// angular term 2·sin(3θ) bends the rings, and at the centre, where r = 0 and θ = 0,
			// the value is 128 plus noise.
			double cx = 80 + rnd.Next(140), cy = 80 + rnd.Next(140), period = 7 + 4 * rnd.NextDouble();
			byte[] pixels = new byte[300 * 300];
			for (int y = 0; y < 300; y++)
			{
				for (int x = 0; x < 300; x++)
				{
					double r = Math.Sqrt((x - cx) * (x - cx) + (y - cy) * (y - cy));
					pixels[y * 300 + x] = (byte)Math.Max(0, Math.Min(255, 128 + 100 * Math.Sin(2 * Math.PI * r / period + 2 * Math.Sin(3 * Math.Atan2(y - cy, x - cx))) + rnd.Next(-20, 20)));
				}
			}
			NfeExtractionStatus status;
			NFRecord record = new NFExtractor().Extract(new NGrayscaleImage(300, 300, pixels), NFPosition.Unknown, NFImpressionType.LiveScanPlain, out status);
			// An image from which no template can be made fails loudly, naming the extraction
			// status.
			if (status != NfeExtractionStatus.TemplateCreated) throw new InvalidOperationException(status.ToString());
			NTemplate template = new NTemplate();
			template.AddFingers().Records.Add(record);
			return template.Save().ToByteArray();
		}
	}
}
