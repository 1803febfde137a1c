/*
 * Drives the fingerprints capture page through opening files, scanner capture and slap extraction,
 * reading its private controls and state by name through PageRun. The constructor gives each test
 * a temporary folder and an enrolling, local-store wizard state. Dispose clears the scanner folder
 * variable, the wizard's templates and the folder. Slap tests call the page's extraction and
 * record building directly instead of going through a device.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Neurotec.Biometrics;
using Neurotec.Biometrics.Gui;
using Neurotec.Images;
using Neurotec.Samples;
using Neurotec.Samples.Common;
using Neurotec.Samples.Fingers;
using Xunit;
using SampleDevices = Neurotec.Samples.Devices;

namespace Neurotec.Tests.Pages
{
	public class AddFingerprintsPageTests : IDisposable
	{
		private readonly string _folder = Path.Combine(Path.GetTempPath(), "fingers-" + Guid.NewGuid().ToString("N"));

		public AddFingerprintsPageTests()
		{
			Directory.CreateDirectory(_folder);
			WizardData.Scenario = WizardScenario.Enroll;
			WizardData.UseLocalDb = true;
			WizardData.CancelButtonWizardPage = "";
		}

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("FINGER_SCANNER_DIR", null);
			WizardData.ClearNewTemplates();
			WizardData.ClearData();
			Directory.Delete(_folder, true);
		}

		private string Image(Bitmap bitmap, string name)
		{
			return TestImages.Save(bitmap, _folder, name);
		}

		private static FingerRecordList List(AddFingerprintsPage page)
		{
			return PageRun.Field<FingerRecordList>(page, "enrolledFingers");
		}

		/// <summary>
		/// The field is typed as object here, so the Current property is read by reflection without
		/// the test naming the list's type.
		/// </summary>
		private static Finger Current(AddFingerprintsPage page)
		{
			object scanList = PageRun.Field<object>(page, "_unscanned");
			return (Finger)scanList.GetType().GetProperty("Current").GetValue(scanList, null);
		}

		/// <summary>
		/// Selects the item whose text equals name; if none matches, the check at the end fails the
		/// test.
		/// </summary>
		private static void SelectScenario(AddFingerprintsPage page, string name)
		{
			ComboBox scenarios = PageRun.Field<ComboBox>(page, "cbScenario");
			foreach (object item in scenarios.Items)
			{
				if (item.ToString() == name)
					scenarios.SelectedItem = item;
			}
			Assert.Equal(name, scenarios.SelectedItem.ToString());
		}

		[Fact]
		public void ImagesOpenedForFingersAreListedViewedSavedRemovedAndPutIntoTheTemplate()
		{
			string finger1 = Image(TestImages.Fingerprint(1), "finger1.png");
			string finger2 = Image(TestImages.Fingerprint(2), "finger2.png");
			string finger3 = Image(TestImages.Fingerprint(3), "finger3.png");
			string blank = Image(TestImages.Blank(200, 200), "blank.png");
			string saved = Path.Combine(_folder, "saved.png");
			AddFingerprintsPage page = new AddFingerprintsPage();
			SummaryPage summary = new SummaryPage();
			PageRun run = PageRun.Run((r, wizard) =>
			{
				PageRun.Field<RadioButton>(page, "rbFiles").Checked = true;
				Button open = PageRun.Field<Button>(page, "btnLoadImage");
				FileDialog openDialog = PageRun.Field<FileDialog>(page, "openFileDialog");
				// The first file goes to the finger the page expects next, which is recorded
				// before the click.
				NFPosition first = Current(page).Position;
				r.ClickWithFile(open, openDialog, finger1);
				Assert.Equal(1, List(page).RecordCount);
				Assert.Equal(first, List(page).Records[0].Template.Position);

				// Answering No to the duplicate prompt must leave the list at one record.
				r.Answer = DialogResult.No;
				r.ClickWithFile(open, openDialog, finger1);
				Assert.Contains("Template already contains this finger, use it anyway?", r.Messages);
				Assert.Equal(1, List(page).RecordCount);

				// A blank image yields too few minutiae, so the last message reports it and
				// nothing is added.
				r.ClickWithFile(open, openDialog, blank);
				Assert.Contains("too few minutiae", r.Messages[r.Messages.Count - 1]);
				Assert.Equal(1, List(page).RecordCount);

				// The page's own Next button moves to another finger; the wizard's Next is clicked
				// separately at the end.
				PageRun.Click(page, "btnNext");
				NFPosition second = Current(page).Position;
				Assert.NotEqual(first, second);
				r.ClickWithFile(open, openDialog, finger2);
				Assert.Equal(second, List(page).Records[1].Template.Position);

				// In the PlainFinger scenario an opened image is not tied to a finger, so its
				// position is Unknown.
				SelectScenario(page, "PlainFinger");
				r.ClickWithFile(open, openDialog, finger3);
				Assert.Equal(NFPosition.Unknown, List(page).Records[2].Template.Position);

				// Selecting a record shows its template in the view, whose zoom and shown image
				// follow the slider and the Original check box.
				List(page).SelectedIndex = 0;
				NFView view = PageRun.Field<NFView>(page, "_nfView");
				Assert.Same(List(page).Records[0].Template, view.Template);
				PageRun.Field<HorizontalZoomSlider>(page, "zoomSlider").ZoomValue = 2;
				Assert.Equal(2f, view.Zoom);
				PageRun.Field<CheckBox>(page, "cbOriginal").Checked = false;
				Assert.Equal(ShownImage.Result, view.ShownImage);
				r.ClickWithFile(PageRun.Field<Button>(page, "btnSaveImage"), PageRun.Field<FileDialog>(page, "saveFileDialog"), saved);
				using (Bitmap image = new Bitmap(saved))
					Assert.Equal(300, image.Height);

				// Record 0 is still selected, so Remove drops the first finger and the template
				// ends up with the second finger and then the Unknown one.
				PageRun.Click(List(page), "btnRemove");
				Assert.Equal(2, List(page).RecordCount);
				PageRun.Click(wizard, "btnNext");
				Assert.Same(summary, wizard.GetCurrentPage());
				Assert.Equal(new[] { second, NFPosition.Unknown }, WizardData.Fingers.ConvertAll(f => f.Template.Position).ToArray());
			}, page, summary);
		}

		/// <summary>
		/// Points the finger scanner at folder through FINGER_SCANNER_DIR, then waits until it is
		/// the only finger scanner listed and its name ends with the folder name in parentheses.
		/// </summary>
		private void UseScanner(string folder)
		{
			Environment.SetEnvironmentVariable("FINGER_SCANNER_DIR", folder);
			PageRun.WaitFor(() => SampleDevices.Instance.FingerScanners.Devices.Length == 1
				&& SampleDevices.Instance.FingerScanners.Devices[0].ToString().EndsWith("(" + Path.GetFileName(folder) + ")"));
		}

		[Fact]
		public void CapturedFingersWithPreviewSkipTheAmputatedAndReportDuplicates()
		{
			string scans = Path.Combine(_folder, "scanner");
			TestImages.Save(TestImages.Fingerprint(1), scans, "1.png");
			TestImages.Save(TestImages.Fingerprint(2), scans, "2.png");
			UseScanner(scans);
			AddFingerprintsPage page = new AddFingerprintsPage();
			List<string> previews = new List<string>();
			PageRun.Run((r, wizard) =>
			{
				Assert.True(PageRun.Field<RadioButton>(page, "rbScanner").Checked);
				SelectScenario(page, "AllRolledFingers");
				FingerSelector selector = PageRun.Field<FingerSelector>(page, "fSelector");
				List<Finger> fingers = new List<Finger>();
				foreach (Finger finger in selector.Fingers)
					fingers.Add(finger);
				// Finger 1 is marked amputated through its context menu so capture passes over it;
				// the menu is closed here because nothing else dismisses it.
				PageRun.Call(page, "ShowContextMenu", fingers[1], new FingerEvent(fingers[1], new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0)));
				PageRun.Field<ToolStripMenuItem>(page, "amputatedToolStripMenuItem").PerformClick();
				PageRun.Field<ContextMenuStrip>(page, "myContextMenuStrip").Close();
				Assert.True(fingers[1].Amputated);

				// The first message box is answered No. The handler then records what the preview
				// shows, unhooks itself and empties the scanner folder so no more images arrive.
				r.Answer = DialogResult.No;
				r.OnMessage = message =>
				{
					previews.Add(PageRun.Field<PictureBox>(page, "pbImage").Image == null ? "no image" : PageRun.Field<Label>(page, "labelStatus").Text);
					previews.Add(PageRun.Field<Label>(page, "labelFinger1").Text);
					r.OnMessage = null;
					foreach (string file in Directory.GetFiles(scans))
						File.Delete(file);
				};
				Button capture = PageRun.Field<Button>(page, "btnCapture");
				capture.PerformClick();
				// Waiting for the handler to unhook, then pumping briefly, lets capture settle
				// before the second click stops it.
				PageRun.WaitFor(() => r.OnMessage == null);
				PageRun.Pump(500);
				capture.PerformClick();
				Assert.Equal("Start capturing", capture.Text);
				Assert.Contains("Template already contains this finger, use it anyway?", r.Messages);
				Assert.Equal("Status: Ok", previews[0]);
				Assert.Equal(fingers[3].Position + ": Ok", previews[1]);
				FingerRecord[] records = List(page).Records;
				// Only fingers 0 and 2 are kept: finger 1 was skipped as amputated, and the No
				// answer refused the duplicate.
				Assert.Equal(new[] { fingers[0].Position, fingers[2].Position }, Array.ConvertAll(records, f => f.Template.Position));
				Assert.Equal(NFImpressionType.LiveScanRolled, records[0].Template.ImpressionType);
			}, page);
		}

		[Fact]
		public void WaitingCaptureMovesFingerToFingerAndStopsThenAnUnknownFingerIsCaptured()
		{
			// The folder is empty, so capture waits without an image and the page can be moved
			// between fingers while it runs.
			string scans = Path.Combine(_folder, "empty");
			Directory.CreateDirectory(scans);
			UseScanner(scans);
			AddFingerprintsPage page = new AddFingerprintsPage();
			PageRun.Run((r, wizard) =>
			{
				Button capture = PageRun.Field<Button>(page, "btnCapture");
				capture.PerformClick();
				Finger first = Current(page);
				PageRun.Click(page, "btnNext");
				Assert.NotSame(first, Current(page));
				PageRun.WaitFor(() => Current(page).Highlight);
				PageRun.Click(page, "btnBack");
				Assert.Same(first, Current(page));
				PageRun.Pump(300);
				// Stopping with nothing scanned must leave the list empty.
				capture.PerformClick();
				Assert.Equal("Start capturing", capture.Text);
				Assert.Equal(0, List(page).RecordCount);

				SelectScenario(page, "RolledFinger");
				capture.PerformClick();
				// The image is moved into the folder only after capture has started, so it arrives
				// while the page is waiting.
				File.Move(Image(TestImages.Fingerprint(4), "4.png"), Path.Combine(scans, "4.png"));
				PageRun.WaitFor(() => capture.Text == "Start capturing");
				// In the RolledFinger scenario the captured finger keeps the Unknown position.
				Assert.Equal(NFPosition.Unknown, List(page).Records[0].Template.Position);
				Assert.Equal(NFImpressionType.LiveScanRolled, List(page).Records[0].Template.ImpressionType);
			}, page);
		}

		// Slaps are offered only with the finger segmentation licence, which the stand-in refuses: the page's own
		// extraction is handed a slap image directly.
		private void AddSlap(AddFingerprintsPage page, NFPosition position, params NFPosition[] missing)
		{
			// ExtractTaskContext is a private nested type, so it is created and filled through
			// reflection with the slap image, its slap position and the positions missing from it.
			Type contextType = typeof(AddFingerprintsPage).GetNestedType("ExtractTaskContext", BindingFlags.NonPublic);
			object context = Activator.CreateInstance(contextType);
			contextType.GetProperty("Image").SetValue(context, Utilities.ConvertImage(NImage.FromFile(Image(TestImages.Slap(10), "slap.png"))), null);
			contextType.GetProperty("Position").SetValue(context, position, null);
			contextType.GetProperty("MissingPositions").SetValue(context, missing, null);
			// ExtractDoWork runs on this thread with a null sender. SetRecordFromContext then
			// turns the filled context into a record, which is added to the list.
			PageRun.Call(page, "ExtractDoWork", null, new System.ComponentModel.DoWorkEventArgs(context));
			List(page).AddFingerRecord((FingerRecord)PageRun.Call(page, "SetRecordFromContext", context));
		}

		[Fact]
		public void SlapImageIsCutIntoFingersThatAreListedRemovedAndPutIntoTheTemplate()
		{
			AddFingerprintsPage page = new AddFingerprintsPage();
			PageRun.Run((r, wizard) =>
			{
				AddSlap(page, NFPosition.PlainLeftFourFingers);
				TreeView tree = PageRun.Field<TreeView>(List(page), "treeView");
				// A four-finger slap appears as one tree node with four finger children.
				Assert.Equal(4, tree.Nodes[0].Nodes.Count);
				tree.SelectedNode = tree.Nodes[0].Nodes[0];
				PageRun.Click(List(page), "btnRemove");
				Assert.Equal(3, tree.Nodes[0].Nodes.Count);
				PageRun.Click(wizard, "btnNext");
				// Removing the first child, the little finger, leaves the ring, middle and index
				// fingers in the template, in that order.
				Assert.Equal(new[] { NFPosition.LeftRingFinger, NFPosition.LeftMiddleFinger, NFPosition.LeftIndexFinger },
					WizardData.NewFingers.ConvertAll(f => f.Template.Position).ToArray());
			}, page, new ResultPage());
		}

		[Fact]
		public void RemovingTheOnlyFingerOfTheOnlySlapEmptiesTheListAndDisablesRemove()
		{
			AddFingerprintsPage page = new AddFingerprintsPage();
			PageRun.Run((r, wizard) =>
			{
				// With the right thumb missing, the thumbs slap holds one finger, so removing it
				// must drop the slap node as well and disable Remove.
				AddSlap(page, NFPosition.PlainThumbs, NFPosition.RightThumb);
				TreeView tree = PageRun.Field<TreeView>(List(page), "treeView");
				tree.SelectedNode = tree.Nodes[0].Nodes[0];
				PageRun.Click(List(page), "btnRemove");
				Assert.Equal(0, tree.Nodes.Count);
				Assert.False(PageRun.Field<Button>(List(page), "btnRemove").Enabled);
			}, page);
		}
	}
}
