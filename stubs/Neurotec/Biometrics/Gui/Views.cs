// Stand-in for the maker's SDK (see README, "Stand-ins"): views drawing a biometric image at Zoom with its features over it.
using System;
using System.Drawing;
using Neurotec.Images.Gui;

namespace Neurotec.Biometrics.Gui
{
	public enum ShownImage
	{
		Original = 0,
		Result = 1
	}

	public enum MinutiaNumberDiplayFormat
	{
		None = 0,
		NumberOnly = 1
	}

	// A fingerprint view: the original or the result image, with the record's minutiae over it.
	public class NFingerView : NImageView
	{
		private Bitmap resultImage;
		private ShownImage shownImage = ShownImage.Original;
		private NFRecord template;
		private int selectedMinutiaIndex = -1;

		public NFingerView()
		{
			MinutiaColor = Color.Red;
			SelectedMinutiaColor = Color.Magenta;
		}

		public Bitmap ResultImage
		{
			get { return resultImage; }
			set
			{
				resultImage = value;
				UpdateContentSize();
			}
		}

		public ShownImage ShownImage
		{
			get { return shownImage; }
			set
			{
				shownImage = value;
				UpdateContentSize();
			}
		}

		public NFRecord Template
		{
			get { return template; }
			set
			{
				template = value;
				Invalidate();
			}
		}

		// Index in Template.Minutiae drawn in SelectedMinutiaColor (-1 = none).
		public int SelectedMinutiaIndex
		{
			get { return selectedMinutiaIndex; }
			set
			{
				selectedMinutiaIndex = value;
				Invalidate();
			}
		}

		public Color MinutiaColor { get; set; }
		public Color SelectedMinutiaColor { get; set; }

		private Bitmap Shown
		{
			get { return shownImage == ShownImage.Result && resultImage != null ? resultImage : Image; }
		}

		protected override Size ContentSize
		{
			get
			{
				if (Shown != null) return Shown.Size;
				return template == null ? Size.Empty : new Size(template.Width, template.Height);
			}
		}

		protected override void PaintContent(Graphics g)
		{
			Bitmap shown = Shown;
			if (shown != null) g.DrawImage(shown, 0, 0, shown.Width, shown.Height);
			if (template == null) return;
			for (int i = 0; i < template.Minutiae.Count; i++)
			{
				NFMinutia m = template.Minutiae[i];
				using (Pen pen = new Pen(i == selectedMinutiaIndex ? SelectedMinutiaColor : MinutiaColor))
				{
					double a = m.Direction * Math.PI / 180;
					g.DrawEllipse(pen, m.X - 3, m.Y - 3, 6, 6);
					g.DrawLine(pen, m.X, m.Y, (float)(m.X + 10 * Math.Cos(a)), (float)(m.Y + 10 * Math.Sin(a)));
				}
			}
		}
	}

	public class NFView : NFingerView
	{
		public NFView()
		{
			NeighborMinutiaColor = Color.Orange;
			SingularPointColor = Color.Blue;
			SelectedSingularPointColor = Color.Magenta;
			TreeColor = Color.Green;
			TreeMinutiaNumberDiplayFormat = MinutiaNumberDiplayFormat.None;
			TreeMinutiaNumberFont = SystemFonts.DefaultFont;
			TreeWidth = 1;
		}

		// Set by the Designer; this stand-in draws minutiae only (no neighbours, singular points or trees).
		public Color NeighborMinutiaColor { get; set; }
		public Color SingularPointColor { get; set; }
		public Color SelectedSingularPointColor { get; set; }
		public Color TreeColor { get; set; }
		public MinutiaNumberDiplayFormat TreeMinutiaNumberDiplayFormat { get; set; }
		public Font TreeMinutiaNumberFont { get; set; }
		public double TreeWidth { get; set; }
	}

	// An iris view: the image with the pupil and iris boundaries found by the extractor.
	public class NEView : NImageView
	{
		private NeeSegmentationDetails segmentationDetails;

		public NEView()
		{
			OuterBoundaryColor = Color.Red;
			OuterBoundaryWidth = 2;
		}

		public NeeSegmentationDetails SegmentationDetails
		{
			get { return segmentationDetails; }
			set
			{
				segmentationDetails = value;
				Invalidate();
			}
		}

		public Color OuterBoundaryColor { get; set; }
		public int OuterBoundaryWidth { get; set; }

		protected override void PaintContent(Graphics g)
		{
			base.PaintContent(g);
			NeeSegmentationDetails d = segmentationDetails;
			if (d == null) return;
			using (Pen pen = new Pen(OuterBoundaryColor, OuterBoundaryWidth))
			{
				g.DrawEllipse(pen, d.OuterBoundaryCenter.X - d.OuterBoundaryRadius, d.OuterBoundaryCenter.Y - d.OuterBoundaryRadius, 2 * d.OuterBoundaryRadius, 2 * d.OuterBoundaryRadius);
				g.DrawEllipse(pen, d.InnerBoundaryCenter.X - d.InnerBoundaryRadius, d.InnerBoundaryCenter.Y - d.InnerBoundaryRadius, 2 * d.InnerBoundaryRadius, 2 * d.InnerBoundaryRadius);
			}
		}
	}

	// A face view: the image with the face rectangle and eye centres found by the extractor.
	public class NLView : NImageView
	{
		private NleDetectionDetails[] detectionDetails;

		public NLView()
		{
			FaceRectangleColor = Color.Lime;
		}

		public NleDetectionDetails[] DetectionDetails
		{
			get { return detectionDetails; }
			set
			{
				detectionDetails = value;
				Invalidate();
			}
		}

		public Color FaceRectangleColor { get; set; }

		protected override void PaintContent(Graphics g)
		{
			base.PaintContent(g);
			if (detectionDetails == null) return;
			using (Pen pen = new Pen(FaceRectangleColor, 2))
			{
				foreach (NleDetectionDetails d in detectionDetails)
				{
					if (d == null || !d.FaceAvailable) continue;
					g.DrawRectangle(pen, d.FaceRectangle);
					foreach (Point eye in new[] { d.LeftEyeCenter, d.RightEyeCenter })
					{
						g.DrawLine(pen, eye.X - 4, eye.Y, eye.X + 4, eye.Y);
						g.DrawLine(pen, eye.X, eye.Y - 4, eye.X, eye.Y + 4);
					}
				}
			}
		}
	}
}
