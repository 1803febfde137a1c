/*
 * Shows one iris slot as a bordered tile. An NEView draws either a placeholder background or a
 * record's image with its segmentation overlay, and the border colour shows the slot's state.
 * Setting Record switches between these two modes and turns autoscroll on or off. Selected and
 * Highlight repaint only when their value changes. The zoom slider sets the view's zoom, and
 * clicks on the view are raised again as MouseClickIris in this control's coordinates.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Neurotec.Biometrics.Gui;
using Neurotec.Biometrics;
using Neurotec.Samples.Common;
namespace Neurotec.Samples.Irises
{
	public partial class IrisView : UserControl
	{
		NEPosition _position;
		bool _isSelected;
		int _borderThickness = 1;
		Color _colorSelected = SystemColors.ControlDarkDark;
		Color _colorUnselected = Color.Black;
		Color _colorEnrolled = Color.DarkGreen;
		Color _colorHighlighted = Color.LightBlue;
		bool _highlight = false;
		/// <summary>
		/// Placeholder shown whenever no record is set; it starts as the designer's background
		/// image.
		/// </summary>
		Image _background;
		IrisRecord _record;
		public event EventHandler<MouseEventArgs> MouseClickIris;

		public IrisView()
		{
			InitializeComponent();
			_background = neView.BackgroundImage;
		}

		[System.ComponentModel.Category("Appearance")]
		public string Title
		{
			get { return label1.Text; }
			set { label1.Text = value; }
		}

		[System.ComponentModel.Category("Appearance")]
		public Color SelectedColor
		{
			get { return _colorSelected; }
			set { _colorSelected = value; }
		}

		[System.ComponentModel.Category("Appearance")]
		public Color UnselectedColor
		{
			get { return _colorUnselected; }
			set { _colorUnselected = value; }
		}

		[System.ComponentModel.Category("Appearance")]
		public Color EnrolledColor
		{
			get { return _colorEnrolled; }
			set { _colorEnrolled = value; }
		}

		[System.ComponentModel.Category("Appearance")]
		public Color HiglightedColor
		{
			get { return _colorHighlighted; }
			set { _colorHighlighted = value; }
		}

		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.Category("Appearance")]
		public Image IrisImage
		{
			get { return _background; }
			set
			{
				// The value is always stored but is shown at once only when there is no record;
				// otherwise it appears when Record is set back to null.
				_background = value;
				if (_record == null)
				{
					neView.BackgroundImage = value;
				}
			}
		}

		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.Category("Appearance")]
		public int BorderThickness
		{
			get { return _borderThickness; }
			set { _borderThickness = value; }
		}

		public NEPosition Position
		{
			get { return _position; }
			set { _position = value; }
		}

		public bool IsEnrolled
		{
			get { return _record != null; }
		}

		public bool Selected
		{
			get { return _isSelected; }
			set
			{
				if (_isSelected != value)
				{
					_isSelected = value;
					Invalidate();
				}
			}
		}

		[System.ComponentModel.Browsable(false)]
		public IrisRecord Record
		{
			get { return _record; }
			set
			{
				_record = value;
				// Frees the bitmap currently shown before it is replaced, whether it came from an
				// earlier record or from the Image property.
				if (neView.Image != null) neView.Image.Dispose();
				if (value != null)
				{
					neView.BackgroundImage = null;
					// The record must have been built with an image, because SegmentaitionDetails
					// throws otherwise.
					neView.Image = value.Image.ToBitmap();
					neView.SegmentationDetails = value.SegmentaitionDetails;
					SetAutoscroll(true);
				}
				else
				{
					neView.BackgroundImage = _background;
					neView.Image = null;
					neView.SegmentationDetails = null;
					SetAutoscroll(false);
				}
				Invalidate();
			}
		}

		public bool Highlight
		{
			get { return _highlight; }
			set
			{
				if (value != _highlight)
				{
					_highlight = value;
					Invalidate();
				}
			}
		}

		public Bitmap Image
		{
			get { return neView.Image; }
			set { neView.Image = value; }
		}

		public NeeSegmentationDetails SegmentationDetails
		{
			get { return neView.SegmentationDetails; }
			set { neView.SegmentationDetails = value; }
		}

		private delegate void SetAutoscrollDel(bool value);
		private void SetAutoscroll(bool value)
		{
			// When called from another thread, the change is passed to the UI thread; BeginInvoke
			// queues it and returns without waiting.
			if (neView.InvokeRequired)
			{
				var setAutoscroll = new SetAutoscrollDel(SetAutoscroll);
				neView.BeginInvoke(setAutoscroll, value);
			}
			else
			{
				neView.AutoScroll = value;
			}
		}

		private void IrisView_Paint(object sender, PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			Color penColor = Color.Transparent;
			// Highlight wins over enrolled, which wins over selected, then unselected, so an
			// enrolled tile never shows the selected colour.
			if (_highlight)
			{
				penColor = _colorHighlighted;
			}
			else if (IsEnrolled)
			{
				penColor = _colorEnrolled;
			}
			else if (_isSelected)
			{
				penColor = _colorSelected;
			}
			else
			{
				penColor = _colorUnselected;
			}
			using (Pen pen = new Pen(penColor, _borderThickness))
			{
				Rectangle rect = ClientRectangle;
				// Shrinks the rectangle by 2 pixels on each side so the border is drawn inside the
				// client area.
				rect.Inflate(-2, -2);
				g.DrawRectangle(pen, rect);
			}
		}

		private void neView_MouseClick(object sender, MouseEventArgs e)
		{
			if (MouseClickIris != null)
			{
				// Adds the view's offset to give coordinates in this control; for example, a click
				// at (10, 5) in a view located at (4, 33) becomes (14, 38).
				MouseEventArgs me = new MouseEventArgs(e.Button, e.Clicks, e.X + neView.Location.X, e.Y +
					neView.Location.Y, e.Delta);
				MouseClickIris(this, me);
			}
		}

		private void horizontalZoomSlider_ZoomValueChanged(object sender, ZoomEventArgs e)
		{
			this.neView.Zoom = e.ZoomValue;
		}
	}
}
