/*
 * Runs the irises page through opening each eye from files, removing one eye through its context
 * menu, and capturing from a scanner folder with both eyes or one selected. It then checks which
 * records reach the template. Setup and Dispose follow the other page tests: a temporary folder,
 * an enrolling local-store wizard state, and IRIS_SCANNER_DIR cleared afterwards.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Neurotec.Biometrics;
using Neurotec.Samples;
using Neurotec.Samples.Irises;
using Xunit;
using SampleDevices = Neurotec.Samples.Devices;

namespace Neurotec.Tests.Pages
{
	public class AddIrisesPageTests : IDisposable
	{
		private readonly string _folder = Path.Combine(Path.GetTempPath(), "irises-" + Guid.NewGuid().ToString("N"));

		public AddIrisesPageTests()
		{
			Directory.CreateDirectory(_folder);
			WizardData.Scenario = WizardScenario.Enroll;
			WizardData.UseLocalDb = true;
			WizardData.CancelButtonWizardPage = "";
		}

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("IRIS_SCANNER_DIR", null);
			WizardData.ClearNewTemplates();
			WizardData.ClearData();
			Directory.Delete(_folder, true);
		}

		[Fact]
		public void IrisesAreOpenedPerEyeCapturedTogetherOrAloneRemovedAndPutIntoTheTemplate()
		{
			string eye1 = TestImages.Save(TestImages.Eye(1), _folder, "eye1.png");
			string eye2 = TestImages.Save(TestImages.Eye(2), _folder, "eye2.png");
			string blank = TestImages.Save(TestImages.Blank(300, 300), _folder, "blank.png");
			string scans = Path.Combine(_folder, "scanner");
			TestImages.Save(TestImages.BothEyes(3), scans, "1.png");
			TestImages.Save(TestImages.Eye(4), scans, "2.png");
			AddIrisesPage page = new AddIrisesPage();
			PageRun.Run((r, wizard) =>
			{
				PageRun.Field<RadioButton>(page, "rbFile").Checked = true;
				IrisView left = PageRun.Field<IrisView>(page, "leftIrisBox"), right = PageRun.Field<IrisView>(page, "rightIrisBox");
				Button capture = PageRun.Field<Button>(page, "btnCapture");
				FileDialog dialog = PageRun.Field<FileDialog>(page, "openFileDialog");
				IrisView first = PageRun.Field<IrisView>(page, "current");
				// Opened files fill the current eye and then move to the other one, whichever eye
				// the page starts with.
				IrisView second = first == left ? right : left;

				r.ClickWithFile(capture, dialog, eye1);
				Assert.True(first.IsEnrolled);
				Assert.Same(second, PageRun.Field<IrisView>(page, "current"));
				// A failed extraction reports the error and leaves the current eye empty, so the
				// next file still goes there.
				r.ClickWithFile(capture, dialog, blank);
				Assert.StartsWith("Template extraction failed", r.Messages[0]);
				Assert.False(second.IsEnrolled);
				r.ClickWithFile(capture, dialog, eye2);
				Assert.True(second.IsEnrolled);

				ContextMenuStrip menu = PageRun.Field<ContextMenuStrip>(page, "myContextMenuStrip");
				// The context menu opens for the first eye, and its second item removes that eye's
				// record.
				PageRun.Call(page, "ShowContextMenu", first, new System.Drawing.Point(5, 5));
				menu.Items[1].PerformClick();
				menu.Close();
				Assert.False(first.IsEnrolled);

				second.Record = null;
				Environment.SetEnvironmentVariable("IRIS_SCANNER_DIR", scans);
				PageRun.WaitFor(() => SampleDevices.Instance.IrisScanners.Devices.Length == 1);
				PageRun.Field<RadioButton>(page, "rbScanner").Checked = true;
				Assert.NotNull(PageRun.Field<ComboBox>(page, "cbScanners").SelectedItem);
				// Choosing the scanner selects both eyes, and a single capture must fill both.
				Assert.True(left.Selected && right.Selected);
				capture.PerformClick();
				PageRun.WaitFor(() => left.IsEnrolled && right.IsEnrolled && !(bool)PageRun.Field<object>(page, "isCapturing"));

				left.Record = null;
				right.Record = null;
				// With the left eye unselected, capture fills only the right one, and no message
				// besides the earlier failure may appear.
				left.Selected = false;
				capture.PerformClick();
				PageRun.WaitFor(() => right.IsEnrolled && !(bool)PageRun.Field<object>(page, "isCapturing"));
				Assert.False(left.IsEnrolled);
				Assert.Single(r.Messages);
				PageRun.Click(wizard, "btnNext");
				Assert.Equal(new[] { right.Record }, WizardData.NewIrises.ToArray());
			}, page, new ResultPage());
		}
	}
}
