/*
 * A panel that draws named tags as a word cloud, with each font growing with the tag's count, and
 * lets the user toggle tags by clicking them. AddTag and RemoveTag update the tag table and
 * recompute the layout at once; the layout also runs on every resize. The layout ranks and
 * measures the tags, flows them into centered rows, then sets the panel's height to fit. Mouse
 * movement tracks the tag under the cursor, a click toggles it and raises TagSelected, and
 * SelectedTags reads the selection back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Neurotec.SampleExplorer
{
	public class TagCloud : Panel
	{
		private const int TagLevels = 5;
		private const float SeparatorSize = 5;

		#region Nested type: TagItem

		private class TagItem
		{
			/// <summary>
			/// Index into _tagFonts, from 0 to TagLevels - 1, set by LayoutTags from RefCount.
			/// </summary>
			public int Rank;
			public string Name;
			public int RefCount;
			public RectangleF Bounds;
			public bool Selected;
		}

		#endregion

		#region Nested type: TagRow

		private class TagRow
		{
			public RectangleF Bounds;
			public readonly List<TagItem> Tags = new List<TagItem>();
		}

		#endregion

		public delegate void TagSelectedHandler(string tag, bool isSelected);

		/// <summary>
		/// Keyed by tag name; the order in which it enumerates is the order in which tags are laid
		/// out.
		/// </summary>
		private readonly Dictionary<string, TagItem> _tagCounts = new Dictionary<string, TagItem>();
		private readonly List<TagRow> _tagRows = new List<TagRow>();

		private readonly Color _unselectedTagColor = Color.LimeGreen;
		private readonly Color _selectedTagColor = Color.Orange;
		private readonly Font[] _tagFonts = new Font[TagLevels];

		private TagItem _hoveredTag;
		/// <summary>
		/// True only while the mouse is inside the panel, between OnMouseEnter and OnMouseLeave.
		/// </summary>
		private bool _hoverMode;

		private TagSelectedHandler TagSelectedEventHandlers;

		public TagCloud()
		{
			InitializeComponent();
			InitializeCloud();
		}

		public TagCloud(IContainer container)
		{
			container.Add(this);
			InitializeComponent();
			InitializeCloud();
		}

		private void InitializeCloud()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.ResizeRedraw, true);

			BackColor = Color.Gray;

			// Rank i uses 7 + 3i points, so the five levels run 7, 10, 13, 16 and 19.
			for (int i = 0; i < TagLevels; i++)
			{
				_tagFonts[i] = new Font(FontFamily.GenericSansSerif, 7 + (3 * i));
			}
		}

		public void AddTag(string tag, int count)
		{
			// Re-adding a known tag keeps its selection and replaces its count rather than adding
			// to it.
			TagItem item = _tagCounts.ContainsKey(tag) ? _tagCounts[tag] : new TagItem();
			item.Name = tag;
			item.RefCount = count;
			_tagCounts[tag] = item;
			LayoutTags();
		}

		public void RemoveTag(string tag)
		{
			if (_hoveredTag != null && _hoveredTag.Name == tag) _hoveredTag = null;
			_tagCounts.Remove(tag);
			LayoutTags();
		}

		public string[] SelectedTags
		{
			get
			{
				List<string> tags = new List<string>();

				foreach (TagItem item in _tagCounts.Values)
				{
					if (item.Selected)
					{
						tags.Add(item.Name);
					}
				}

				return tags.ToArray();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics gr = e.Graphics;
			using (Brush brush = new SolidBrush(_unselectedTagColor))
			using (Brush selectedBrush = new SolidBrush(_selectedTagColor))
			{
				foreach (TagRow row in _tagRows)
				{
					foreach (TagItem tag in row.Tags)
					{
						Font font = _tagFonts[tag.Rank];
						if (tag == _hoveredTag)
						{
							font = new Font(font, FontStyle.Underline);
						}

						Brush b = tag.Selected ? selectedBrush : brush;

						gr.DrawString(tag.Name, font, b,
						              new PointF(tag.Bounds.X, tag.Bounds.Y));
						if (tag == _hoveredTag) font.Dispose();
					}
				}
			}
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			LayoutTags();
			base.OnSizeChanged(e);
		}

		private void LayoutTags()
		{
			// Initialize the ranks of each tag
			int maxCount = 0;
			foreach (KeyValuePair<string, TagItem> entry in _tagCounts)
			{
				if (entry.Value.RefCount > maxCount)
				{
					maxCount = entry.Value.RefCount;
				}
			}

			maxCount++; // to avoid the maximum rank, if the tag refcount is the biggest of all

			using (Graphics gr = CreateGraphics())
			{
				foreach (KeyValuePair<string, TagItem> entry in _tagCounts)
				{
					// Example: counts 1, 4 and 9 give maxCount 10 and ranks 1*5/10 = 0, 4*5/10 = 2
					// and 9*5/10 = 4. Without the increment the largest count would get rank 5,
					// past the font array. Counts must be non-negative for the index to stay in
					// range.
					entry.Value.Rank = (entry.Value.RefCount*TagLevels)/maxCount;
					SizeF estimatedSize = gr.MeasureString(entry.Key, _tagFonts[entry.Value.Rank]);
					entry.Value.Bounds.Size = estimatedSize;
				}
			}

			_tagRows.Clear();
			TagRow currentRow = new TagRow { Bounds = new RectangleF(10, 10, 0, 0) };
			SizeF availableSize = new SizeF(ClientSize.Width, ClientSize.Height);

			foreach (KeyValuePair<string, TagItem> entry in _tagCounts)
			{
				// Do we need to flow over to the next row?
				if (currentRow.Bounds.Width + entry.Value.Bounds.Size.Width + 10 > availableSize.Width &&
					currentRow.Tags.Count > 0)
				{
					// A new row starts at x 10, placed 10 pixels below the tallest tag of the
					// previous row.
					float y = currentRow.Bounds.Y + currentRow.Bounds.Height + 10;
					_tagRows.Add(currentRow);
					currentRow = new TagRow { Bounds = new RectangleF(10, y, 0, 0) };
				}

				// A tag wider than the panel still goes into an empty row, so every row holds at
				// least one tag; each tag adds its width plus 10 to the row.
				currentRow.Tags.Add(entry.Value);
				currentRow.Bounds.Width += entry.Value.Bounds.Size.Width + 10;
				if (entry.Value.Bounds.Size.Height > currentRow.Bounds.Height)
				{
					currentRow.Bounds.Height = entry.Value.Bounds.Size.Height; // Use height of the tallest tag
				}
			}

			_tagRows.Add(currentRow);

			foreach (TagRow row in _tagRows)
			{
				// Centers each row in the client width and clamps the offset at 0 for rows that
				// are too wide. Tags are then spaced SeparatorSize apart and centered vertically
				// in the row.
				float offsetX = (ClientRectangle.Width - 10 - row.Bounds.Width) / 2;
				if (offsetX < 0)
				{
					offsetX = 0;
				}
				PointF pos = new PointF(row.Bounds.X + offsetX, row.Bounds.Y);
				foreach (TagItem tag in row.Tags)
				{
					tag.Bounds.X = pos.X;
					tag.Bounds.Y = pos.Y + (row.Bounds.Height - tag.Bounds.Height) * 0.5f;
					pos.X += tag.Bounds.Width + SeparatorSize;
				}
			}

			// The height follows the content, so an empty cloud becomes 20 pixels tall. The
			// resulting OnSizeChanged reruns the layout, which yields the same height, so the
			// recursion stops.
			ClientSize = new Size(ClientSize.Width, (int)(currentRow.Bounds.Y + currentRow.Bounds.Height + 10));
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (_hoverMode)
			{
				TagItem tag = FindTagInPos(e.Location);

				// Invalidating both the old and the new hovered tag moves the underline without
				// repainting the whole panel.
				if (_hoveredTag != null)
				{
					Invalidate(Rectangle.Round(_hoveredTag.Bounds));
				}
				if (tag != null)
				{
					Invalidate(Rectangle.Round(tag.Bounds));
				}

				_hoveredTag = tag;
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			// Acts on the tag found by the last mouse move; handlers receive the new selection
			// state.
			if (_hoveredTag != null)
			{
				_hoveredTag.Selected = !_hoveredTag.Selected;
				Invalidate(Rectangle.Round(_hoveredTag.Bounds));

				if (TagSelectedEventHandlers != null)
				{
					TagSelectedEventHandlers(_hoveredTag.Name, _hoveredTag.Selected);
				}
			}
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);
			_hoverMode = true;
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);

			if (_hoveredTag != null)
			{
				Invalidate(Rectangle.Round(_hoveredTag.Bounds));
				_hoveredTag = null;
			}

			_hoverMode = false;
		}

		public event TagSelectedHandler TagSelected
		{
			add
			{
				lock (this)
					TagSelectedEventHandlers += value;
			}
			remove
			{
				lock (this)
					TagSelectedEventHandlers -= value;
			}
		}

		private TagItem FindTagInPos(PointF pos)
		{
			// Returns the first tag whose bounds contain the point, or null in the gaps between
			// tags.
			foreach (TagItem tag in _tagCounts.Values)
			{
				if (tag.Bounds.Contains(pos))
				{
					return tag;
				}
			}

			return null;
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			if (disposing)
			{
				foreach (Font font in _tagFonts) font.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
		}

		#endregion
	}
}
