// Stand-in for the maker's SDK (see README, "Stand-ins"): a scrollable view drawing its content at Zoom.
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Neurotec.Gui
{
	public class NView : ScrollableControl
	{
		private float zoom = 1;

		public NView()
		{
			DoubleBuffered = true;
			SetStyle(ControlStyles.ResizeRedraw, true);
		}

		public float Zoom
		{
			get { return zoom; }
			set
			{
				if (value <= 0) throw new ArgumentOutOfRangeException("value");
				zoom = value;
				UpdateContentSize();
			}
		}

		// Size of the content at zoom 1 (empty when nothing is shown).
		protected virtual Size ContentSize
		{
			get { return Size.Empty; }
		}

		protected void UpdateContentSize()
		{
			Size s = ContentSize;
			AutoScrollMinSize = new Size((int)Math.Ceiling(s.Width * zoom), (int)Math.Ceiling(s.Height * zoom));
			Invalidate();
		}

		// Draws the content in its own coordinates; the view has applied scroll position and zoom.
		protected virtual void PaintContent(Graphics g)
		{
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			System.Drawing.Drawing2D.GraphicsState state = e.Graphics.Save();
			e.Graphics.TranslateTransform(AutoScrollPosition.X, AutoScrollPosition.Y);
			e.Graphics.ScaleTransform(zoom, zoom);
			PaintContent(e.Graphics);
			e.Graphics.Restore(state);
		}

		// A point of the control (e.g. a mouse click) in content coordinates.
		public PointF ToContentPoint(Point controlPoint)
		{
			return new PointF((controlPoint.X - AutoScrollPosition.X) / zoom, (controlPoint.Y - AutoScrollPosition.Y) / zoom);
		}
	}

	public static class NGui
	{
		// Runs the delegate on a pool thread and returns at once.
		public static void InvokeAsync(Delegate method)
		{
			if (method == null) throw new ArgumentNullException("method");
			ThreadPool.QueueUserWorkItem(state => method.DynamicInvoke());
		}
	}
}
