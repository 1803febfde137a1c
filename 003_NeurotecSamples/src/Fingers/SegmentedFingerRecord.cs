/*
 * A FingerRecord for a multi-finger image that also holds per-finger records and segment outlines.
 * Adding it to an NTemplate copies its own template when it has one, and otherwise delegates to
 * each segmented record. The view is either an NFView over the image and template, or a zooming
 * PictureBox whose Paint handler draws each segment in red. Disposing disposes each segmented
 * record.
 */
namespace Neurotec.Samples.Fingers
{
	using System;
	using System.Collections.Generic;

	using Neurotec;
	using Neurotec.Biometrics;
	using Neurotec.IO;
	using System.Windows.Forms;
	using System.Drawing;
	using Neurotec.Biometrics.Gui;
	using Neurotec.Biometrics.Tools;
	using Neurotec.Images;



	internal class SegmentedFingerRecord : FingerRecord
	{

		public List<FingerRecord> SegmentedFingers
		{
			get { return _segmentedFingers; }
			set { _segmentedFingers = value; }
		}
		private List<FingerRecord> _segmentedFingers;

		public List<NFSegment> Segments
		{
			get { return _segments; }
			set { _segments = value; }
		}
		private List<NFSegment> _segments;

		private NFPosition _position;

		public SegmentedFingerRecord(NFPosition position, NImage originalBmp, NImage bmp,
			FingerRecord[] segmentedFingers, NFSegment[] segments)
			: base(null, originalBmp, bmp, false)
		{
			// Copies the arrays into new lists; a null array makes the List constructor throw
			// ArgumentNullException.
			_segmentedFingers = new List<FingerRecord>(segmentedFingers);
			_segments = new List<NFSegment>(segments);
			_position = position;
		}

		public override void AddToTemplate(NTemplate tmpl)
		{
			// Creates the template's finger collection on demand so that records can be appended
			// to it.
			if (tmpl.Fingers == null)
			{
				tmpl.AddFingers();
			}

			if (Template == null)
			{
				foreach (FingerRecord record in _segmentedFingers)
				{
					record.AddToTemplate(tmpl);
				}
			}
			else
			{
				tmpl.Fingers.Records.AddCopy(Template);
			}
		}

		public override object CreateView(Panel hostPanel)
		{
			// Without segments, the image and template are shown in an NFView; with segments, a
			// PictureBox is used so the outlines can be painted over it.
			if (_segments == null)
			{
				NFView view = new NFView();
				view.Image = _image.ToBitmap();
				view.Template = Template;

				view.Dock = DockStyle.Fill;

				view.AutoScroll = true;
				hostPanel.Controls.Add(view);
				hostPanel.PerformLayout();
				hostPanel.Invalidate();

				return view;
			}
			else
			{
				PictureBox pictureBox = new PictureBox();
				pictureBox.Dock = DockStyle.Fill;
				pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
				pictureBox.Paint += new PaintEventHandler(pbox_Paint);
				pictureBox.Image = _image.ToBitmap();

				hostPanel.Controls.Add(pictureBox);
				hostPanel.PerformLayout();
				hostPanel.Invalidate();

				return pictureBox;
			}
		}

		public override string ToString()
		{
			if (Template != null)
			{
				return string.Format("Finger [{0}]", Template.Position);
			}
			else
			{
				// Without a template, the position passed to the constructor is shown instead.
				return string.Format("Finger [{0}]", _position);
			}
		}

		private void pbox_Paint(object sender, PaintEventArgs e)
		{
			PictureBox pictureBox = sender as PictureBox;

			NImage image = this._image;
			if ((image != null) && (_segments != null))
			{
				float scaleX = 1;
				float scaleY = 1;

				// The larger ratio is used so that the whole image fits, matching Zoom's uniform
				// scaling; for example, an 800x600 image in a 400x400 client gives ratios 2 and
				// 1.5, so the scale is 2.
				scaleX = scaleY = Math.Max((float)image.Width / (float)(pictureBox.ClientSize.Width), (float)image.Height / (float)(pictureBox.ClientSize.Height));

				// Centers the scaled image; in the example above, 800x600 draws as 400x300, so
				// centerX is 0 and centerY is (400-300)/2 = 50.
				float centerX = ((float)pictureBox.ClientSize.Width - (float)image.Width / scaleX) / 2;
				float centerY = ((float)pictureBox.ClientSize.Height - (float)image.Height / scaleY) / 2;

				for (int i = 0; i < _segments.Count; i++)
				{
					// TopLeft is repeated as the fifth point so that DrawLines closes the
					// quadrilateral.
					PointF[] rectPoints = new PointF[]{			
                _segments[i].TopLeft,
                _segments[i].TopRight,
                _segments[i].BottomRight,
                _segments[i].BottomLeft,
                _segments[i].TopLeft
            };

					for (int j = 0; j < rectPoints.Length; j++)
					{
						// Image coordinates are divided by the scale and then shifted by the
						// centering offset to reach client coordinates.
						rectPoints[j].X /= scaleX;
						rectPoints[j].Y /= scaleY;

						rectPoints[j].X += centerX;
						rectPoints[j].Y += centerY;
					}

					using (Pen pen = new Pen(Color.Red))
					{
						e.Graphics.DrawLines(pen, rectPoints);
					}
				}
			}
		}

		public override void Dispose()
		{
			// A null list is skipped; otherwise each segmented record is disposed.
			if (_segmentedFingers != null)
			{
				foreach (FingerRecord record in _segmentedFingers)
				{
					record.Dispose();
				}
			}
		}
	}
}
