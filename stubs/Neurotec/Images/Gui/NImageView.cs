// Stand-in for the maker's SDK (see README, "Stand-ins"): a view of an image at Zoom.
using System.Drawing;
using Neurotec.Gui;

namespace Neurotec.Images.Gui
{
	public class NImageView : NView
	{
		private Bitmap image;

		public Bitmap Image
		{
			get { return image; }
			set
			{
				image = value;
				UpdateContentSize();
			}
		}

		protected override Size ContentSize
		{
			get { return image == null ? Size.Empty : image.Size; }
		}

		protected override void PaintContent(Graphics g)
		{
			if (image != null) g.DrawImage(image, 0, 0, image.Width, image.Height);
		}
	}
}
