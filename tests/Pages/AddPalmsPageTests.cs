/*
 * Checks the palms page. Picking a position in one hand's combo box clears the other box and
 * selects that position on the hand drawing, and opened files are extracted into it. An empty
 * selection blocks capture with a tooltip. A scanner capture adds a live-scan palm without
 * touching controls from the capture thread. Setup and cleanup match the other page tests, with
 * PALM_SCANNER_DIR cleared afterwards.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Neurotec.Biometrics;
using Neurotec.Biometrics.Gui;
using Neurotec.Devices;
using Neurotec.Samples;
using Neurotec.Samples.Fingers;
using Neurotec.Samples.Palms;
using Xunit;
using SampleDevices = Neurotec.Samples.Devices;

namespace Neurotec.Tests.Pages
{
	public class AddPalmsPageTests : IDisposable
	{
		private readonly string _folder = Path.Combine(Path.GetTempPath(), "palms-" + Guid.NewGuid().ToString("N"));

		public AddPalmsPageTests()
		{
			Directory.CreateDirectory(_folder);
			WizardData.Scenario = WizardScenario.Enroll;
			WizardData.UseLocalDb = true;
			WizardData.CancelButtonWizardPage = "";
		}

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("PALM_SCANNER_DIR", null);
			WizardData.ClearNewTemplates();
			WizardData.ClearData();
			Directory.Delete(_folder, true);
		}

		/// <summary>
		/// The combo box items wrap positions, so the chosen position is unwrapped from the
		/// selected item.
		/// </summary>
		private static NFPosition Position(ComboBox hand)
		{
			return ((Wrapper<NFPosition>)hand.SelectedItem).Value;
		}

		[Fact]
		public void PalmsChosenByPositionAreOpenedOrCapturedListedAndPutIntoTheTemplate()
		{
			string palm = TestImages.Save(TestImages.Palm(1), _folder, "palm.png");
			string blank = TestImages.Save(TestImages.Blank(300, 300), _folder, "blank.png");
			string scans = Path.Combine(_folder, "scanner");
			AddPalmsPage page = new AddPalmsPage();
			PageRun.Run((r, wizard) =>
			{
				PageRun.Field<RadioButton>(page, "rbFiles").Checked = true;
				ComboBox left = PageRun.Field<ComboBox>(page, "cbLeftHand"), right = PageRun.Field<ComboBox>(page, "cbRightHand");
				FingerSelector selector = PageRun.Field<FingerSelector>(page, "palmSelector");
				FingerRecordList list = PageRun.Field<FingerRecordList>(page, "palmList");
				Button capture = PageRun.Field<Button>(page, "btnCapture");
				FileDialog dialog = PageRun.Field<FileDialog>(page, "openFileDialog");

				// Only one hand's box holds a choice at a time, and the selector shows just that
				// position.
				right.SelectedIndex = 1;
				Assert.Null(left.SelectedItem);
				Assert.Equal(new[] { Position(right) }, selector.SelectedPositions);
				left.SelectedIndex = 2;
				Assert.Null(right.SelectedItem);
				NFPosition chosen = Position(left);
				Assert.Equal(new[] { chosen }, selector.SelectedPositions);

				r.ClickWithFile(capture, dialog, palm);
				Assert.Equal(chosen, list.Records[0].Template.Position);
				Assert.Same(list.Records[0].Template, PageRun.Field<NFView>(page, "nfView").Template);

				// The failure text must name the extraction status, and the list stays at one
				// record.
				r.ClickWithFile(capture, dialog, blank);
				Assert.Equal("Template extraction failed: TooFewMinutiaeDetected", r.Messages[0]);
				Assert.Equal(1, list.RecordCount);

				// With no palm chosen, Capture only shows the tooltip and adds nothing.
				selector.ClearPalms();
				capture.PerformClick();
				Assert.True(PageRun.Field<ToolTip>(page, "toolTip").Active);
				Assert.Equal(1, list.RecordCount);

				Directory.CreateDirectory(scans);
				File.Copy(palm, Path.Combine(scans, "1.png"));
				Environment.SetEnvironmentVariable("PALM_SCANNER_DIR", scans);
				// The page's scanner list fills once the folder variable is set; the scanner is
				// then chosen and the first right-hand position picked.
				PageRun.WaitFor(() => PageRun.Field<ComboBox>(page, "cbScanners").Items.Count == 1);
				PageRun.Field<RadioButton>(page, "rbScanner").Checked = true;
				PageRun.Field<ComboBox>(page, "cbScanners").SelectedIndex = 0;
				right.SelectedIndex = 0;
				// the scanner's preview comes on the capture thread: the page must not touch its controls there
				Control.CheckForIllegalCrossThreadCalls = true;
				try
				{
					capture.PerformClick();
					PageRun.WaitFor(() => list.RecordCount == 2 && capture.Text == "Start capturing");
				}
				finally
				{
					// Cross-thread checks are turned off again even if capture fails, so later
					// tests run with the earlier setting.
					Control.CheckForIllegalCrossThreadCalls = false;
				}
				Assert.Single(r.Messages);
				NFScanner scanner = (NFScanner)PageRun.Field<ComboBox>(page, "cbScanners").SelectedItem;
				// After capture the scanner's private Preview field must hold nothing.
				Assert.Null(typeof(NFScanner).GetField("Preview", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(scanner));
				Assert.Equal(Position(right), list.Records[1].Template.Position);
				Assert.Equal(NFImpressionType.LiveScanPalm, list.Records[1].Template.ImpressionType);

				PageRun.Click(wizard, "btnNext");
				// The template gets the palm from the file and then the scanned palm, in the order
				// they were added.
				Assert.Equal(new[] { chosen, Position(right) }, WizardData.NewPalms.ConvertAll(p => p.Template.Position).ToArray());
			}, page, new ResultPage());
		}
	}
}
