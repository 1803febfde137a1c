using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Neurotec.Biometrics;
using Neurotec.Samples;
using Neurotec.Samples.Fingers;
using Neurotec.Tests.Pages;
using Xunit;

namespace Neurotec.Tests.Standards
{
	// Records written byte by byte per each standard's layout, loaded from the wizard's first page as a user does:
	// choose the record type, Next, pick the file; the records show on the summary page. The licence checks stay in
	// force and keep those options off, so the test checks the option itself (it starts behind the check).
	public class StandardsTests : IDisposable
	{
		private readonly string _folder = Path.Combine(Path.GetTempPath(), "standards-" + Guid.NewGuid().ToString("N"));

		public StandardsTests()
		{
			Directory.CreateDirectory(_folder);
			WizardData.Scenario = WizardScenario.Enroll;
			WizardData.UseLocalDb = true;
			WizardData.CancelButtonWizardPage = "";
		}

		public void Dispose()
		{
			WizardData.ClearNewTemplates();
			WizardData.ClearData();
			Directory.Delete(_folder, true);
		}

		// Loads the file with the record type's option; returns the summary page's list, or null when the wizard
		// stayed on the first page; messages gets the message boxes shown.
		private ListView Load(string option, byte[] file, out string messages)
		{
			string path = Path.Combine(_folder, option + ".dat");
			File.WriteAllBytes(path, file);
			SelectModalityPage first = new SelectModalityPage();
			ListView list = null;
			PageRun run = PageRun.Run((r, wizard) =>
			{
				PageRun.Field<RadioButton>(first, option == "rBtnLoad" ? option : "rbStandards").Checked = true;
				PageRun.Field<RadioButton>(first, option).Checked = true;
				r.NextFile = path;
				PageRun.Click(wizard, "btnNext");
				SummaryPage summary = wizard.GetCurrentPage() as SummaryPage;
				list = summary == null ? null : PageRun.Field<ListView>(summary, "listView");
			}, first);
			messages = string.Join("\n", run.Messages);
			return list;
		}

		private ListView Load(string option, byte[] file)
		{
			string messages;
			ListView list = Load(option, file, out messages);
			Assert.True(list != null, messages);
			return list;
		}

		[Fact]
		public void MinutiaeRecordShowsItsFingersOnTheSummary()
		{
			Assert.Equal(2, Load("rbFMRecordIso", StandardRecords.Fmr()).Items.Count);
			NFRecord first = WizardData.Fingers[0].Template, second = WizardData.Fingers[1].Template;
			Assert.Equal(NFPosition.RightIndexFinger, first.Position);
			Assert.Equal(NFImpressionType.LiveScanRolled, first.ImpressionType);
			Assert.Equal(NFPosition.LeftIndexFinger, second.Position);
			Assert.Equal(NFImpressionType.LiveScanPlain, second.ImpressionType);
			Assert.Equal(new[] { 400, 500 }, new[] { first.Width, first.Height });
			Assert.Equal(2, first.Minutiae.Count);
			Assert.Single(second.Minutiae);
		}

		private static byte[][] FingerImages(bool damageSecond)
		{
			byte[][] images = new byte[2][];
			for (int i = 0; i < 2; i++)
			{
				using (Bitmap b = RecordBytes.ToBitmap(120, 150, RecordBytes.FingerPixels(120, 150, i))) images[i] = RecordBytes.Encode(b, ImageFormat.Png);
			}
			if (damageSecond) images[1] = new byte[] { 1, 2, 3, 4 };
			return images;
		}

		[Fact]
		public void FingerImageRecordWithTwoViewsIsExtracted()
		{
			Assert.Equal(2, Load("rbFIRecordIso", StandardRecords.Fir(FingerImages(false))).Items.Count);
			FingerRecord thumb = WizardData.Fingers[0], leftThumb = WizardData.Fingers[1];
			Assert.Equal(NFPosition.RightThumb, thumb.Template.Position);
			Assert.Equal(NFPosition.LeftThumb, leftThumb.Template.Position);
			Assert.Equal(NFImpressionType.LiveScanRolled, leftThumb.Template.ImpressionType);
			Assert.NotEmpty(thumb.Template.Minutiae);
			Assert.Equal(new Size(120, 150), new Size(thumb.OriginalImage.Width, thumb.OriginalImage.Height));
		}

		[Fact]
		public void IrisImageRecordIsExtracted()
		{
			Assert.Single(Load("rbIIRecordIso", StandardRecords.Iir(RecordBytes.IrisPixels(160, 120), 160, 120)).Items);
			Assert.Equal(160, WizardData.Irises[0].Image.Width);
		}

		[Fact]
		public void FaceImageRecordIsExtracted()
		{
			byte[] jpeg;
			using (Bitmap face = RecordBytes.Face(200, 240)) jpeg = RecordBytes.Encode(face, ImageFormat.Jpeg);
			Assert.Single(Load("rbFCRecordAnsi", StandardRecords.Fac(jpeg, 200, 240)).Items);
			Assert.Equal(240, WizardData.Faces[0].Image.Height);
		}

		[Fact]
		public void AnsiNistFileLoadsMinutiaeAndImageRecords()
		{
			Assert.Equal(2, Load("rbANTemplate", StandardRecords.AnsiNist()).Items.Count);
			NFRecord minutiae = WizardData.Fingers[0].Template, extracted = WizardData.Fingers[1].Template;
			Assert.Equal(NFPosition.RightMiddleFinger, minutiae.Position);
			Assert.Equal(2, minutiae.Minutiae.Count);
			Assert.Equal(NFPosition.LeftIndexFinger, extracted.Position);
			Assert.Equal(NFImpressionType.LiveScanRolled, extracted.ImpressionType);
			Assert.NotEmpty(extracted.Minutiae);
		}

		[Fact]
		public void DamagedRecordShowsItsErrorAndLeavesNoRecords()
		{
			string messages;
			// the first view loads, the second cannot be decoded: the first one goes too
			Assert.Null(Load("rbFIRecordIso", StandardRecords.Fir(FingerImages(true)), out messages));
			Assert.Contains("could not be decoded", messages);
			Assert.Empty(WizardData.NewFingers);
			Assert.Empty(WizardData.Fingers);
		}
	}
}
