// Stand-in for the maker's SDK (see README, "Stand-ins"): images wrapping System.Drawing bitmaps.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace Neurotec.Images
{
	public class NImage : IDisposable, ICloneable
	{
		private Bitmap bitmap;

		internal NImage(Bitmap bitmap)
		{
			this.bitmap = bitmap;
		}

		protected NImage()
		{
		}

		/// <summary>
		/// Width and Height are int here, while the SDK's NImage gives them as uint.
		/// </summary>
		public virtual int Width
		{
			get { return bitmap.Width; }
		}

		public virtual int Height
		{
			get { return bitmap.Height; }
		}

		public static NImage FromFile(string fileName)
		{
			using (Bitmap b = new Bitmap(fileName))
			{
				return new NImage(new Bitmap(b));
			}
		}

		public static NImage FromBitmap(Bitmap bitmap)
		{
			if (bitmap == null) throw new ArgumentNullException("bitmap");
			return new NImage(new Bitmap(bitmap));
		}

		public virtual Bitmap ToBitmap()
		{
			return new Bitmap(bitmap);
		}

		public void Save(string fileName)
		{
			using (Bitmap b = ToBitmap())
			{
				b.Save(fileName, FormatOf(fileName));
			}
		}

		public virtual NGrayscaleImage ToGrayscale()
		{
			int w = Width, h = Height;
			byte[] gray = new byte[w * h];
			using (Bitmap b = new Bitmap(w, h, PixelFormat.Format32bppArgb))
			{
				using (Graphics g = Graphics.FromImage(b))
				{
					g.DrawImage(bitmap, 0, 0, w, h);
				}
				BitmapData data = b.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
				byte[] argb = new byte[data.Stride * h];
				Marshal.Copy(data.Scan0, argb, 0, argb.Length);
				b.UnlockBits(data);
				for (int y = 0; y < h; y++)
				{
					for (int x = 0; x < w; x++)
					{
						int at = y * data.Stride + x * 4;
						// blend over white so that transparent pixels are background
						double a = argb[at + 3] / 255.0;
						double v = 0.114 * argb[at] + 0.587 * argb[at + 1] + 0.299 * argb[at + 2];
						gray[y * w + x] = (byte)Math.Round(v * a + 255 * (1 - a));
					}
				}
			}
			return new NGrayscaleImage(w, h, gray);
		}

		public virtual NImage Crop(uint left, uint top, uint width, uint height)
		{
			return new NImage(bitmap.Clone(CropRectangle(left, top, width, height), bitmap.PixelFormat));
		}

		internal Rectangle CropRectangle(uint left, uint top, uint width, uint height)
		{
			if (left + width > Width || top + height > Height || width == 0 || height == 0)
			{
				throw new ArgumentOutOfRangeException("width", "The crop rectangle is outside the image");
			}
			return new Rectangle((int)left, (int)top, (int)width, (int)height);
		}

		public virtual object Clone()
		{
			return new NImage(new Bitmap(bitmap));
		}

		internal static ImageFormat FormatOf(string fileName)
		{
			switch (Path.GetExtension(fileName).ToLowerInvariant())
			{
				case ".bmp": return ImageFormat.Bmp;
				case ".png": return ImageFormat.Png;
				case ".jpg":
				case ".jpeg": return ImageFormat.Jpeg;
				case ".gif": return ImageFormat.Gif;
				case ".tif":
				case ".tiff": return ImageFormat.Tiff;
				default: throw new NotSupportedException(string.Format("Unsupported image file format: '{0}'", fileName));
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing && bitmap != null)
			{
				bitmap.Dispose();
				bitmap = null;
			}
		}
	}

	public sealed class NGrayscaleImage : NImage
	{
		private readonly int width;
		private readonly int height;
		private readonly byte[] pixels;

		// pixels: width * height 8-bit gray values, row by row.
		public NGrayscaleImage(int width, int height, byte[] pixels)
		{
			if (width <= 0 || height <= 0) throw new ArgumentOutOfRangeException("width");
			if (pixels == null || pixels.Length < width * height) throw new ArgumentException("Too few pixels", "pixels");
			this.width = width;
			this.height = height;
			this.pixels = new byte[width * height];
			Array.Copy(pixels, this.pixels, this.pixels.Length);
		}

		public override int Width
		{
			get { return width; }
		}

		public override int Height
		{
			get { return height; }
		}

		// The gray values, row by row; changes show in the image.
		public byte[] Pixels
		{
			get { return pixels; }
		}

		internal byte this[int x, int y]
		{
			get { return pixels[y * width + x]; }
		}

		public override Bitmap ToBitmap()
		{
			Bitmap b = new Bitmap(width, height, PixelFormat.Format24bppRgb);
			BitmapData data = b.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
			byte[] rgb = new byte[data.Stride * height];
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					byte v = pixels[y * width + x];
					int at = y * data.Stride + x * 3;
					rgb[at] = v;
					rgb[at + 1] = v;
					rgb[at + 2] = v;
				}
			}
			Marshal.Copy(rgb, 0, data.Scan0, rgb.Length);
			b.UnlockBits(data);
			return b;
		}

		public override NGrayscaleImage ToGrayscale()
		{
			return (NGrayscaleImage)Clone();
		}

		public override NImage Crop(uint left, uint top, uint width, uint height)
		{
			Rectangle r = CropRectangle(left, top, width, height);
			byte[] cut = new byte[r.Width * r.Height];
			for (int y = 0; y < r.Height; y++)
			{
				Array.Copy(pixels, (r.Top + y) * this.width + r.Left, cut, y * r.Width, r.Width);
			}
			return new NGrayscaleImage(r.Width, r.Height, cut);
		}

		public override object Clone()
		{
			return new NGrayscaleImage(width, height, pixels);
		}

		// Replaces the pixels with those of another image of the same size.
		internal void CopyFrom(NGrayscaleImage other)
		{
			Array.Copy(other.pixels, pixels, pixels.Length);
		}
	}

	public static class NImages
	{
		private static readonly string[][] formats =
		{
			new[] { "BMP", "*.bmp" },
			new[] { "PNG", "*.png" },
			new[] { "JPEG", "*.jpg;*.jpeg" },
			new[] { "GIF", "*.gif" },
			new[] { "TIFF", "*.tif;*.tiff" }
		};

		public static string GetOpenFileFilterString(bool addAllImagesItem, bool addAllFilesItem)
		{
			string all = string.Empty;
			foreach (string[] f in formats)
			{
				all += (all.Length > 0 ? ";" : string.Empty) + f[1];
			}
			string filter = addAllImagesItem ? string.Format("All supported images ({0})|{0}|", all) : string.Empty;
			filter += GetSaveFileFilterString();
			if (addAllFilesItem) filter += "|All files (*.*)|*.*";
			return filter;
		}

		public static string GetSaveFileFilterString()
		{
			string filter = string.Empty;
			foreach (string[] f in formats)
			{
				filter += string.Format("{0}{1} files ({2})|{2}", filter.Length > 0 ? "|" : string.Empty, f[0], f[1]);
			}
			return filter;
		}
	}
}
