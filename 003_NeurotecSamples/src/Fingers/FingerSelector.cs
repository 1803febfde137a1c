/*
 * Provides a WinForms control that draws two hands from SVG markup in the hand resource, the right
 * hand as a mirror of the left, and lets the user pick finger, slap or palm positions with the
 * mouse. Each HandComponent parses the markup into groups and paths keyed by a PositionEx value
 * and paints them scaled to fit. It also maps mouse points back into drawing coordinates for hit
 * tests. FingerSelector keeps Finger, MultiFinger and Palm items in three FingerCollections,
 * rebuilt whenever the mode changes. The mouse handlers hit-test, keep only the positions allowed
 * in the mode, choose one best position and then toggle or highlight its item. Item changes come
 * back through finger_OnChange, which mirrors state between slap items and single fingers;
 * RepaintFingers then turns every item's state into fill colors, batched so each hand refreshes
 * once.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Drawing;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Drawing.Drawing2D;
using Neurotec.Biometrics;

namespace Neurotec.Samples.Fingers
{
	#region Controls

	public class FingerSelector : UserControl
	{
		#region positions and positions filters/collections

		/// <summary>
		/// Ten single-finger positions, from the left little finger to the right little finger.
		/// SetSelectorItems adds them to _fingers in this order, so LeftLittleFinger gets Index 0
		/// and RightLittleFinger Index 9. The constructor also uses this list as the default
		/// allowed set.
		/// </summary>
		public static readonly Neurotec.Biometrics.NFPosition[] FingerPositions =
			new Neurotec.Biometrics.NFPosition []
		{
			NFPosition.LeftLittleFinger, NFPosition.LeftRingFinger, NFPosition.LeftMiddleFinger, NFPosition.LeftIndexFinger, NFPosition.LeftThumb,
			NFPosition.RightThumb, NFPosition.RightIndexFinger, NFPosition.RightMiddleFinger, NFPosition.RightRingFinger, NFPosition.RightLittleFinger
		};
		/// <summary>
		/// Slap layout with the two thumbs taken separately. When the mode has the SeparateThumbs
		/// bits, SetSelectorItems makes the four-finger entries MultiFinger items and the two
		/// thumbs plain Finger items.
		/// </summary>
		public static readonly Neurotec.Biometrics.NFPosition[] Slaps2ThumbsPositions =
			new Neurotec.Biometrics.NFPosition[] { NFPosition.PlainLeftFourFingers, NFPosition.PlainRightFourFingers, NFPosition.LeftThumb, NFPosition.RightThumb };
		/// <summary>
		/// Slap layout in which both thumbs form one PlainThumbs entry, which SetSelectorItems
		/// turns into a MultiFinger like the two four-finger slaps.
		/// </summary>
		public static readonly Neurotec.Biometrics.NFPosition[] SlapsPositions =
			new Neurotec.Biometrics.NFPosition[]
		{
			NFPosition.PlainLeftFourFingers, NFPosition.PlainRightFourFingers, NFPosition.PlainThumbs
		};

		/// <summary>
		/// Palm positions for both hands, right hand first. SetSelectorItems keeps only those also
		/// in _allowedNFPositions, in this order, and UpdatePositionList folds each left/right pair
		/// into one side-less PositionEx.
		/// </summary>
		public static readonly Neurotec.Biometrics.NFPosition[] PalmPositions = new Neurotec.Biometrics.NFPosition[]
		{
			NFPosition.RightUpperPalm, NFPosition.RightLowerPalm, NFPosition.RightInterdigital, NFPosition.RightHypothenar, NFPosition.RightThenar, NFPosition.RightFullPalm,
			NFPosition.LeftUpperPalm, NFPosition.LeftLowerPalm, NFPosition.LeftInterdigital, NFPosition.LeftHypothenar, NFPosition.LeftThenar, NFPosition.LeftFullPalm
		};
		#endregion

		/// <summary>
		/// Draws one hand from the parsed markup and reports which PositionEx shapes lie under a
		/// point. The same markup is loaded into two instances; the one with fliped true is
		/// mirrored horizontally and reports right-hand NFPositions. Filling works per position
		/// through the items dictionary, and BeginUpdate/EndUpdate hold back refreshes while many
		/// positions change.
		/// </summary>
		private class HandComponent : UserControl
		{
			#region public enums, static members and consructor

			/// <summary>
			/// Single-finger shapes; the FingerSelector constructor uses this list as the initial
			/// allowed positions, matching what UpdatePositionList would derive from
			/// FingerPositions.
			/// </summary>
			public static readonly PositionEx[] Fingerprints = new PositionEx[]
			{
				PositionEx.IndexFinger, PositionEx.MiddleFinger, PositionEx.RingFinger, PositionEx.LittleFinger, PositionEx.Thumb
			};
			public static readonly PositionEx[] Slaps = new PositionEx[]
			{
				PositionEx.FourFingers, PositionEx.ThumbEx, PositionEx.IndexFingerEx, PositionEx.MiddleFingerEx, PositionEx.RingFingerEx, PositionEx.LittleFingerEx
			};
			/// <summary>
			/// Palm shapes; PositionIsPalm answers by membership in this array.
			/// </summary>
			public static readonly PositionEx[] Palms = new PositionEx[]
			{
				PositionEx.FullPalm, PositionEx.Interdigital, PositionEx.Hypothenar, PositionEx.LowerPalm, PositionEx.Thenar, PositionEx.UpperPalm
			};

			public HandComponent()
			{
				// Double buffering paints to an off-screen buffer first, so the repeated refreshes
				// during hovering do not flicker.
				DoubleBuffered = true;
				Paint += HandComponent_Paint;
			}
			#endregion
			#region private fields

			/// <summary>
			/// Stays false until SetXml has parsed the markup. Until then Paint only writes
			/// placeholder text and both HitTest overloads report nothing.
			/// </summary>
			private bool xmlDraw = false;
			/// <summary>
			/// Group that new paths and nested groups attach to while ParseXml runs. ProcessPath
			/// and ProcessGroup both use it, so it must be non-null when a path is met, which means
			/// paths have to sit inside a g element.
			/// </summary>
			private SvgGroup current = null;
			/// <summary>
			/// True for the mirrored (right) hand; read by painting, by TransformPoint and by
			/// ParsePosition(PositionEx) to choose the side.
			/// </summary>
			private bool fliped = false;
			/// <summary>
			/// Nesting depth of BeginUpdate calls; FillPosition refreshes only at zero, and
			/// EndUpdate refreshes when the count drops back to zero.
			/// </summary>
			private int beginUpdateCnt = 0;
			private bool _drawCreases = false;
			private bool _drawFingernails = true;

			/// <summary>
			/// Top-level groups in document order; Draw paints them in this order, so later groups
			/// cover earlier ones.
			/// </summary>
			private List<SvgGroup> groups = new List<SvgGroup>();
			/// <summary>
			/// Shapes addressable by position, filled from group labels and path Position
			/// attributes. It backs hit testing and every fill call, and those calls throw
			/// KeyNotFoundException for a position the markup never defined.
			/// </summary>
			private Dictionary<PositionEx, SvgElement> items = new Dictionary<PositionEx, SvgElement>();

			/// <summary>
			/// Reference size of the drawing coordinates: CalculateScale fits it into the client
			/// area, and mirroring reflects about its width.
			/// </summary>
			private SizeF originalSize = new SizeF(293, 280);

			#endregion

			#region private methods

			/// <summary>
			/// Refresh must run on the thread that owns the control. Calls from another thread are
			/// therefore queued with BeginInvoke and return before the repaint; on the UI thread
			/// the repaint happens synchronously.
			/// </summary>
			private void RefreshThis()
			{
				if (InvokeRequired)
				{
					MethodInvoker method = new MethodInvoker(Refresh);
					this.BeginInvoke(method);
				}
				else
				{
					this.Refresh();
				}
			}

			/// <summary>
			/// Inverts the transform set up in HandComponent_Paint, turning a client point into
			/// drawing coordinates for the Region hit tests. Unmirrored, painting maps p to (p +
			/// offset) * scale, so the inverse is pnt / scale - offset. Mirrored, x is painted at
			/// (Width + offset.X - x) * scale, so the inverse is x = Width - pnt.X / scale +
			/// offset.X. Example, unmirrored, scale 0.5 and offset (0, 32): client (100, 100)
			/// becomes (200, 168).
			/// </summary>
			private Point TransformPoint(Point pnt)
			{
				float scale = CalculateScale();
				PointF offset = CalculateOffset(scale);

				if (fliped)
				{
					return new Point((int)((originalSize.Width - pnt.X / scale) + offset.X), (int)((pnt.Y / scale) - offset.Y));
				}
				else
				{
					return new Point((int)(pnt.X / scale - offset.X), (int)(pnt.Y / scale - offset.Y));
				}
			}

			/// <summary>
			/// Chooses the factor that fits the reference size into the client area while keeping
			/// its aspect ratio. It shrinks when either side is too large and enlarges when both
			/// sides have room. Example: a 148x174 client against 293x280 gives min(0.505, 0.621) =
			/// 0.505, so the width fills the panel. When one side matches exactly and the other is
			/// not larger, the factor stays 1.
			/// </summary>
			private float CalculateScale()
			{
				float scale = 1;

				int width = ClientSize.Width;
				int height = ClientSize.Height;

				if (originalSize.Width > width || originalSize.Height > height)
				{
					float s1 = width / originalSize.Width;
					float s2 = height / originalSize.Height;
					scale = Math.Min(s1, s2);
				}
				else if (originalSize.Width < width && originalSize.Height < height)
				{
					float s1 = width / originalSize.Width;
					float s2 = height / originalSize.Height;
					scale = Math.Min(s1, s2);
				}
				else
				{
					scale = 1;
				}
				return scale;
			}

			/// <summary>
			/// Centering offset in drawing units: client size divided by scale, minus the reference
			/// size, halved. Continuing the 148x174 example at scale 0.505: X = (293 - 293) / 2 = 0
			/// and Y = (344.5 - 280) / 2, about 32, so the hand is centered vertically.
			/// </summary>
			private PointF CalculateOffset(float scale)
			{
				return new PointF((ClientSize.Width / scale - originalSize.Width) / 2, (ClientSize.Height / scale - originalSize.Height) / 2);
			}

			private void HandComponent_Paint(object sender, PaintEventArgs e)
			{
				if (xmlDraw)
				{
					Graphics graphics = e.Graphics;
					graphics.SmoothingMode = SmoothingMode.HighQuality;

					// The incoming transform is saved and restored afterwards, so the scaling and
					// mirroring do not leak into later drawing on the same Graphics.
					Matrix mt = graphics.Transform;
					float scale = CalculateScale();
					PointF offset = CalculateOffset(scale);
					// Transforms are prepended, so points are first translated by the offset and
					// then scaled. For the mirrored hand the negative x scale reflects the
					// picture. Translating by -Width - offset.X moves it back into view: x = 0
					// lands at the right edge of the centered area and x = Width at its left edge.
					graphics.ScaleTransform(fliped ? -scale : scale, scale);
					graphics.TranslateTransform(fliped ? -originalSize.Width - offset.X : offset.X, offset.Y);

					Draw(graphics);

					graphics.Transform = mt;
				}
				else
				{
					// Without parsed markup, for example before SetXml or in the designer, only a
					// centered label is drawn.
					Graphics graphics = e.Graphics;

					var stringFormat = new StringFormat { Alignment = StringAlignment.Center };
					graphics.DrawString("Hand component", Font, Brushes.Black, ClientRectangle, stringFormat);
				}
			}
			/// <summary>
			/// Turns an offset relative to the current pen position into an absolute point by
			/// adding the two; used for the lower-case l and c path commands.
			/// </summary>
			private PointF ToAbsolute(PointF absolute, PointF reliative)
			{
				return PointF.Add(absolute, new SizeF(reliative.X, reliative.Y));
			}
			/// <summary>
			/// Builds one SvgPath from a path element and appends it to the current group before
			/// reading the attributes, so even a shape without usable data stays in the group's
			/// draw list. Afterwards a Position attribute gives the path a PositionEx, and the
			/// owning group's label decides between the single-finger and the slap (Ex) variant.
			/// Only the first path found for a position is registered in items; later duplicates
			/// are kept for drawing only.
			/// </summary>
			private void ProcessPath(XmlReader xml)
			{
				int attributes = xml.AttributeCount;
				SvgPath res = new SvgPath(current);
				current.Elements.Add(res);
				for (int i = 0; i < attributes; i++)
				{
					xml.MoveToAttribute(i);
					switch (xml.Name)
					{
						case "d":
							GraphicsPath gp = new GraphicsPath();
							// Path data is split on commas and single spaces, so each token is
							// either a one-letter command or one coordinate. Two separators in a
							// row would leave an empty token that float.Parse rejects with a
							// FormatException.
							string[] cmd = xml.Value.Split(new char[] { ',', ' ' });

							PointF[] points = new PointF[4];
							PointF currentPoint = new PointF();
							int pos = 0;
							int bezierIndex = 0;

							bool isRelative = false;
							// Walks the tokens with pos as the cursor. M and m take the next two
							// numbers as the new current point, L and l add a line, Z and z close
							// the figure, and C and c only set relative mode. Any other token
							// starts a coordinate pair that feeds the cubic Bezier accumulator, so
							// one C can be followed by several triples of pairs.
							do
							{
								if (cmd[pos] == "m" || cmd[pos] == "M")
								{
									currentPoint.X = float.Parse(cmd[pos + 1], CultureInfo.InvariantCulture);
									currentPoint.Y = float.Parse(cmd[pos + 2], CultureInfo.InvariantCulture);
									pos += 3;
								}
								else if (cmd[pos] == "l" || cmd[pos] == "L")
								{
									isRelative = char.IsLower(cmd[pos][0]);

									float x = float.Parse(cmd[pos + 1], CultureInfo.InvariantCulture);
									float y = float.Parse(cmd[pos + 2], CultureInfo.InvariantCulture);
									pos += 3;
									PointF pnt = new PointF(x, y);
									if (isRelative)
									{
										pnt = ToAbsolute(currentPoint, pnt);
									}
									gp.AddLine(currentPoint, pnt);
									currentPoint = pnt;
								}
								else if (cmd[pos] == "z" || cmd[pos] == "Z")
								{
									gp.CloseFigure();
									pos++;
								}
								else if (cmd[pos] == "c" || cmd[pos] == "C")
								{
									isRelative = char.IsLower(cmd[pos][0]);
									pos++;
								}
								else
								{
									// Coordinate pair for a Bezier segment. In relative mode each
									// pair is offset from currentPoint, which stays at the segment
									// start until the third pair arrives. Example: current point
									// (10, 10) and c 1,2 3,4 5,6 give control points (11, 12) and
									// (13, 14) and end point (15, 16).
									float x = float.Parse(cmd[pos + 0], CultureInfo.InvariantCulture);
									float y = float.Parse(cmd[pos + 1], CultureInfo.InvariantCulture);
									PointF pnt = new PointF(x, y);
									if (isRelative)
									{
										pnt = ToAbsolute(currentPoint, pnt);
									}
									// bezierIndex tracks which point comes next. At 0 it stores
									// the start point and first control point and jumps to 2. At 2
									// it stores the second control point. At 3 it stores the end
									// point, adds the curve and makes that end point the new
									// current point.
									switch (bezierIndex)
									{
										case 0:
											points[0] = currentPoint;
											points[1] = pnt;
											bezierIndex = 2;
											break;
										case 2:
											points[bezierIndex] = pnt;
											bezierIndex++;
											break;
										case 3:
											points[3] = pnt;
											currentPoint = pnt;
											bezierIndex = 0;
											gp.AddBezier(points[0], points[1], points[2], points[3]);
											break;
									}
									pos += 2;
								}

							} while (pos < cmd.Length);

							// The Path setter also builds the Region that HitTest uses.
							res.Path = gp;

							break;
						case "style":
							// Only fill and stroke-opacity declarations are used. fill:none
							// becomes a transparent color and any other value goes through
							// ColorTranslator.FromHtml. A path without stroke-opacity keeps
							// StrokeAlpha 0, which DrawElement turns into a fully transparent
							// outline.
							string[] sparameters = xml.Value.Split(new char[] { ';' });
							for (int j = 0; j < sparameters.Length; j++)
							{
								string str = sparameters[j];
								if (str.StartsWith("fill:"))
								{
									str = str.Replace("fill:", "");
									res.FillColor = (str == "none") ? Color.Transparent : ColorTranslator.FromHtml(str);
								}
								else if (str.StartsWith("stroke-opacity:"))
								{
									str = str.Replace("stroke-opacity:", "");
									res.StrokeAlpha = float.Parse(str, CultureInfo.InvariantCulture);
								}
							}
							break;
						case "Position":
							res.Title = xml.Value;
							break;
					}
				}
				res.Position = PositionEx.Unknown;

				if (res.Title != null)
				{
					// Paths inside the group labelled Fingers are the slap variants. Example:
					// Title Index there becomes IndexFingerEx, and elsewhere IndexFinger. Thumb is
					// special-cased because the enum names it Thumb and ThumbEx, not ThumbFinger.
					bool isSlap = res.Owner.Title == "Fingers";
					if (res.Owner.Title != null)
					{
						PositionEx pos = PositionEx.Unknown;
						if (res.Title == "Thumb")
						{
							pos = isSlap ? PositionEx.ThumbEx : PositionEx.Thumb;
						}
						else
						{
							pos = ParsePosition(res.Title + (isSlap ? "FingerEx" : "Finger"));
						}
						res.Position = pos;
						// Unlike ProcessGroup, a repeated position is skipped here instead of
						// added again, so the first matching path wins.
						if (pos != PositionEx.Unknown && !items.ContainsKey(pos))
						{
							items.Add(pos, res);
						}
					}
				}
			}
			/// <summary>
			/// Reads the attributes of the group just made current. Its inkscape:label becomes the
			/// title, and a translate(x,y) transform is stored for DrawElement; any other transform
			/// throws NotImplementedException. Example: translate(12.5,-3) loses the word and
			/// splits on parentheses and commas into 12.5 and -3.
			/// </summary>
			private void ProcessGroup(XmlReader xml)
			{
				int attributes = xml.AttributeCount;
				for (int i = 0; i < attributes; i++)
				{
					xml.MoveToAttribute(i);
					switch (xml.Name)
					{
						case "inkscape:label":
							current.Title = xml.Value;
							break;
						case "transform":
							if (!xml.Value.StartsWith("translate"))
							{
								throw new NotImplementedException("only translate transformation is implemented");
							}
							string str = xml.Value;
							str = str.Replace("translate", "");
							string[] parameters = str.Split(new char[] { '(', ',', ')' }, StringSplitOptions.RemoveEmptyEntries);
							current.Translate = new PointF(
								float.Parse(parameters[0], CultureInfo.InvariantCulture),
								float.Parse(parameters[1], CultureInfo.InvariantCulture));
							break;
					}
				}
				// A label that parses to a known position registers the whole group;
				// Dictionary.Add throws ArgumentException if two groups name the same position.
				current.Position = ParsePosition(current.Title);
				if (current.Position != PositionEx.Unknown)
				{
					items.Add(current.Position, current);
				}
			}
			/// <summary>
			/// Rebuilds the group tree from element start tags only, using XmlReader.Depth to
			/// decide nesting. A g deeper than the current group becomes its child, while one at
			/// the same or a shallower depth starts a new top-level group in groups. End tags are
			/// not tracked, so paths attach to whichever group was opened last.
			/// </summary>
			private void ParseXml(XmlReader xml)
			{
				while (xml.Read())
				{
					if (xml.NodeType == XmlNodeType.Element)
					{
						if (xml.Name == "g")
						{
							if (current != null)
							{
								if (current.Depth < xml.Depth)
								{
									SvgGroup group = new SvgGroup(current, xml.Depth);
									current.Elements.Add(group);
									current = group;
								}
								else if (current.Depth > xml.Depth)
								{
									current = current.Owner;
									current = new SvgGroup(null, xml.Depth);
									groups.Add(current);
								}
								else
								{
									current = new SvgGroup(null, xml.Depth);
									groups.Add(current);
								}
							}
							else
							{
								current = new SvgGroup(null, xml.Depth);
								groups.Add(current);
							}
							// Each new group starts as Unknown; ProcessGroup then sets the
							// position from its label.
							current.Position = PositionEx.Unknown;
							ProcessGroup(xml);
						}
						else if (xml.Name == "path")
						{
							ProcessPath(xml);
						}
					}
				}
			}
			/// <summary>
			/// Maps a group or path title to a PositionEx. Container layer names return Unknown, so
			/// they are never added to items, and Slap means the four-finger group. Any other text
			/// must match an enum name exactly, case included; text that does not match falls back
			/// to Unknown through the caught exception.
			/// </summary>
			private PositionEx ParsePosition(string position)
			{
				if (position == null || position == "Fingers" || position == "Fingerprints" || position == "Palm Creases" || position == "Outline" || position == "FingerprintMarkers" || position == "Fingernails")
				{
					return PositionEx.Unknown;
				}
				else if (position == "Slap")
				{
					return PositionEx.FourFingers;
				}
				else
				{
					try
					{
						return (PositionEx)Enum.Parse(typeof(PositionEx), position);
					}
					catch
					{
						return PositionEx.Unknown;
					}
				}
			}

			/// <summary>
			/// Paints the top-level groups in order. The fingerprint-marker layer is never drawn,
			/// while the crease and fingernail layers follow DrawCreases and DrawFingerNails.
			/// </summary>
			private void Draw(Graphics g)
			{
				foreach (var group in groups)
				{
					// skip being able to control these
					if ((group.Title == "Palm Creases") && !_drawCreases)
						continue;
					if ((group.Title == "FingerprintMarkers"))
						continue;
					if ((group.Title == "Fingernails") && !_drawFingernails)
						continue;
					group.DrawElement(g);
				}
			}
			#endregion
			#region public methods

			/// <summary>
			/// Loads the markup and must run before hit tests or fills have any effect. Setting
			/// XmlResolver to null stops the reader from resolving external DTDs or entities. After
			/// parsing, every registered shape is unfilled and xmlDraw is switched on.
			/// </summary>
			public void SetXml(String xmlString, bool fliped)
			{
				groups.Clear();
				current = null;
				this.fliped = fliped;
				XmlTextReader textReader = new XmlTextReader(new StringReader(xmlString));
				textReader.XmlResolver = null;
				System.Xml.XmlReader reader = textReader;
				ParseXml(reader);
				reader.Close();
				foreach (var element in items.Values)
				{
					element.Fill = false;
				}

				xmlDraw = true;
			}

			/// <summary>
			/// Returns every registered position whose shape contains the point, after mapping the
			/// point into drawing coordinates. Results come in dictionary enumeration order, and a
			/// group counts as hit when any of its children is hit. Returns an empty list before
			/// SetXml.
			/// </summary>
			public List<PositionEx> HitTest(Point point)
			{
				if (xmlDraw)
				{
					Point pnt = TransformPoint(point);
					List<PositionEx> hit = new List<PositionEx>();
					foreach (var element in items.Values)
					{
						if (element.HitTest(pnt) && (element.Position != PositionEx.Unknown))
						{
							hit.Add(element.Position);
						}
					}
					return hit;
				}
				else
				{
					return new List<PositionEx>();
				}
			}
			/// <summary>
			/// Tests a single position. It is false when the markup has no such shape or before
			/// SetXml, and the click handler uses it to find which finger of a slap was pressed.
			/// </summary>
			public bool HitTest(Point point, PositionEx position)
			{
				if (xmlDraw)
				{
					Point pnt = TransformPoint(point);
					return items.ContainsKey(position) && items[position].HitTest(pnt);
				}
				else
				{
					return false;
				}
			}

			/// <summary>
			/// Throws KeyNotFoundException for a position absent from items; on a group the color
			/// is passed down to its child paths.
			/// </summary>
			public void SetFillColor(PositionEx position, Color color)
			{
				items[position].FillColor = color;
			}
			/// <summary>
			/// Refreshes at once only when no BeginUpdate is pending; inside an update the single
			/// refresh comes from the last EndUpdate.
			/// </summary>
			public void FillPosition(PositionEx position, bool fill)
			{
				SvgElement element = items[position]; 
				element.Fill = fill;
				if (beginUpdateCnt == 0)
				{
					RefreshThis();
				}
			}
			public void FillPosition(PositionEx position, bool fill, Color fillColor)
			{
				SetFillColor(position, fillColor);
				FillPosition(position, fill);
			}

			/// <summary>
			/// Sets the color and fill on every registered shape and refreshes even while
			/// BeginUpdate is pending.
			/// </summary>
			public void FillAllPositions(bool fill, Color fillColor)
			{
				foreach (SvgElement e in items.Values)
				{
					e.FillColor = fillColor;
					e.Fill = fill;
				}
				RefreshThis();
			}
			/// <summary>
			/// Unfills every shape without refreshing; the caller's next repaint shows the change.
			/// </summary>
			public void ClearPositions()
			{
				foreach (var element in items.Values)
				{
					element.Fill = false;
				}
			}
			/// <summary>
			/// Calls nest: each BeginUpdate needs a matching EndUpdate, and only the call that
			/// brings the count back to zero refreshes. Example: Begin, Begin, End, End refreshes
			/// once, at the last End.
			/// </summary>
			public void BeginUpdate()
			{
				beginUpdateCnt++;
			}
			public void EndUpdate()
			{
				beginUpdateCnt--;
				if (beginUpdateCnt == 0)
				{
					RefreshThis();
				}
			}

			public static bool PositionIsPalm(PositionEx position)
			{
				foreach (PositionEx pos in Palms)
				{
					if (pos == position)
					{
						return true;
					}
				}
				return false;
			}
			/// <summary>
			/// True for the slap-layer shapes, including the whole four-finger group; IsPositionEx
			/// in FingerSelector is the same test without FourFingers.
			/// </summary>
			public static bool PositionIsSlap(PositionEx position)
			{
				return
					position == PositionEx.ThumbEx ||
					position == PositionEx.RingFingerEx ||
					position == PositionEx.LittleFingerEx ||
					position == PositionEx.MiddleFingerEx ||
					position == PositionEx.IndexFingerEx ||
					position == PositionEx.FourFingers;
			}
			public static bool PositionIsFingerprint(PositionEx position)
			{
				switch (position)
				{
					case PositionEx.IndexFinger:
					case PositionEx.MiddleFinger:
					case PositionEx.RingFinger:
					case PositionEx.LittleFinger:
					case PositionEx.Thumb:
						return true;
				}

				return false;
			}

			/// <summary>
			/// Converts a library position to the side-less PositionEx by deleting the Right, Left
			/// and Plain parts of its name. Examples: LeftIndexFinger gives IndexFinger,
			/// PlainRightFourFingers gives FourFingers and RightUpperPalm gives UpperPalm.
			/// PlainThumbs is special-cased to Thumb, and the writer's palms give Unknown. Any
			/// other name without a matching member also ends as Unknown.
			/// </summary>
			public static PositionEx ParsePosition(NFPosition position)
			{
				if (position == NFPosition.PlainThumbs)
				{
					return PositionEx.Thumb;
				}
				else if (position == NFPosition.RightWritersPalm || position == NFPosition.LeftWritersPalm)
				{
					return PositionEx.Unknown;
				}

				string posStr = position.ToString();
				posStr = posStr.Replace("NFPosition.", "");
				posStr = posStr.Replace("Right", "");
				posStr = posStr.Replace("Left", "");
				posStr = posStr.Replace("Plain", "");
				try
				{
					return (PositionEx)Enum.Parse(typeof(PositionEx), posStr);
				}
				catch
				{
					return PositionEx.Unknown;
				}
			}
			/// <summary>
			/// Like ParsePosition(NFPosition), but appends Ex to reach the slap-layer shape.
			/// LeftIndexFinger gives IndexFingerEx, RightThumb gives ThumbEx, and
			/// PlainLeftFourFingers gives FourFingersEx, which has the same value as FourFingers.
			/// PlainThumbs becomes ThumbsEx, which is not a member, so it yields Unknown.
			/// </summary>
			public static PositionEx ParsePositionEx(NFPosition position)
			{
				string posStr = position.ToString();
				posStr = posStr.Replace("Plain", "");
				posStr = posStr.Replace("Right", "");
				posStr = posStr.Replace("Left", "");
				posStr += "Ex";
				try
				{
					return (PositionEx)Enum.Parse(typeof(PositionEx), posStr);
				}
				catch
				{
					return PositionEx.Unknown;
				}
			}
			/// <summary>
			/// Converts a shape back to a library position for the given side. Several members
			/// share a value, and Enum.ToString may return any name of a shared value, so both
			/// IndexFingerEx and IndexEx have to work. Ex is therefore removed and the short finger
			/// names get Finger appended. Example: ThumbEx on the left gives LeftThumb, and
			/// UpperPalm on the right gives RightUpperPalm. Enum.Parse throws ArgumentException if
			/// the built name is not an NFPosition member.
			/// </summary>
			public static NFPosition ParsePosition(PositionEx position, bool isLeft)
			{
				if (position == PositionEx.Unknown)
				{
					return NFPosition.Unknown;
				}
				else if (position == PositionEx.FourFingers)
				{
					if (isLeft)
					{
						return NFPosition.PlainLeftFourFingers;
					}
					else
					{
						return NFPosition.PlainRightFourFingers;
					}
				}

				string posStr = position.ToString();
				posStr = posStr.Replace("Ex", "");
				if (posStr == "Index" || posStr == "Middle" || posStr == "Ring" || posStr == "Little") posStr += "Finger";
				posStr = (isLeft ? "Left" : "Right") + posStr;
				return (NFPosition)Enum.Parse(typeof(NFPosition), posStr);
			}
			/// <summary>
			/// The unmirrored instance is the left hand, so the side comes from !fliped.
			/// </summary>
			public NFPosition ParsePosition(PositionEx position)
			{
				return ParsePosition(position, !fliped);
			}

			#endregion

			/// <summary>
			/// Setting the current value does nothing; a change repaints at once, even inside
			/// BeginUpdate.
			/// </summary>
			public bool DrawCreases
			{
				get { return _drawCreases; }
				set
				{
					if (_drawCreases != value)
					{
						_drawCreases = value;
						RefreshThis();
					}
				}
			}

			public bool DrawFingerNails
			{
				get
				{
					return _drawFingernails;
				}
				set
				{
					if (value != _drawFingernails)
					{
						_drawFingernails = value;
						RefreshThis();
					}
				}
			}

			/// <summary>
			/// Common state of drawable markup nodes: a title from the markup, a fill flag and
			/// color, and the position the node was registered under. Subclasses supply drawing and
			/// hit testing, and SvgGroup overrides Fill and FillColor to pass values down to its
			/// children.
			/// </summary>
			abstract private class SvgElement
			{
				private string _title;
				private bool _fill;
				private Color _fillColor;
				private PositionEx _position;

				public abstract void DrawElement(Graphics g);

				public abstract bool HitTest(Point point);

				#region public properties
				public virtual string Title
				{
					get
					{
						return _title;
					}
					set
					{
						_title = value;
					}
				}

				public virtual bool Fill
				{
					get
					{
						return _fill;
					}
					set
					{
						_fill = value;
					}
				}

				public virtual Color FillColor
				{
					get
					{
						return _fillColor;
					}
					set
					{
						_fillColor = value;
					}
				}

				public virtual PositionEx Position
				{
					get
					{
						return _position;
					}
					set
					{
						_position = value;
					}
				}
				#endregion
			}
			/// <summary>
			/// Leaf shape: a GraphicsPath for drawing plus a Region built from it for hit testing.
			/// </summary>
			private class SvgPath : SvgElement
			{
				private GraphicsPath _gp;
				private float _strokeAlpha;
				private Region _region;
				private SvgGroup _owner;

				#region public properties
				public GraphicsPath Path
				{
					get
					{
						return _gp;
					}
					set
					{
						_gp = value;
						_region = new Region(_gp);
					}
				}
				public float StrokeAlpha
				{
					get
					{
						return _strokeAlpha;
					}
					set
					{
						_strokeAlpha = value;
					}
				}

				public SvgGroup Owner
				{
					get
					{
						return _owner;
					}
					set
					{
						_owner = value;
					}
				}
				#endregion

				public override void DrawElement(Graphics g)
				{
					// The alpha is StrokeAlpha scaled to 0-255, so StrokeAlpha must stay within
					// 0..1 or Color.FromArgb throws ArgumentException. The fill is painted after
					// the outline.
					using (Pen p = new Pen(Color.FromArgb((int)(_strokeAlpha * 255), Color.Black)))
					{
						g.DrawPath(p, _gp);
						if (Fill)
						{
							using (Brush brush = new SolidBrush(FillColor))
							{
								g.FillPath(brush, _gp);
							}
						}
					}
				}
				/// <summary>
				/// A path whose d attribute was never read has no Region and is never hit.
				/// </summary>
				public override bool HitTest(Point point)
				{
					if (_region == null)
					{
						return false;
					}
					else
					{
						return _region.IsVisible(point);
					}
				}

				public SvgPath(SvgGroup owner)
				{
					_owner = owner;
				}

			}
			/// <summary>
			/// Container node: applies its translate while drawing its children and passes fill
			/// state and color down to them.
			/// </summary>
			private class SvgGroup : SvgElement
			{
				private PointF? _translate;
				private List<SvgElement> _elements;
				private SvgGroup _owner;
				private bool _fill;
				private int _depth;

				/// <summary>
				/// Uses its own backing field and passes a change to every child; setting the value
				/// it already holds leaves the children untouched.
				/// </summary>
				public override bool Fill
				{
					get
					{
						return _fill;
					}
					set
					{
						if (value != _fill)
						{
							_fill = value;
							foreach (SvgElement el in _elements)
							{
								el.Fill = value;
							}
						}
					}
				}

				#region public properties
				public List<SvgElement> Elements
				{
					get
					{
						return _elements;
					}
					set
					{
						_elements = value;
					}
				}

				public PointF? Translate
				{
					get
					{
						return _translate;
					}
					set
					{
						_translate = value;
					}
				}

				public SvgGroup Owner
				{
					get
					{
						return _owner;
					}
				}

				public int Depth
				{
					get
					{
						return _depth;
					}
				}

				private Color _fillColor = Color.Transparent;
				#endregion
				public SvgGroup(SvgGroup owner, int depth)
				{
					_depth = depth;
					_owner = owner;
					_elements = new List<SvgElement>();
				}
				/// <summary>
				/// The translate is prepended to the current transform, so children are drawn in
				/// the group's shifted coordinates. The saved transform is then restored so sibling
				/// groups are not affected.
				/// </summary>
				public override void DrawElement(Graphics g)
				{
					Matrix trans = g.Transform;
					if (_translate != null)
					{
						g.TranslateTransform(_translate.Value.X, _translate.Value.Y);
					}

					foreach (var element in _elements)
					{
						element.DrawElement(g);
					}

					g.Transform = trans;
				}

				/// <summary>
				/// Counts as hit when any child is hit, checking children in order up to the first
				/// match.
				/// </summary>
				public override bool HitTest(Point point)
				{
					foreach (var element in _elements)
					{
						if (element.HitTest(point))
						{
							return true;
						}
					}
					return false;
				}

				/// <summary>
				/// The setter passes the color to every child without storing it, so the getter
				/// keeps returning the Transparent from the field initializer.
				/// </summary>
				public override Color FillColor
				{
					get
					{
						return _fillColor;
					}
					set
					{
						foreach (var el in _elements)
						{
							el.FillColor = value;
						}
					}
				}
			}
		}

		/// <summary>
		/// Keyed set of Finger items for one category (fingers, slaps or palms), filled only by
		/// FingerSelector through AddInternal and Clear. Lookups by position return null for a
		/// missing entry. Enumeration and the integer indexer yield the values in dictionary order.
		/// </summary>
		public class FingerCollection : ICollection
		{
			#region fields

			protected Dictionary<Neurotec.Biometrics.NFPosition, Finger> items = new Dictionary<Neurotec.Biometrics.NFPosition, Finger>();

			#endregion

			#region internals

			/// <summary>
			/// Index is the count before the add, so items get 0, 1, 2 in insertion order. Each
			/// item records this collection as Owner, which FingerSelector compares to tell the
			/// categories apart. A duplicate position makes Dictionary.Add throw ArgumentException
			/// after Index and Owner were already set.
			/// </summary>
			internal void AddInternal(params Finger[] records)
			{
				foreach (Finger f in records)
				{
					f.Index = items.Count;
					f.Owner = this;
					items.Add(f.Position, f);
				}
			}

			internal void Clear()
			{
				items.Clear();
			}

			#endregion

			#region indexer

			/// <summary>
			/// Gets finger by position
			/// </summary>
			/// <param name="position">Finger position.</param>
			/// <returns>Finger or Null if finger isn't in collection</returns>
			public Finger this[Neurotec.Biometrics.NFPosition position]
			{
				get
				{
					if (items.ContainsKey(position))
					{
						return items[position];
					}
					else
					{
						return null;
					}
				}
			}
			/// <summary>
			/// Walks the value enumerator index steps from the first entry and throws
			/// ArgumentOutOfRangeException when it runs past the end. A negative index never enters
			/// the loop and yields the first entry.
			/// </summary>
			public Finger this[int index]
			{
				get
				{
					IEnumerator<Finger> pe = items.Values.GetEnumerator();
					pe.MoveNext();
					while (index > 0)
					{
						index--;
						if (!pe.MoveNext())
						{
							throw new ArgumentOutOfRangeException("index");
						}
					}
					return pe.Current;
				}
			}

			#endregion

			#region interfaces

			#region ICollection Members

			public bool IsSynchronized
			{
				get
				{
					return false;
				}
			}

			public int Count
			{
				get
				{
					return items.Count;
				}
			}

			public object SyncRoot
			{
				get
				{
					return false;
				}
			}

			/// <summary>
			/// Needs room for every item from arrayIndex on, and the target must be a Finger[] or
			/// the cast throws InvalidCastException. Example: an array of length 10 with 10 items
			/// accepts index 0 only, since index 1 fails because 1 + 10 &gt; 10. An empty array is
			/// rejected even for an empty collection, because arrayIndex must be below the length.
			/// </summary>
			public void CopyTo(Array array, int arrayIndex)
			{
				if (arrayIndex < 0 || arrayIndex >= array.Length || arrayIndex + items.Values.Count > array.Length)
				{
					throw new ArgumentOutOfRangeException("arrayIndex");
				}
				Finger[] fingers = (Finger[])array;
				foreach (Finger f in items.Values)
				{
					fingers[arrayIndex++] = f;
				}
			}

			#endregion

			#region IEnumerable Members

			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{
				return items.Values.GetEnumerator();
			}

			#endregion

			#endregion
		}

		#endregion

		#region public enums, static members and constructor
		/// <summary>
		/// Side-less shape identifiers used by the hand drawings. Plain fingers use bits 0x1 to
		/// 0x10, slap-layer fingers 0x20 to 0x100 with ThumbEx at 0x200, and palms 0x400 upwards.
		/// FourFingers is 0x1e0, the union 0x20 | 0x40 | 0x80 | 0x100 of the four slap fingers. The
		/// short aliases share values so that names built from NFPosition strings parse.
		/// </summary>
		private enum PositionEx
		{
			Unknown = 0,
			Thumb = 0x1,
			IndexFinger = 0x2,
			Index = 0x2,
			MiddleFinger = 0x04,
			Middle = 0x04,
			RingFinger = 0x08,
			Ring = 0x08,
			LittleFinger = 0x10,
			Little = 0x10,
			FourFingers = 0x1e0,
			FourFingersEx = 0x1e0,
			IndexFingerEx = 0x20,
			IndexEx = 0x20,
			MiddleFingerEx = 0x40,
			MiddleEx = 0x40,
			RingFingerEx = 0x80,
			RingEx = 0x80,
			LittleFingerEx = 0x100,
			LittleEx = 0x100,
			ThumbEx = 0x200,
			FullPalm = 0x400,
			UpperPalm = 0x800,
			LowerPalm = 0x1000,
			Thenar = 0x2000,
			Hypothenar = 0x4000,
			Interdigital = 0x8000
		}

		/// <summary>
		/// Starts in the default Fingers mode. The allowed positions are set directly instead of
		/// through SetAllowedPositions, and the item collections are built. The same hand markup
		/// from resources is then loaded unmirrored into the left hand and mirrored into the right.
		/// </summary>
		public FingerSelector()
		{
			InitializeComponent();
			_allowedPositions = new List<FingerSelector.PositionEx>(HandComponent.Fingerprints);
            _allowedNFPositions = new List<NFPosition>(FingerPositions);
			SetSelectorItems(_mode);
            string xml = Encoding.UTF8.GetString(Properties.Resources.hand);
			leftHand.SetXml(xml, false);
			rightHand.SetXml(xml, true);
		}

        #endregion

        #region components

        private IContainer components;
        private SplitContainer splitContainer;
        private HandComponent leftHand;
        private HandComponent rightHand;
        private ToolTip toolTip;
        private Label labelLeftHand;
        private Label labelRightHand;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: a fixed splitter holds one hand per panel, both hands share the same
        /// mouse handlers, and a bold label sits under each panel. FingerSelector_SizeChanged
        /// repositions the splitter and labels whenever the size changes.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.leftHand = new Neurotec.Samples.Fingers.FingerSelector.HandComponent();
            this.rightHand = new Neurotec.Samples.Fingers.FingerSelector.HandComponent();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.labelLeftHand = new System.Windows.Forms.Label();
            this.labelRightHand = new System.Windows.Forms.Label();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            this.splitContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer.IsSplitterFixed = true;
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.leftHand);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.rightHand);
            this.splitContainer.Size = new System.Drawing.Size(300, 174);
            this.splitContainer.SplitterDistance = 148;
            this.splitContainer.TabIndex = 0;
            // 
            // leftHand
            // 
            this.leftHand.Dock = System.Windows.Forms.DockStyle.Fill;
            this.leftHand.DrawCreases = false;
            this.leftHand.Location = new System.Drawing.Point(0, 0);
            this.leftHand.Name = "leftHand";
            this.leftHand.Size = new System.Drawing.Size(148, 174);
            this.leftHand.TabIndex = 0;
            this.leftHand.MouseLeave += new System.EventHandler(this.HandComponent_MouseLeave);
            this.leftHand.MouseMove += new System.Windows.Forms.MouseEventHandler(this.HandComponent_MouseMove);
            this.leftHand.MouseDown += new System.Windows.Forms.MouseEventHandler(this.HandComponent_MouseDown);
            // 
            // rightHand
            // 
            this.rightHand.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rightHand.DrawCreases = false;
            this.rightHand.Location = new System.Drawing.Point(0, 0);
            this.rightHand.Name = "rightHand";
            this.rightHand.Size = new System.Drawing.Size(148, 174);
            this.rightHand.TabIndex = 1;
            this.rightHand.MouseLeave += new System.EventHandler(this.HandComponent_MouseLeave);
            this.rightHand.MouseMove += new System.Windows.Forms.MouseEventHandler(this.HandComponent_MouseMove);
            this.rightHand.MouseDown += new System.Windows.Forms.MouseEventHandler(this.HandComponent_MouseDown);
            // 
            // toolTip
            // 
            this.toolTip.AutomaticDelay = 0;
            this.toolTip.ToolTipTitle = "Position:";
            // 
            // labelLeftHand
            // 
            this.labelLeftHand.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.labelLeftHand.AutoSize = true;
            this.labelLeftHand.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(186)));
            this.labelLeftHand.Location = new System.Drawing.Point(38, 184);
            this.labelLeftHand.Name = "labelLeftHand";
            this.labelLeftHand.Size = new System.Drawing.Size(71, 16);
            this.labelLeftHand.TabIndex = 1;
            this.labelLeftHand.Text = "Left hand";
            // 
            // labelRightHand
            // 
            this.labelRightHand.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.labelRightHand.AutoSize = true;
            this.labelRightHand.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(186)));
            this.labelRightHand.Location = new System.Drawing.Point(191, 184);
            this.labelRightHand.Name = "labelRightHand";
            this.labelRightHand.Size = new System.Drawing.Size(82, 16);
            this.labelRightHand.TabIndex = 2;
            this.labelRightHand.Text = "Right hand";
            // 
            // FingerSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Controls.Add(this.labelRightHand);
            this.Controls.Add(this.labelLeftHand);
            this.Controls.Add(this.splitContainer);
            this.DoubleBuffered = true;
            this.MinimumSize = new System.Drawing.Size(55, 55);
            this.Name = "FingerSelector";
            this.Size = new System.Drawing.Size(300, 200);
            this.SizeChanged += new System.EventHandler(this.FingerSelector_SizeChanged);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region Properties and events

        #region private fields

        /// <summary>
        /// Fill colors read by GetFillColor; changing them does not repaint, so the new value shows
        /// at the next RepaintFingers.
        /// </summary>
        private Color _selectedFingerColor = SystemColors.ControlDarkDark;
        private Color _amputatedFingerColor = Color.DarkRed;
        private Color _enrolledFingerColor = Color.DarkGreen;
        private Color _highlightFingerColor = Color.LightBlue;
        /// <summary>
        /// Current selector mode; it is tested with bitwise AND, so a combined mode enables each
        /// category whose bits it contains.
        /// </summary>
        private SelectorCtrlMode _mode = SelectorCtrlMode.Fingers;
        /// <summary>
        /// Backs DefaultMouseClicks: when true, a click changes selection by itself.
        /// </summary>
        private bool _autoClicks = true;
        /// <summary>
        /// Backs DefaultMouseEnterLeave: when true, hovering highlights items.
        /// </summary>
        private bool _mouseHighlight = true;

        private FingerCollection _fingers = new FingerCollection();
        private FingerCollection _slaps = new FingerCollection();
        private FingerCollection _palms = new FingerCollection();

        /// <summary>
        /// Last point the palm tooltip was shown at, so it is not shown again while the mouse stays
        /// still. It is reset to (-1, -1) to force a new tooltip after a right click.
        /// </summary>
        private Point _mouseLocation = new Point();

        /// <summary>
        /// Palm shape that SortPalmPositions rotates to the front of overlapping hits; right clicks
        /// in Palms mode set it.
        /// </summary>
        private PositionEx _favoredPosition;
        private bool _drawCreases = false;
        private bool _drawFingernails = true;

        /// <summary>
        /// Best position each hand reported on the last mouse move; each list holds at most that
        /// one position.
        /// </summary>
        private List<PositionEx> _mouseOnLeft = new List<PositionEx>();
        private List<PositionEx> _mouseOnRight = new List<PositionEx>();

        /// <summary>
        /// Side-less shapes accepted from hit tests, derived from _allowedNFPositions by
        /// UpdatePositionList.
        /// </summary>
        private List<PositionEx> _allowedPositions;
        /// <summary>
        /// Library positions enabled for the current mode. SetAllowedPositions fills it from the
        /// mode, and SetSelectorItems uses it to pick palm items.
        /// </summary>
        private List<Neurotec.Biometrics.NFPosition> _allowedNFPositions;
        #endregion

        #region public members

        /// <summary>
        /// Get or set finger hightlight color
        /// </summary>
        [Category("Appearance")]
        public Color HighlightedFingerColor
        {
            get
            {
                return _highlightFingerColor;
            }
            set
            {
                _highlightFingerColor = value;
            }
        }
        /// <summary>
        /// Get or set finger selected color
        /// </summary>
        [Category("Appearance")]
        public Color SelectedFingerColor
        {
            get
            {
                return _selectedFingerColor;
            }
            set
            {
                _selectedFingerColor = value;
            }
        }
        /// <summary>
        /// Get or set finger amputated color
        /// </summary>
        [Category("Appearance")]
        public Color AmputatedFingerColor
        {
            get
            {
                return _amputatedFingerColor;
            }
            set
            {
                _amputatedFingerColor = value;
            }
        }
        /// <summary>
        /// Get or set finger enrolled color
        /// </summary>
        [Category("Appearance")]
        public Color EnrolledFingerColor
        {
            get
            {
                return _enrolledFingerColor;
            }
            set
            {
                _enrolledFingerColor = value;
            }
        }
        /// <summary>
        /// Get or set draw creases
        /// </summary>
        [Category("Appearance")]
        public bool DrawCreases
        {
            get
            {
                return _drawCreases;
            }
            // Both hands refresh through their own setter; Invalidate also repaints this control.
            set
            {
                if (_drawCreases != value)
                {
                    _drawCreases = value;
                    leftHand.DrawCreases = value;
                    rightHand.DrawCreases = value;
                    Invalidate();
                }
            }
        }
        [Category("Appearance")]
        public bool DrawFingernails
        {
            get
            {
                return _drawFingernails;
            }
            set
            {
                if (value != _drawFingernails)
                {
                    _drawFingernails = value;
                    leftHand.DrawFingerNails = value;
                    rightHand.DrawFingerNails = value;
                }
            }
        }

        [Browsable(false)]
        public SelectorCtrlMode Mode
        {
            get
            {
                return _mode;
            }
            // Invalid values are ignored, and the order of the calls matters. SetAllowedPositions
            // fills _allowedNFPositions, UpdatePositionList derives the shape list from it, and
            // SetSelectorItems needs it to choose palm items. The collections are rebuilt, so
            // selections and records are lost and Finger objects obtained earlier are no longer in
            // them. The hands are cleared before RepaintFingers applies the new items.
            set
            {
                if (ModeIsValid(value))
                {
                    if (value != _mode)
                    {
                        _mode = value;
                        SetAllowedPositions(_mode);
                        UpdatePositionList();
                        SetSelectorItems(_mode);
                        leftHand.ClearPositions();
                        rightHand.ClearPositions();
                        RepaintFingers();
                    }
                }
            }
        }

        [Category("Behavior")]
        public bool DefaultMouseClicks
        {
            get
            {
                return _autoClicks;
            }
            set
            {
                if (_autoClicks != value)
                {
                    _autoClicks = value;
                }
            }
        }

        [Category("Behavior")]
        public bool DefaultMouseEnterLeave
        {
            get
            {
                return _mouseHighlight;
            }
            set
            {
                _mouseHighlight = value;
            }
        }

        [Browsable(false)]
        public FingerCollection Fingers
        {
            get
            {
                return _fingers;
            }
        }
        [Browsable(false)]
        public FingerCollection Slaps
        {
            get
            {
                return _slaps;
            }
        }
        [Browsable(false)]
        public FingerCollection Palms
        {
            get
            {
                return _palms;
            }
        }
        [Browsable(false)]
        public NFPosition[] SelectedPositions
        {
            // Collects selected items in the order fingers, slaps, palms. Only the categories
            // built for the current mode have entries, since SetSelectorItems leaves either the
            // palms or the fingers and slaps empty.
            get
            {
                List<NFPosition> res = new List<NFPosition>();
                foreach (Finger f in _fingers)
                {
                    if (f.Selected)
                    {
                        res.Add(f.Position);
                    }
                }
                foreach (Finger f in _slaps)
                {
                    if (f.Selected)
                    {
                        res.Add(f.Position);
                    }
                }
                foreach (Palm f in _palms)
                {
                    if (f.Selected)
                    {
                        res.Add(f.Position);
                    }
                }
                return res.ToArray();
            }
        }
        [Browsable(false)]
        public NFPosition[] SelectedNotEnrolled
        {
            // Same as SelectedPositions, but skips items already enrolled.
            get
            {
                List<NFPosition> res = new List<NFPosition>();
                foreach (Finger f in _fingers)
                {
                    if (f.Selected && !f.IsEnrolled)
                    {
                        res.Add(f.Position);
                    }
                }
                foreach (Finger f in _slaps)
                {
                    if (f.Selected && !f.IsEnrolled)
                    {
                        res.Add(f.Position);
                    }
                }
                foreach (Palm f in _palms)
                {
                    if (f.Selected && !f.IsEnrolled)
                    {
                        res.Add(f.Position);
                    }
                }
                return res.ToArray();
            }
        }
        [Browsable(false)]
        public Finger[] SelectedFingers
        {
            get
            {
                List<Finger> res = new List<Finger>();
                foreach (Finger f in _fingers)
                {
                    if (f.Selected)
                    {
                        res.Add(f);
                    }
                }
                foreach (Finger f in _slaps)
                {
                    if (f.Selected)
                    {
                        res.Add(f);
                    }
                }
                foreach (Palm f in _palms)
                {
                    if (f.Selected)
                    {
                        res.Add(f);
                    }
                }
                return res.ToArray();
            }
        }

		[Browsable(false)]
		public FingerRecord[] EnrolledFingerRecords
		{
			// Returns the Record of every item that has one, selected or not, in the same category
			// order.
			get
			{
				List<FingerRecord> res = new List<FingerRecord>();
				foreach (Finger f in _fingers)
				{
					if (f.Record != null)
					{
						res.Add(f.Record);
					}
				}
				foreach (Finger f in _slaps)
				{
					if (f.Record != null)
					{
						res.Add(f.Record);
					}
				}
				foreach (Palm f in _palms)
				{
					if (f.Record != null)
					{
						res.Add(f.Record);
					}
				}
				return res.ToArray();
			}
		}
        #endregion

        #region events
        /// <summary>
        /// Raised for the best position under the mouse. Enter fires on every mouse move over a
        /// position, not only when the position changes.
        /// </summary>
        [Category("FingerSelector")]
        public event EventHandler<FingerEvent> PositionMouseClick;
        [Category("FingerSelector")]
        public event EventHandler<FingerEvent> PositionMouseEnter;
        [Category("FingerSelector")]
        public event EventHandler<FingerEvent> PositionMouseExit;
        #endregion

        #region public methods

        /// <summary>
        /// Works only in Palms mode and is ignored otherwise. The list is replaced, keeping only
        /// positions the library reports as palm positions, and null leaves none allowed.
        /// Rebuilding the palm items drops their selections and records, and no repaint happens
        /// here.
        /// </summary>
        public void SetAllowedPalmPositions(IEnumerable<NFPosition> positions)
        {
            if (_mode == SelectorCtrlMode.Palms)
            {
                _allowedNFPositions.Clear();
                if (positions != null)
                {
                    foreach (NFPosition pos in positions)
                    {
                        if (Neurotec.Biometrics.NBiometricTypes.IsPositionPalm(pos))
                        {
                            _allowedNFPositions.Add(pos);
                        }
                    }
                }
                SetSelectorItems(_mode);
                UpdatePositionList();
            }
        }

        /// <summary>
        /// Copy of the allowed palm positions in Palms mode, null in any other mode.
        /// </summary>
        public IEnumerable<NFPosition> GetAllowedPalmPositions()
        {
            if (_mode == SelectorCtrlMode.Palms)
            {
                return _allowedNFPositions.ToArray();
            }
            else
            {
                return null;
            }
        }

        public static bool ModeIsValid(SelectorCtrlMode mode)
        {
            switch (mode)
            {
                case SelectorCtrlMode.Fingers:
                case SelectorCtrlMode.Slaps:
                case SelectorCtrlMode.All:
                case SelectorCtrlMode.AllSeparateThumbs:
                case SelectorCtrlMode.SlapsSeparateThumbs:
                case SelectorCtrlMode.Palms:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Between BeginHandsUpdate and EndHandsUpdate no FillPosition call refreshes a hand.
        /// FireEvents is false on every item while the loop runs, and RepaintFingers then applies
        /// the new state.
        /// </summary>
        public void SelectAllFingers(bool select)
        {
            BeginHandsUpdate();
            FireFingersEvents(false);
            foreach (Finger f in _fingers)
            {
                f.Selected = select;
            }
            FireFingersEvents(true);
            EndHandsUpdate();
            RepaintFingers();
        }

        public void SelectAllSlaps(bool select)
        {
            BeginHandsUpdate();
            FireFingersEvents(false);
            foreach (Finger f in _slaps)
            {
                f.Selected = select;
            }
            FireFingersEvents(true);
            EndHandsUpdate();
            RepaintFingers();
        }

        /// <summary>
        /// Amputated single fingers keep their highlight; slap and palm items are always cleared.
        /// </summary>
        public void ClearHighlights()
        {
            BeginHandsUpdate();
            FireFingersEvents(false);
            foreach (Finger f in _fingers)
            {
                if (!f.Amputated)
                {
                    f.Highlight = false;
                }
            }
            foreach (Finger f in _slaps)
            {
                f.Highlight = false;
            }
            foreach (Palm f in _palms)
            {
                f.Highlight = false;
            }
            FireFingersEvents(true);
            EndHandsUpdate();
            RepaintFingers();
        }

        public void ClearFingers()
        {
            BeginHandsUpdate();
            FireFingersEvents(false);
            foreach (Finger f in _fingers)
            {
                f.Record = null;
                f.Selected = false;
            }
            // ClearHighlights runs its own event toggle and repaint, so FireEvents is already true
            // before the final FireFingersEvents(true). It runs after the loop, so the loop itself
            // still runs with events off.
            ClearHighlights();
            FireFingersEvents(true);
            EndHandsUpdate();
            RepaintFingers();
        }

        public void ClearSlaps()
        {
            BeginHandsUpdate();
            FireFingersEvents(false);
            foreach (Finger f in _slaps)
            {
                f.Record = null;
                f.Selected = false;
            }
            ClearHighlights();
            FireFingersEvents(true);
            EndHandsUpdate();
            RepaintFingers();
        }

        public void ClearPalms()
        {
            BeginHandsUpdate();
            FireFingersEvents(false);
            foreach (Palm f in _palms)
            {
                f.Record = null;
                f.Selected = false;
            }
            // No RepaintFingers call follows here, because the nested ClearHighlights already
            // repaints after the palm loop.
            ClearHighlights();
            FireFingersEvents(true);
            EndHandsUpdate();
        }

        public void Clear()
        {
            // The outer update keeps the count above zero through the three nested clears, so each
            // hand refreshes once, at the final EndHandsUpdate.
            BeginHandsUpdate();
            ClearFingers();
            ClearSlaps();
            ClearPalms();
            EndHandsUpdate();
        }

        /// <summary>
        /// Removes records from every item but keeps selections and highlights.
        /// </summary>
        public void ClearRecords()
        {
            BeginHandsUpdate();
            FireFingersEvents(false);
            foreach (Finger f in _fingers)
            {
                f.Record = null;
            }
            foreach (Finger f in _slaps)
            {
                f.Record = null;
            }
            foreach (Palm f in _palms)
            {
                f.Record = null;
            }
            FireFingersEvents(true);
            EndHandsUpdate();
            RepaintFingers();
        }

        #endregion

        #region private methods

        /// <summary>
        /// Splits the width in two halves and centers each label under its half. Example: width 300
        /// gives w = 148. The left label (width 71) then sits at (148 - 71) / 2 = 38, and the right
        /// label (width 82) at (148 - 82) / 2 + 150 = 183.
        /// </summary>
        private void FingerSelector_SizeChanged(object sender, EventArgs e)
        {
            int w = Width / 2 - 2;
            splitContainer.SplitterDistance = w;
            int p1width = labelLeftHand.Width;
            int p2width = labelRightHand.Width;

            int center = (w - p1width) / 2;
            labelLeftHand.Left = center;

            center = (w - p2width) / 2 + w + 2;
            labelRightHand.Left = center;
        }

        /// <summary>
        /// Paired with EndHandsUpdate; every call must be balanced, or the hands stop refreshing.
        /// </summary>
        private void BeginHandsUpdate()
        {
            leftHand.BeginUpdate();
            rightHand.BeginUpdate();
        }

        private void EndHandsUpdate()
        {
            leftHand.EndUpdate();
            rightHand.EndUpdate();
        }

        /// <summary>
        /// For current mode and positions updates item list
        /// </summary>
        private void UpdatePositionList()
        {
            // Rebuilds the shape list: each allowed library position is mapped side-less, Unknown
            // results are dropped, and left/right pairs collapse into one entry. Example:
            // SlapsPositions gives FourFingers once and Thumb, the latter through the PlainThumbs
            // special case.
            _allowedPositions.Clear();
            foreach (NFPosition pos in _allowedNFPositions)
            {
                PositionEx p = HandComponent.ParsePosition(pos);
                if ((p != PositionEx.Unknown) && !_allowedPositions.Contains(p))
                {
                    _allowedPositions.Add(p);
                }
            }


            // When the mode includes slaps, any allowed thumb also enables the slap-layer thumb
            // shape ThumbEx, because ParsePosition(NFPosition) never produces Ex values.
            if ((_mode & SelectorCtrlMode.Slaps) == SelectorCtrlMode.Slaps)
            {
                if (_allowedNFPositions.Contains(NFPosition.LeftThumb) ||
                    _allowedNFPositions.Contains(NFPosition.RightThumb) ||
                    _allowedNFPositions.Contains(NFPosition.PlainThumbs))
                {
                    _allowedPositions.Add(PositionEx.ThumbEx);
                }
            }
        }

        /// <summary>
        /// Builds the library list from the mode bits. The separate-thumbs slap list takes
        /// precedence, so the two slap lists are never both added.
        /// </summary>
        private void SetAllowedPositions(SelectorCtrlMode mode)
        {
            _allowedNFPositions.Clear();
            if ((mode & SelectorCtrlMode.Fingers) == SelectorCtrlMode.Fingers)
            {                
                _allowedNFPositions.AddRange(FingerPositions);
            }
            if ((mode & SelectorCtrlMode.Palms) == SelectorCtrlMode.Palms)
            {
                _allowedNFPositions.AddRange(PalmPositions);
            }
            if ((mode & SelectorCtrlMode.SlapsSeparateThumbs) == SelectorCtrlMode.SlapsSeparateThumbs)
            {
                _allowedNFPositions.AddRange(Slaps2ThumbsPositions);
            }
            else if ((mode & SelectorCtrlMode.Slaps) == SelectorCtrlMode.Slaps)
            {
                _allowedNFPositions.AddRange(SlapsPositions);
            }
        }

        /// <summary>
        /// For current mode updates fingers collection
        /// </summary>
        /// <param name="mode">What finger collection to collect</param>
        private void SetSelectorItems(SelectorCtrlMode mode)
        {
            // All three collections are emptied. In Palms mode only palm items are created; in
            // every other mode all ten fingers and the slap items are created, whatever the slap
            // or finger bits say. FillFinger later decides by mode which of them are drawn.
            _fingers.Clear();
            _palms.Clear();
            _slaps.Clear();
            if ((mode & SelectorCtrlMode.Palms) == SelectorCtrlMode.Palms)
            {
                // Palms follow the PalmPositions order, restricted to the allowed list, so that
                // list must be filled first.
                foreach (NFPosition p in PalmPositions)
                {
                    if (_allowedNFPositions.Contains(p))
                    {
                        Palm finger = new Palm(p);
                        finger.OnChange += finger_OnChange;
                        _palms.AddInternal(finger);
                    }
                }
            }
            else
            {
                foreach (NFPosition p in FingerPositions)
                {
                    Finger finger = new Finger(p);
                    finger.OnChange += finger_OnChange;
                    _fingers.AddInternal(finger);
                }
                {
                    // Four-finger slaps are always MultiFinger items. Thumbs become plain Finger
                    // items when taken separately; otherwise PlainThumbs is a MultiFinger too.
                    // Every item reports changes to finger_OnChange.
                    NFPosition[] positions = ((mode & SelectorCtrlMode.SeparateThumbs) == SelectorCtrlMode.SeparateThumbs) ? Slaps2ThumbsPositions : SlapsPositions;
                    foreach (NFPosition p in positions)
                    {
                        Finger f = null;
                        if (p == NFPosition.LeftThumb || p == NFPosition.RightThumb)
                        {
                            f = new Finger(p);
                        }
                        else
                        {
                            f = new MultiFinger(p);
                        }
                        f.OnChange += finger_OnChange;
                        _slaps.AddInternal(f);
                    }
                }
            }
        }

        /// <summary>
        /// Sets FireEvents on every item of all three collections.
        /// </summary>
        private void FireFingersEvents(bool fire)
        {
            foreach (Finger f in _fingers)
            {
                f.FireEvents = fire;
            }
            foreach (Finger f in _slaps)
            {
                f.FireEvents = fire;
            }
            foreach (Palm f in _palms)
            {
                f.FireEvents = fire;
            }
        }

        /// <summary>
        /// Fills every item's shapes inside one update, so each hand refreshes once. The finally
        /// block keeps the update count balanced if a fill throws, for example KeyNotFoundException
        /// for a shape missing from the markup.
        /// </summary>
        private void RepaintFingers()
        {
            BeginHandsUpdate();
            try
            {
                foreach (Finger f in _fingers)
                {
                    FillFinger(f);
                }
                foreach (Finger f in _slaps)
                {
                    FillFinger(f);
                }
                foreach (Finger f in _palms)
                {
                    FillFinger(f);
                }
            }
            finally
            {
                EndHandsUpdate();
            }
        }

        /// <summary>
        /// Keeps slap items and single fingers consistent after an item changes, then repaints.
        /// Mirrored changes are made while FireEvents is false on every item, and it is turned back
        /// on before the repaint. The outer update holds back hand refreshes until the end.
        /// </summary>
        private void finger_OnChange(object sender, StateArgs e)
        {
            BeginHandsUpdate();
            try
            {
                Finger f = sender as Finger;
                bool isSlap = (f.Owner == _slaps);

                FireFingersEvents(false);

                // A slap's highlight is passed to the fingers it covers: each inner finger of a
                // MultiFinger, or the matching finger for a separate thumb. Highlight changes of
                // single fingers are not passed up.
                if (e.State == State.Higlight)
                {
                    if (isSlap)
                    {
                        if (f is MultiFinger)
                        {
                            MultiFinger fr = f as MultiFinger;
                            foreach (NFPosition p in fr.InnerFingers)
                            {
                                Finger cur = _fingers[p];
                                if (cur != null)
                                {
                                    cur.Highlight = f.Highlight;
                                }
                            }
                        }
                        else
                        {
                            _fingers[f.Position].Highlight = f.Highlight;
                        }
                    }
                }
                else if ((e.State == State.Amputated) || (e.State == State.NotAmputated))
                {
                    // Amputation flows both ways. From a slap, a separate thumb sets its finger,
                    // and a MultiFinger copies every inner finger's state from its own entries.
                    // From a finger, the covering slap item from GetSlapItem is updated, either
                    // directly or through the MultiFinger entry for that position.
                    bool amputated = e.State == State.Amputated;
                    NFPosition position = f.Position;
                    if (isSlap)
                    {
                        if (f.IsSingleFinger)
                        {
                            _fingers[position].Amputated = amputated;
                        }
                        else
                        {
                            MultiFinger fr = f as MultiFinger;
                            foreach (NFPosition p in fr.InnerFingers)
                            {
                                _fingers[p].Amputated = fr[p].Amputated;
                            }
                        }
                    }
                    else
                    {
                        Finger slapItem = GetSlapItem(f.Position);
                        if (slapItem.IsSingleFinger)
                        {
                            slapItem.Amputated = amputated;
                        }
                        else
                        {
                            ((MultiFinger)slapItem)[position].Amputated = amputated;
                        }
                    }
                }

                FireFingersEvents(true);
                RepaintFingers();
            }
            finally
            {
                EndHandsUpdate();
            }
        }

        /// <summary>
        /// The priority is amputated, then highlighted, then enrolled, then selected. For example,
        /// a highlighted amputated finger shows the amputated color, and a selected enrolled finger
        /// the enrolled color. With none of them set, fill is false and the returned color is not
        /// drawn.
        /// </summary>
        private Color GetFillColor(Finger finger, out bool fill)
        {
            fill = true;
            if (finger.Amputated)
            {
                return _amputatedFingerColor;
            }
            if (finger.Highlight)
            {
                return _highlightFingerColor;
            }
            else if (finger.IsEnrolled)
            {
                return _enrolledFingerColor;
            }
            else if (finger.Selected)
            {
                return _selectedFingerColor;
            }
            fill = false;
            return Color.AliceBlue;
        }

        /// <summary>
        /// Positions the library does not report as left, including side-less ones, go to the right
        /// hand.
        /// </summary>
        private HandComponent GetHand(NFPosition position)
        {
            if (NBiometricTypes.IsPositionLeft(position))
            {
                return leftHand;
            }
            else
            {
                return rightHand;
            }
        }

        /// <summary>
        /// Finds the item behind a shape on a given hand, or null. The shape is first turned into a
        /// sided library position; palm shapes are looked up in _palms, slap shapes in _slaps and
        /// all others in _fingers. A slap thumb maps to the combined PlainThumbs item unless thumbs
        /// are separate. Slap-layer single fingers such as IndexFingerEx become a position like
        /// LeftIndexFinger, which _slaps does not contain, so they yield null.
        /// </summary>
        private Finger GetFinger(HandComponent hand, PositionEx position)
        {
            NFPosition pos = hand.ParsePosition(position);
            if (HandComponent.PositionIsPalm(position))
            {
                return _palms[pos];
            }
            else if (HandComponent.PositionIsSlap(position))
            {
                if (position == PositionEx.ThumbEx &&
                    (_mode & SelectorCtrlMode.SeparateThumbs) != SelectorCtrlMode.SeparateThumbs)
                {
                    return _slaps[NFPosition.PlainThumbs];
                }
                else
                {
                    return _slaps[pos];
                }
            }
            else // then its finger :)
            {
                return _fingers[pos];
            }
        }

        /// <summary>
        /// Chooses best fitting position from list
        /// </summary>
        private PositionEx ChooseBestFit(List<PositionEx> positions)
        {
            // With no hits the result is Unknown. When the mode includes fingers, the first
            // single-finger shape wins over slap and palm shapes hit at the same point. Otherwise
            // the first hit wins, which in Palms mode is the front of the SortPalmPositions order.
            if (positions.Count == 0)
            {
                return PositionEx.Unknown;
            }
            if ((_mode & SelectorCtrlMode.Fingers) == SelectorCtrlMode.Fingers)
            {
                foreach (PositionEx pos in positions)
                {
                    if (HandComponent.PositionIsFingerprint(pos))
                    {
                        return pos;
                    }
                }
            }
            return positions[0];
        }

        private bool IsPositionEx(PositionEx pos)
        {
            return
                pos == PositionEx.ThumbEx ||
                pos == PositionEx.RingFingerEx ||
                pos == PositionEx.MiddleFingerEx ||
                pos == PositionEx.LittleFingerEx ||
                pos == PositionEx.IndexFingerEx;
        }
        /// <summary>
        /// Orders palm hits by a fixed priority, drops anything else, then rotates the list until
        /// _favoredPosition comes first, if it was hit. Example: hits FullPalm, Thenar, LowerPalm
        /// sort to Thenar, LowerPalm, FullPalm. With LowerPalm favored they become LowerPalm,
        /// FullPalm, Thenar. The loop ends because the favored value is known to be in the list.
        /// </summary>
        private void SortPalmPositions(ref List<PositionEx> hit)
        {
            List<PositionEx> sorted = new List<PositionEx>();
            if (hit.Contains(PositionEx.Interdigital))
            {
                sorted.Add(PositionEx.Interdigital);
            }
            if (hit.Contains(PositionEx.Thenar))
            {
                sorted.Add(PositionEx.Thenar);
            }
            if (hit.Contains(PositionEx.Hypothenar))
            {
                sorted.Add(PositionEx.Hypothenar);
            }
            if (hit.Contains(PositionEx.LowerPalm))
            {
                sorted.Add(PositionEx.LowerPalm);
            }
            if (hit.Contains(PositionEx.UpperPalm))
            {
                sorted.Add(PositionEx.UpperPalm);
            }
            if (hit.Contains(PositionEx.FullPalm))
            {
                sorted.Add(PositionEx.FullPalm);
            }
            if ((_favoredPosition != PositionEx.Unknown) && sorted.Contains(_favoredPosition))
            {
                while (_favoredPosition != sorted[0])
                {
                    sorted.Add(sorted[0]);
                    sorted.RemoveAt(0);
                }
            }
            hit = sorted;
        }

        /// <summary>
        /// Splits positions against the previous move. Exited positions are in previous but not in
        /// hit, and entered ones are in hit but not in previous. Other holds the hit positions
        /// found in both lists. Example: previous [UpperPalm] and hit [LowerPalm, UpperPalm] give
        /// entered [LowerPalm], exited [] and other [UpperPalm].
        /// </summary>
        private void SortPositions(List<PositionEx> hit, List<PositionEx> previous, out List<PositionEx> entered, out List<PositionEx> exited, out List<PositionEx> other)
        {
            exited = new List<PositionEx>();
            foreach (PositionEx pos in previous)
            {
                if (!hit.Contains(pos))
                {
                    exited.Add(pos);
                }
            }
            entered = new List<PositionEx>();
            foreach (PositionEx pos in hit)
            {
                if (!previous.Contains(pos))
                {
                    entered.Add(pos);
                }
            }
            other = new List<PositionEx>();
            foreach (PositionEx pos in hit)
            {
                if (!entered.Contains(pos) && !exited.Contains(pos))
                {
                    other.Add(pos);
                }
            }
        }

        /// <summary>
        /// Returns positions, which is allowed in current mode (_allowedPositions).
        /// </summary>
        /// <param name="hit">Positions from list to filter</param>
        /// <param name="filterEx">Do or not filter PositionEx positions (positions if form LeftMiddleFingerEx for exmple)</param>
        private List<PositionEx> FilterPositions(List<PositionEx> hit, bool filterEx)
        {
            // Keeps the order of hit, which ChooseBestFit and SortPalmPositions rely on.
            List<PositionEx> res = new List<PositionEx>();
            foreach (PositionEx pos in hit)
            {
                if (_allowedPositions.Contains(pos))
                {
                    if (!filterEx || !IsPositionEx(pos))
                    {
                        res.Add(pos);
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Amputated and enrolled items are not highlighted; since highlight outranks enrolled in
        /// GetFillColor, this keeps enrolled items in their enrolled color. The enter event is
        /// raised for any item found, and null results are ignored.
        /// </summary>
        private void FingerMouseEnter(PositionEx position, HandComponent hand)
        {
            if (_mouseHighlight)
            {
                Finger hit = GetFinger(hand, position);
                if ((hit != null) && !(hit.Amputated || hit.IsEnrolled))
                {
                    hit.Highlight = true;
                }
            }
            if (PositionMouseEnter != null)
            {
                Finger e = GetFinger(hand, position);
                if (e != null)
                {
                    PositionMouseEnter(this, new FingerEvent(e, null));
                }
            }
        }
        /// <summary>
        /// After the highlight is cleared, a single finger whose covering slap is still highlighted
        /// gets its highlight back. Leaving a finger inside a highlighted slap therefore keeps the
        /// slap's look.
        /// </summary>
        private void FingerMouseExit(PositionEx position, HandComponent hand)
        {
            if (_mouseHighlight)
            {
                Finger hit = GetFinger(hand, position);
                if (hit != null)
                {
                    hit.Highlight = false;
                }
                if (hit != null && hit.Owner == _fingers)
                {
                    Finger slap = GetSlapItem(hit.Position);
                    if (slap.Highlight)
                    {
                        hit.Highlight = true;
                    }
                }
            }
            if (PositionMouseExit != null)
            {
                Finger e = GetFinger(hand, position);
                if (e != null)
                {
                    PositionMouseExit(this, new FingerEvent(e, null));
                }
            }
        }

        /// <summary>
        /// Lists the other shapes under the cursor for the palm tooltip. Example: hits Thenar and
        /// LowerPalm with Thenar best give "This is also: LowerPalm, " followed by the right-click
        /// hint. With one hit or none, a single space is returned.
        /// </summary>
        private string GenerateTooltipMessage(List<PositionEx> hit, PositionEx bestFit)
        {
            if (hit.Count <= 1)
            {
                return " ";
            }
            string message = "This is also: ";
            foreach (PositionEx pos in hit)
            {
                if (pos != bestFit)
                {
                    message += pos + ", ";
                }
            }
            message += "\nClick right mouse button to show other position";
            return message;
        }

        /// <summary>
        /// Turns a hand-local point into this control's coordinates, 20 pixels down and right of
        /// the cursor. The left hand's own position is used, while the right hand uses the second
        /// panel's position within the splitter.
        /// </summary>
        private Point CalculateTooltipLocation(HandComponent hc, Point pnt)
        {
            if (hc == leftHand)
            {
                return new Point(pnt.X + hc.Left + 20, pnt.Y + hc.Top + 20);
            }
            else
            {
                return new Point(pnt.X + splitContainer.Panel2.Left + 20, pnt.Y + splitContainer.Panel2.Top + 20);
            }
        }

        /// <summary>
        /// Tracks what the pointer is over on one hand. Hits are filtered by the mode, palm hits
        /// are ordered, and one best position is chosen. The previous best gets an exit when it is
        /// no longer hit or no longer best. The new best gets an enter and becomes the only
        /// remembered position.
        /// </summary>
        private void HandComponent_MouseMove(object sender, MouseEventArgs e)
        {
            HandComponent hc = sender as HandComponent;
            List<PositionEx> prev = (hc == leftHand) ? _mouseOnLeft : _mouseOnRight;

            List<PositionEx> hit = hc.HitTest(e.Location);
            hit = FilterPositions(hit, false);
            if (_mode == SelectorCtrlMode.Palms)
            {
                SortPalmPositions(ref hit);
            }

            List<PositionEx> otherExited, entered, exited;

            SortPositions(hit, prev, out entered, out exited, out otherExited);

            PositionEx best = ChooseBestFit(hit);
            if (best != PositionEx.Unknown)
            {
                // The tooltip is shown only in Palms mode and only when the pointer has moved, so
                // it is not shown again for the same point.
                if ((_mode == SelectorCtrlMode.Palms) && (_mouseLocation != e.Location))
                {
                    string message = GenerateTooltipMessage(hit, best);
                    toolTip.ToolTipTitle = "Position: " + best;
                    toolTip.Show(message, this, CalculateTooltipLocation(hc, e.Location));
                    _mouseLocation = e.Location;
                }

                #region exit other positions

                // Positions still under the cursor but no longer the best are exited here. Those
                // no longer under it are exited below, whether or not anything is hit.
                foreach (PositionEx pos in otherExited)
                {
                    if (best != pos)
                    {
                        FingerMouseExit(pos, hc);
                    }
                }
                #endregion
            }
            else
            {
                toolTip.Hide(this);
            }
            #region exit left positions
            foreach (PositionEx pos in exited)
            {
                FingerMouseExit(pos, hc);
            }
            #endregion
            // prev is the list stored for this hand, so clearing and refilling it updates
            // _mouseOnLeft or _mouseOnRight in place.
            prev.Clear();
            if (best != PositionEx.Unknown)
            {

                FingerMouseEnter(best, hc);
                prev.Add(best);
            }
        }
        /// <summary>
        /// Chooses the best position as the move handler does, reports the click and, with
        /// DefaultMouseClicks on, changes selection.
        /// </summary>
        private void HandComponent_MouseDown(object sender, MouseEventArgs e)
        {
            HandComponent hc = sender as HandComponent;

            List<PositionEx> hit = hc.HitTest(e.Location);
            hit = FilterPositions(hit, false);
            if (_mode == SelectorCtrlMode.Palms)
            {
                SortPalmPositions(ref hit);
            }

            PositionEx best = ChooseBestFit(hit);

            if (best != PositionEx.Unknown)
            {
                Finger fr = GetFinger(hc, best);
                if (PositionMouseClick != null)
                {
                    if (fr != null)
                    {
                        // Event coordinates are converted from the hand to this control through
                        // screen coordinates.
                        Point clickPoint = PointToClient(hc.PointToScreen(e.Location));
                        MouseEventArgs evdata = new MouseEventArgs(e.Button, e.Clicks, clickPoint.X, clickPoint.Y, e.Delta);
                        // For a slap, the inner shape under the click is reported too. The checks
                        // run little, ring, middle, index, thumb, and each match overwrites the
                        // last, so where shapes overlap the later one wins. No match leaves
                        // Unknown.
                        if (fr is MultiFinger)
                        {
                            NFPosition pos = NFPosition.Unknown;
                            if (hc.HitTest(e.Location, PositionEx.LittleFingerEx))
                            {
                                pos = hc.ParsePosition(PositionEx.LittleFingerEx);
                            }
                            if (hc.HitTest(e.Location, PositionEx.RingFingerEx))
                            {
                                pos = hc.ParsePosition(PositionEx.RingFingerEx);
                            }
                            if (hc.HitTest(e.Location, PositionEx.MiddleFingerEx))
                            {
                                pos = hc.ParsePosition(PositionEx.MiddleFingerEx);
                            }
                            if (hc.HitTest(e.Location, PositionEx.IndexFingerEx))
                            {
                                pos = hc.ParsePosition(PositionEx.IndexFingerEx);
                            }
                            if (hc.HitTest(e.Location, PositionEx.ThumbEx))
                            {
                                pos = hc.ParsePosition(PositionEx.ThumbEx);
                            }
                            PositionMouseClick(this, new FingerEvent(fr, pos, evdata));
                        }
                        else
                        {
                            PositionMouseClick(this, new FingerEvent(fr, evdata));
                        }
                    }
                }
                if (_autoClicks)
                {
                    if (_mode == SelectorCtrlMode.Palms)
                    {
                        // A right click over overlapping palm shapes makes the second one favored,
                        // so SortPalmPositions rotates it to the front. Repeated right clicks
                        // cycle: Thenar, LowerPalm, FullPalm first becomes LowerPalm first, then
                        // FullPalm first. Selected palms are reported as clicked and all palms are
                        // cleared. The move handler then runs again to highlight the new best and
                        // show the tooltip, which the (-1, -1) location forces.
                        if (hit.Count > 1 && e.Button == System.Windows.Forms.MouseButtons.Right)
                        {
                            _favoredPosition = hit[1];
                            _mouseLocation = new Point(-1, -1);
                            if (PositionMouseClick != null)
                            {
                                Point clickPoint = PointToClient(hc.PointToScreen(e.Location));
                                MouseEventArgs evdata = new MouseEventArgs(e.Button, e.Clicks, clickPoint.X, clickPoint.Y, e.Delta);
                                foreach (Palm f in _palms)
                                {
                                    if (f.Selected)
                                    {
                                        PositionMouseClick(this, new FingerEvent(f, evdata));
                                    }
                                }
                            }
                            ClearPalms();
                            HandComponent_MouseMove(hc, e);
                        }
                        else
                        {
                            // Any other click first deselects every palm and then toggles the
                            // clicked one, so the clicked palm always ends up as the only selected
                            // one. Even an already selected palm is cleared and then toggled back
                            // on.
                            ClearPalms();
                            if (fr != null) fr.Selected = !fr.Selected;
                        }
                        return;
                    }
                    // Outside Palms mode a click toggles selection, except on amputated or
                    // enrolled items.
                    if (fr != null)
                    {
                        if (!(fr.Amputated || fr.IsEnrolled))
                        {
                            fr.Selected = !fr.Selected;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Simulates a move to (0, 0) so the previous best gets its exit; this relies on the hand's
        /// corner lying outside every allowed shape.
        /// </summary>
        private void HandComponent_MouseLeave(object sender, EventArgs e)
        {
            HandComponent_MouseMove(sender, new MouseEventArgs(MouseButtons.None, 0, 0, 0, 0));
        }

        /// <summary>
        /// Paints a slap item. Positions the library reports as both left and right fill ThumbEx on
        /// both hands; ParsePositionEx would give Unknown for PlainThumbs. Other positions fill
        /// their Ex shape on their own hand. For a MultiFinger the inner finger shapes are then
        /// unfilled and its MissingPositions painted in the amputated color; this order lets
        /// missing fingers override.
        /// </summary>
        private void FillFingerEx(Finger finger)
        {
            Color fillColor;
            bool fill;
            fillColor = GetFillColor(finger, out fill);
            HandComponent hand;
            PositionEx pos;
            if (NBiometricTypes.IsPositionLeftAndRight(finger.Position))
            {
                leftHand.FillPosition(PositionEx.ThumbEx, fill, fillColor);
                rightHand.FillPosition(PositionEx.ThumbEx, fill, fillColor);
            }
            else
            {
                hand = GetHand(finger.Position);
                pos = HandComponent.ParsePositionEx(finger.Position);
                hand.FillPosition(pos, fill, fillColor);
            }
            MultiFinger mf = finger as MultiFinger;
            if (mf != null)
            {
                bool isLeft;
                PositionEx position;
                foreach (NFPosition p in mf.InnerFingers)
                {
                    isLeft = NBiometricTypes.IsPositionLeft(p);
                    position = HandComponent.ParsePositionEx(p);
					// Thumb entries are skipped because their ThumbEx shapes were filled just
					// above for this item, and unfilling them would erase that fill.
					if (position == PositionEx.ThumbEx)
					{
						// don't fill another thumb
						continue;
					}
                    if (isLeft)
                    {
                        leftHand.FillPosition(position, false);
                    }
                    else
                    {
                        rightHand.FillPosition(position, false);
                    }
                }
                {
                    bool missingIsLeft;
                    PositionEx missingPosition;
                    if (finger.MissingPositions != null)
                    {
                        foreach (NFPosition p in finger.MissingPositions)
                        {
                            missingIsLeft = NBiometricTypes.IsPositionLeft(p);
                            missingPosition = HandComponent.ParsePositionEx(p);
                            if (missingIsLeft)
                            {
                                leftHand.FillPosition(missingPosition, true, AmputatedFingerColor);
                            }
                            else
                            {
                                rightHand.FillPosition(missingPosition, true, AmputatedFingerColor);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws an item only when its category is active in the current mode. Slap items go
        /// through FillFingerEx, while fingers and palms fill their side-less shape on their own
        /// hand. Example: LeftRingFinger fills RingFinger on leftHand.
        /// </summary>
        private void FillFinger(Finger finger)
        {
            if (((finger.Owner == _slaps) && ((_mode & SelectorCtrlMode.Slaps) == SelectorCtrlMode.Slaps)) ||
                ((finger.Owner == _fingers) && ((_mode & SelectorCtrlMode.Fingers) == SelectorCtrlMode.Fingers)) ||
                ((finger.Owner == _palms) && ((_mode & SelectorCtrlMode.Palms) == SelectorCtrlMode.Palms)))
            {
                Color fillColor;
                bool fill;
                fillColor = GetFillColor(finger, out fill);
                PositionEx pos;
                HandComponent component;
                if ((finger.Owner == _slaps) && ((_mode & SelectorCtrlMode.Slaps) == SelectorCtrlMode.Slaps))
                {
                    FillFingerEx(finger);
                }
                else
                {
                    {
                        pos = HandComponent.ParsePosition(finger.Position);
                        component = GetHand(finger.Position);
                        component.FillPosition(pos, fill, fillColor);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the slap item that covers a single position. A thumb maps to its own item when
        /// thumbs are separate and to PlainThumbs otherwise. Other left positions map to the left
        /// four-finger slap, and anything else to the right one. Returns null when _slaps lacks
        /// that entry, as in Palms mode where it is empty.
        /// </summary>
        private Finger GetSlapItem(NFPosition position)
        {
            if ((position == NFPosition.LeftThumb) || (position == NFPosition.RightThumb))
            {
                if ((_mode & SelectorCtrlMode.SeparateThumbs) == SelectorCtrlMode.SeparateThumbs)
                {
                    return _slaps[position];
                }
                else
                {
                    return _slaps[NFPosition.PlainThumbs];
                }
            }
            else if (NBiometricTypes.IsPositionLeft(position))
            {
                return _slaps[NFPosition.PlainLeftFourFingers];
            }
            else
            {
                return _slaps[NFPosition.PlainRightFourFingers];
            }
        }
        #endregion
    }
    #endregion
}
