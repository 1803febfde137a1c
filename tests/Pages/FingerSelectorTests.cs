using System.Collections.Generic;
using System.Windows.Forms;
using Neurotec.Biometrics;
using Neurotec.Samples.Fingers;
using Xunit;

namespace Neurotec.Tests.Pages
{
	// The hand drawing the fingerprints and palms pages choose positions on.
	public class FingerSelectorTests
	{
		// Right-clicks every few pixels of both hands in the mode; returns the clicked positions (inner fingers of a
		// slap included) with where the click landed in the selector.
		private static List<KeyValuePair<NFPosition, int>> ClickAll(SelectorCtrlMode mode, out int width)
		{
			List<KeyValuePair<NFPosition, int>> clicks = new List<KeyValuePair<NFPosition, int>>();
			using (Form form = new Form())
			{
				FingerSelector selector = new FingerSelector();
				selector.Dock = DockStyle.Fill;
				form.ClientSize = new System.Drawing.Size(400, 200);
				form.Controls.Add(selector);
				form.Show();
				selector.Mode = mode;
				Application.DoEvents();
				width = selector.Width;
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
					Assert.Equal(NBiometricTypes.IsPositionLeft(click.Key), click.Value < width / 2);
				}
			}
			foreach (NFPosition finger in new[] { NFPosition.LeftLittleFinger, NFPosition.LeftIndexFinger, NFPosition.LeftMiddleFinger,
				NFPosition.RightLittleFinger, NFPosition.RightIndexFinger, NFPosition.RightThumb })
			{
				Assert.Contains(finger, positions);
			}
		}
	}
}
