/*
 * Opens the minutia editor from the summary page on finger and palm records and checks what OK,
 * Cancel and Extract do to the records in WizardData. Extract saves a generated test image as a
 * PNG, loads it, converts it to grayscale and runs the finger or palm extractor, then wraps the
 * result in a FingerRecord or PalmRecord. Tests add those records to WizardData.NewFingers and
 * NewPalms before the SummaryPage lists them. OpenEditor sets PageRun's dialog handler and clicks
 * the editor button, so the edit runs while the editor is open. WizardData is static, so the
 * constructor sets its scenario and Dispose clears it for the next test.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Neurotec.Biometrics;
using Neurotec.Biometrics.Gui;
using Neurotec.Images;
using Neurotec.Samples;
using Neurotec.Samples.Fingers;
using Neurotec.Samples.LatentFingerprints;
using Neurotec.Samples.Palms;
using Neurotec.Tests.Pages;
using Xunit;

namespace Neurotec.Tests.Editor
{
	// The editor, opened from the summary page's button on a fingerprint or palm record that has an image.
	public class LatentFingerprintEditorTests : IDisposable
	{
		private readonly string _folder = Path.Combine(Path.GetTempPath(), "editor-" + Guid.NewGuid().ToString("N"));

		public LatentFingerprintEditorTests()
		{
			WizardData.Scenario = WizardScenario.Enroll;
			WizardData.UseLocalDb = true;
			WizardData.CancelButtonWizardPage = "";
		}

		public void Dispose()
		{
			// Both clears are needed so records from this test don't show up in the next one.
			WizardData.ClearNewTemplates();
			WizardData.ClearData();
			if (Directory.Exists(_folder))
				Directory.Delete(_folder, true);
		}

		private FingerRecord Extract(System.Drawing.Bitmap bitmap, bool palm)
		{
			NImage image = NImage.FromFile(TestImages.Save(bitmap, _folder, Guid.NewGuid().ToString("N") + ".png"));
			NGrayscaleImage gray = Utilities.ConvertImage(image);
			NfeExtractionStatus status;
			// Palms use the palm extractor with a full-palm position and a live-scan palm
			// impression; fingers use the left index position, which must survive a re-extraction
			// later.
			NFRecord record = (palm ? Neurotec.Samples.Palms.Tools.Extractor : Neurotec.Samples.Fingers.Tools.Extractor).Extract(gray,
				palm ? NFPosition.RightFullPalm : NFPosition.LeftIndexFinger, palm ? NFImpressionType.LiveScanPalm : NFImpressionType.LiveScanPlain, out status);
			// Stops at once if the drawing yields no template, before any editor step runs.
			Assert.Equal(NfeExtractionStatus.TemplateCreated, status);
			// A PalmRecord is returned through the FingerRecord type, so the palm caller casts it
			// back.
			return palm ? new PalmRecord(record, image, gray) : new FingerRecord(record, image, gray);
		}

		// Selects the list item of the summary and clicks the editor button; edit works the editor and closes it.
		private static void OpenEditor(PageRun run, SummaryPage summary, int item, Action<LatentFingerprintEditorForm> edit)
		{
			ListView list = PageRun.Field<ListView>(summary, "listView");
			// The editor button is enabled only once a list item is selected.
			list.Items[item].Selected = true;
			Button button = PageRun.Field<Button>(summary, "btnFingerEditor");
			Assert.True(button.Enabled);
			// The handler must be set before the click, because the click opens the editor as a
			// dialog and PageRun hands it to this handler.
			run.OnDialog = form => edit((LatentFingerprintEditorForm)form);
			button.PerformClick();
		}

		/// <summary>
		/// Deletes the first two minutiae and adds one with a left click at (30, 40), so a record
		/// of n minutiae comes back with n − 1.
		/// </summary>
		private static void Edit(LatentFingerprintEditorForm form)
		{
			ListBox minutiae = PageRun.Field<ListBox>(form, "lbMinutiae");
			minutiae.SelectedIndices.Add(0);
			minutiae.SelectedIndices.Add(1);
			PageRun.Click(form, "btnDelete");
			PageRun.Call(PageRun.Field<Control>(form, "nfView"), "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 30, 40, 0));
			PageRun.Click(form, "btnOK");
		}

		[Fact]
		public void EditedMinutiaeReplaceTheRecordOnOkAndStayOnCancel()
		{
			FingerRecord finger = Extract(TestImages.Fingerprint(1), false);
			PalmRecord palm = (PalmRecord)Extract(TestImages.Palm(2), true);
			NFMinutia[] fingerMinutiae = finger.Template.Minutiae.ToArray();
			int palmCount = palm.Template.Minutiae.Count;
			WizardData.NewFingers.Add(finger);
			WizardData.NewPalms.Add(palm);
			SummaryPage summary = new SummaryPage();
			PageRun.Run((run, wizard) =>
			{
				OpenEditor(run, summary, 0, Edit);
				NFRecord edited = WizardData.Fingers[0].Template;
				// OK puts a new record object in place of the old one instead of changing the old
				// one.
				Assert.NotSame(finger, WizardData.Fingers[0]);
				Assert.Equal(fingerMinutiae.Length - 1, edited.Minutiae.Count);
				Assert.DoesNotContain(edited.Minutiae, m => m.X == fingerMinutiae[0].X && m.Y == fingerMinutiae[0].Y);
				Assert.Contains(edited.Minutiae, m => m.X == 30 && m.Y == 40);
				// The summary's view must show the edited template and not the one it had before.
				Assert.Same(WizardData.Fingers[0].Template, ((NFView)summary.Controls.Find("panelNView", true)[0].Controls[0]).Template);
				// Saving and reloading the combined template shows the edit reaches what would be
				// stored.
				NTemplate saved = new NTemplate(WizardData.GetTemplateFromRecords().Save().ToByteArray());
				Assert.Equal(edited.Minutiae.Count, saved.Fingers.Records[0].Minutiae.Count);

				// Item 1 is the palm, because the summary lists fingers before palms.
				OpenEditor(run, summary, 1, form =>
				{
					PageRun.Field<ListBox>(form, "lbMinutiae").SelectedIndices.Add(0);
					PageRun.Click(form, "btnDelete");
					PageRun.Click(form, "btnCancel");
				});
				// Cancel keeps the same object, and its minutia count is unchanged even though one
				// was deleted in the editor.
				Assert.Same(palm, WizardData.Palms[0]);
				Assert.Equal(palmCount, palm.Template.Minutiae.Count);

				OpenEditor(run, summary, 1, Edit);
				// After OK a palm entry is still a PalmRecord.
				Assert.IsType<PalmRecord>(WizardData.Palms[0]);
				Assert.Equal(palmCount - 1, WizardData.Palms[0].Template.Minutiae.Count);
			}, summary, new ResultPage());
		}

		[Fact]
		public void ExtractAgainRestoresTheMinutiaeFromTheImage()
		{
			FingerRecord finger = Extract(TestImages.Fingerprint(3), false);
			int count = finger.Template.Minutiae.Count;
			WizardData.NewFingers.Add(finger);
			SummaryPage summary = new SummaryPage();
			PageRun.Run((run, wizard) =>
			{
				OpenEditor(run, summary, 0, form =>
				{
					ListBox minutiae = PageRun.Field<ListBox>(form, "lbMinutiae");
					minutiae.SelectedIndices.Add(0);
					PageRun.Click(form, "btnDelete");
					PageRun.Click(form, "btnExtract");
					// Extract runs again on the record's image and brings back the full count from
					// before the delete.
					Assert.Equal(count, minutiae.Items.Count);
					PageRun.Click(form, "btnOK");
				});
				Assert.Equal(count, WizardData.Fingers[0].Template.Minutiae.Count);
				Assert.Equal(NFPosition.LeftIndexFinger, WizardData.Fingers[0].Template.Position);
			}, summary, new ResultPage());
		}
	}
}
