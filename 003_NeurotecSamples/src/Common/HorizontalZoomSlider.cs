/*
 * Provides a zoom control whose track bar and numeric box both hold a percentage from 10 to 400
 * and stay in step. A change in either control, or a ZoomValue assignment, goes through SetZoom.
 * SetZoom clamps the percentage, writes it into both controls while a reentrancy flag is set, and
 * raises ZoomValueChanged only when a value actually moved.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Neurotec.Samples.Common
{
	public class ZoomEventArgs : EventArgs
	{
		public ZoomEventArgs(float zoomValue)
		{
			ZoomValue = zoomValue;
		}

		public float ZoomValue { get; private set; }
	}

	/// <summary>
	/// A zoom control: a track bar and a numeric box in percent, kept in step. ZoomValue is the
	/// zoom factor (1 = 100 %).
	/// </summary>
	public class HorizontalZoomSlider : UserControl
	{
		protected TrackBar trackZoom;
		protected NumericUpDown numUpDown;
		protected Label label1;
		/// <summary>
		/// True while SetZoom writes both controls, so the ValueChanged handlers that re-enter
		/// SetZoom return at once.
		/// </summary>
		private bool _updating;

		public HorizontalZoomSlider()
		{
			trackZoom = new TrackBar();
			numUpDown = new NumericUpDown();
			label1 = new Label();
			((ISupportInitialize)trackZoom).BeginInit();
			((ISupportInitialize)numUpDown).BeginInit();
			SuspendLayout();
			trackZoom.AutoSize = false;
			trackZoom.Minimum = 10;
			trackZoom.Maximum = 400;
			trackZoom.TickFrequency = 50;
			trackZoom.SmallChange = 10;
			trackZoom.LargeChange = 50;
			trackZoom.Value = 100;
			trackZoom.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			trackZoom.Location = new Point(0, 0);
			trackZoom.Size = new Size(110, 26);
			trackZoom.ValueChanged += (sender, e) => SetZoom(trackZoom.Value);
			numUpDown.Minimum = 10;
			numUpDown.Maximum = 400;
			numUpDown.Increment = 10;
			numUpDown.Value = 100;
			numUpDown.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			numUpDown.Location = new Point(112, 3);
			numUpDown.Size = new Size(50, 20);
			numUpDown.ValueChanged += (sender, e) => SetZoom((int)numUpDown.Value);
			label1.AutoSize = true;
			label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			label1.Location = new Point(163, 6);
			label1.Text = "%";
			Controls.Add(trackZoom);
			Controls.Add(numUpDown);
			Controls.Add(label1);
			Size = new Size(182, 30);
			((ISupportInitialize)trackZoom).EndInit();
			((ISupportInitialize)numUpDown).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}

		public event EventHandler<ZoomEventArgs> ZoomValueChanged;

		[DefaultValue(1F)]
		public float ZoomValue
		{
			// Reads the track bar: 150 gives 1.5.
			get { return trackZoom.Value / 100F; }
			// Factor to percent, for example 1.25 becomes 125, and 0.05 rounds to 5 and is then
			// clamped to 10.
			set { SetZoom((int)Math.Round(value * 100)); }
		}

		private void SetZoom(int percent)
		{
			if (_updating) return;
			percent = Math.Max(trackZoom.Minimum, Math.Min(trackZoom.Maximum, percent));
			// Decided before writing, because afterwards both controls equal percent. When the
			// user drags the track bar to 120, trackZoom already shows 120 but numUpDown still
			// shows 100, so the event fires.
			bool changed = percent != trackZoom.Value || percent != (int)numUpDown.Value;
			_updating = true;
			try
			{
				trackZoom.Value = percent;
				numUpDown.Value = percent;
			}
			finally
			{
				_updating = false;
			}
			// Raised after _updating is cleared, so a handler may set ZoomValue again.
			if (changed && ZoomValueChanged != null) ZoomValueChanged(this, new ZoomEventArgs(ZoomValue));
		}
	}
}
