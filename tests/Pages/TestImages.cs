/*
 * Draws deterministic grayscale test images in code. Draw runs a shade callback for every pixel,
 * clamps the result to 0–255 and writes it into all three channels of a 24-bit bitmap. Ridge gives
 * a whorl-like ridge pattern inside an ellipse, and the fingerprint, slap and palm images place it
 * at different sizes. Eye draws concentric pupil and iris discs. The same seed always yields the
 * same image, because every random choice comes from Random(seed).
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace Neurotec.Tests.Pages
{
	// Test input drawn by the tests: fingerprint-like ridge patterns, slaps, palms and eyes.
	public static class TestImages
	{
		/// <summary>
		/// Returns the grey level for one pixel. It may fall outside 0–255, because Draw clamps it.
		/// </summary>
		private delegate int Shade(int x, int y);

		private static Bitmap Draw(int width, int height, Shade shade)
		{
			Bitmap bmp = new Bitmap(width, height, PixelFormat.Format24bppRgb);
			BitmapData data = bmp.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, bmp.PixelFormat);
			// The row buffer is one stride long, so its padding bytes past width*3 stay zero. For
			// a width of 240 that is 720 bytes, already a multiple of 4.
			byte[] row = new byte[data.Stride];
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					// Ridge can return 40 + 180*0 - 60 = -20, and the clamp turns that into 0.
					byte v = (byte)Math.Max(0, Math.Min(255, shade(x, y)));
					row[x * 3] = row[x * 3 + 1] = row[x * 3 + 2] = v;
				}
				// The row's start address is Scan0 plus y strides.
				Marshal.Copy(row, 0, data.Scan0 + y * data.Stride, data.Stride);
			}
			bmp.UnlockBits(data);
			return bmp;
		}

		// Ridges around a whorl centre inside an ellipse, darkened in a few seed-dependent patches.
		private static int Ridge(int seed, double x, double y, double rx, double ry)
		{
			double nx = x / rx, ny = y / ry;
			// Points outside the unit ellipse are white. For example, x = 100 and y = 10 with rx =
			// 100 gives nx = 1, so the sum exceeds 1.
			if (nx * nx + ny * ny > 1) return 255;
			// A new Random with the same seed is made for every pixel, so k, b, period and the
			// patch centres are identical across the whole image. Without this the ridges would
			// not line up from pixel to pixel.
			Random random = new Random(seed);
			double k = 1 + random.Next(3), b = 2 + random.NextDouble() * 4, period = 9 + random.Next(4);
			double r = Math.Sqrt(x * x + y * y * 1.3) + b * Math.Sin(Math.Atan2(y, x) * k + seed);
			double ridge = 0.5 + 0.5 * Math.Sin(2 * Math.PI * r / period);
			double patches = 0;
			for (int i = 0; i < 6; i++)
			{
				double px = (random.NextDouble() * 2 - 1) * rx * 0.7, py = (random.NextDouble() * 2 - 1) * ry * 0.7;
				// The distance is scaled by (0.2·rx)², so a patch fades to 1/e about 20 px from
				// its centre when rx is 100.
				double d2 = ((x - px) * (x - px) + (y - py) * (y - py)) / (rx * rx * 0.04);
				patches += Math.Exp(-d2);
			}
			return (int)(40 + 180 * ridge - 60 * Math.Min(1, patches));
		}

		public static Bitmap Fingerprint(int seed)
		{
			return Draw(240, 300, (x, y) => Ridge(seed, x - 120, y - 150, 100, 135));
		}

		public static Bitmap Slap(int seed)
		{
			// The image is four 160-px fingers side by side. Each finger gets seed + 0…3 and is
			// centred at x % 160 - 80, so the four fingers differ.
			return Draw(640, 300, (x, y) => Ridge(seed + x / 160, x % 160 - 80, y - 150, 65, 130));
		}

		public static Bitmap Palm(int seed)
		{
			return Draw(480, 480, (x, y) => Ridge(seed, x - 240, y - 240, 220, 220));
		}

		// Dark pupil, darker-than-sclera iris with a seed-dependent texture, light sclera.
		public static Bitmap Eye(int seed)
		{
			Random random = new Random(seed);
			// Random.Next(-20, 20) gives -20…19. The pupil radius is 35…49 and the iris radius is
			// 110…129.
			int cx = 300 + random.Next(-20, 20), cy = 240 + random.Next(-20, 20), pupil = 35 + random.Next(15), iris = 110 + random.Next(20);
			double phase = random.NextDouble() * 6;
			return Draw(640, 480, (x, y) =>
			{
				double r = Math.Sqrt((x - cx) * (x - cx) + (y - cy) * (y - cy));
				if (r < pupil) return 15;
				// Grey 80…140, with 5 + seed % 4 angular stripes that twist outward through r / 9.
				if (r < iris) return (int)(110 + 30 * Math.Sin(Math.Atan2(y - cy, x - cx) * (5 + seed % 4) + phase + r / 9));
				return 225;
			});
		}

		public static Bitmap BothEyes(int seed)
		{
			// The two source eyes are disposed once they have been drawn. The combined bitmap is
			// returned and belongs to the caller.
			using (Bitmap left = Eye(seed), right = Eye(seed + 1))
			{
				Bitmap both = new Bitmap(1280, 480, PixelFormat.Format24bppRgb);
				using (Graphics g = Graphics.FromImage(both))
				{
					g.DrawImage(left, 0, 0, 640, 480);
					g.DrawImage(right, 640, 0, 640, 480);
				}
				return both;
			}
		}

		public static Bitmap Blank(int width, int height)
		{
			return Draw(width, height, (x, y) => 255);
		}

		/// <summary>
		/// Disposes the bitmap after writing the PNG, so the caller must not use it again and keeps
		/// only the path.
		/// </summary>
		public static string Save(Bitmap bmp, string dir, string name)
		{
			Directory.CreateDirectory(dir);
			string path = Path.Combine(dir, name);
			bmp.Save(path, ImageFormat.Png);
			bmp.Dispose();
			return path;
		}
	}
}
