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

		private static Finger Current(AddFingerprintsPage page)
		{
			object scanList = PageRun.Field<object>(page, "_unscanned");
			return (Finger)scanList.GetType().GetProperty("Current").GetValue(scanList, null);
		}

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
				NFPosition first = Current(page).Position;
				r.ClickWithFile(open, finger1);
				Assert.Equal(1, List(page).RecordCount);
				Assert.Equal(first, List(page).Records[0].Template.Position);

				r.Answer = DialogResult.No;
				r.ClickWithFile(open, finger1);
				Assert.Contains("Template already contains this finger, use it anyway?", r.Messages);
				Assert.Equal(1, List(page).RecordCount);

				r.ClickWithFile(open, blank);
				Assert.Contains("too few minutiae", r.Messages[r.Messages.Count - 1]);
				Assert.Equal(1, List(page).RecordCount);

				PageRun.Click(page, "btnNext");
				NFPosition second = Current(page).Position;
				Assert.NotEqual(first, second);
				r.ClickWithFile(open, finger2);
				Assert.Equal(second, List(page).Records[1].Template.Position);

				SelectScenario(page, "PlainFinger");
				r.ClickWithFile(open, finger3);
				Assert.Equal(NFPosition.Unknown, List(page).Records[2].Template.Position);

				List(page).SelectedIndex = 0;
				NFView view = PageRun.Field<NFView>(page, "_nfView");
				Assert.Same(List(page).Records[0].Template, view.Template);
				PageRun.Field<HorizontalZoomSlider>(page, "zoomSlider").ZoomValue = 2;
				Assert.Equal(2f, view.Zoom);
				PageRun.Field<CheckBox>(page, "cbOriginal").Checked = false;
				Assert.Equal(ShownImage.Result, view.ShownImage);
				r.ClickWithFile(PageRun.Field<Button>(page, "btnSaveImage"), saved);
				using (Bitmap image = new Bitmap(saved))
					Assert.Equal(300, image.Height);

				PageRun.Click(List(page), "btnRemove");
				Assert.Equal(2, List(page).RecordCount);
				PageRun.Click(wizard, "btnNext");
				Assert.Same(summary, wizard.GetCurrentPage());
				Assert.Equal(new[] { second, NFPosition.Unknown }, WizardData.Fingers.ConvertAll(f => f.Template.Position).ToArray());
			}, page, summary);
		}
	}
}
