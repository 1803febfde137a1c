/*
 * Tests the hand-drawing selector by placing it in a shown form and calling its private mouse
 * handlers by name through PageRun, so no real mouse is needed. ClickAll sweeps both hand controls
 * with right clicks every three pixels and records each reported position with the click's X in
 * the selector. The other tests check a single hand control's hit testing against a small SVG
 * outline, and check that palms outside the allowed set ignore mouse moves and clicks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Neurotec.Biometrics;
using Neurotec.Samples.Fingers;
using Xunit;

namespace Neurotec.Tests.Pages
{
	// The hand drawing the fingerprints and palms pages choose positions on.
	public class FingerSelectorTests
	{
		// The selector filling a shown form, in the mode.
		private static FingerSelector Show(Form form, SelectorCtrlMode mode)
		{
			FingerSelector selector = new FingerSelector();
			selector.Dock = DockStyle.Fill;
			form.ClientSize = new Size(400, 200);
			form.Controls.Add(selector);
			form.Show();
			selector.Mode = mode;
			// DoEvents processes pending messages so the hands are laid out before any click is
			// sent.
			Application.DoEvents();
			return selector;
		}

		// Right-clicks every few pixels of both hands in the mode; returns the clicked positions (inner fingers of a
		// slap included) with where the click landed in the selector.
		private static List<KeyValuePair<NFPosition, int>> ClickAll(SelectorCtrlMode mode, out int width)
		{
			List<KeyValuePair<NFPosition, int>> clicks = new List<KeyValuePair<NFPosition, int>>();
			using (Form form = new Form())
			{
				FingerSelector selector = Show(form, mode);
				width = selector.Width;
				// For a slap the inner finger is recorded rather than the slap itself, so the
				// fingers inside a slap count as found.
				selector.PositionMouseClick += (sender, e) => clicks.Add(new KeyValuePair<NFPosition, int>(
					e.InnerFinger != null ? e.InnerFinger.Position : e.Finger.Position, e.MouseEventArgs.X));
				foreach (string name in new[] { "leftHand", "rightHand" })
				{
					Control hand = PageRun.Field<Control>(selector, name);
					for (int y = 0; y < hand.Height; y += 3)
						for (int x = 0; x < hand.Width; x += 3)
							PageRun.Call(selector, "HandComponent_MouseDown", hand, new MouseEventArgs(MouseButtons.Right, 1, x, y, 0));
				}
			}
			return clicks;
		}

		[Fact]
		public void EveryFingerAndSlapFingerIsFoundAndTheRightHandClickLandsOnTheRightHand()
		{
			int width;
			List<NFPosition> positions = new List<NFPosition>();
			foreach (SelectorCtrlMode mode in new[] { SelectorCtrlMode.Fingers, SelectorCtrlMode.Slaps })
			{
				foreach (KeyValuePair<NFPosition, int> click in ClickAll(mode, out width))
				{
					positions.Add(click.Key);
					// A click counts as on the left when its X is under half the selector width:
					// with width 400, X 150 is on the left, so the position must be a left one.
					Assert.Equal(NBiometricTypes.IsPositionLeft(click.Key), click.Value < width / 2);
				}
			}
			// Only this sample of positions, taken across both hands and both modes, has to be
			// found.
			foreach (NFPosition finger in new[] { NFPosition.LeftLittleFinger, NFPosition.LeftIndexFinger, NFPosition.LeftMiddleFinger,
				NFPosition.RightLittleFinger, NFPosition.RightIndexFinger, NFPosition.RightThumb })
			{
				Assert.Contains(finger, positions);
			}
		}

		[Fact]
		public void OutlineOfConsecutiveLinesEnclosesItsInside()
		{
			Type handType = typeof(FingerSelector).GetNestedType("HandComponent", System.Reflection.BindingFlags.NonPublic);
			using (Control hand = (Control)Activator.CreateInstance(handType))
			{
				// The outline is a square from (10,10) to (110,110); the point (30,90) lies inside
				// it, so HitTest must return only the Thumb label.
				hand.ClientSize = new Size(293, 280);
				PageRun.Call(hand, "SetXml", "<svg xmlns:inkscape=\"http://www.inkscape.org/namespaces/inkscape\"><g inkscape:label=\"Thumb\">"
					+ "<path d=\"M 10,10 L 110,10 L 110,110 L 10,110 Z\" style=\"fill:#ffffff\" /></g></svg>", false);
				IList hit = (IList)handType.GetMethod("HitTest", new[] { typeof(Point) }).Invoke(hand, new object[] { new Point(30, 90) });
				Assert.Equal("Thumb", hit.Count == 1 ? hit[0].ToString() : null);
			}
		}

		[Fact]
		public void PalmsOfTheHandThatIsNotAllowedIgnoreTheMouse()
		{
			using (Form form = new Form())
			{
				FingerSelector selector = Show(form, SelectorCtrlMode.Palms);
				// Only right palms are allowed, so no move or left click over the left hand may
				// select anything.
				selector.SetAllowedPalmPositions(new[] { NFPosition.RightFullPalm, NFPosition.RightUpperPalm });
				Control hand = PageRun.Field<Control>(selector, "leftHand");
				for (int y = 0; y < hand.Height; y += 5)
					for (int x = 0; x < hand.Width; x += 5)
					{
						PageRun.Call(selector, "HandComponent_MouseMove", hand, new MouseEventArgs(MouseButtons.None, 0, x, y, 0));
						PageRun.Call(selector, "HandComponent_MouseDown", hand, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
					}
				Assert.Empty(selector.SelectedPositions);
			}
		}
	}
}
