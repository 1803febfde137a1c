/*
 * Drives AddFacesPage with drawn face images and checks detection, the settings button, removal of
 * faces, camera capture and the message shown when no face is found. DrawFace paints a rough face
 * whose features move with the person number and saves it as a PNG. The same drawing also serves
 * as the frame source for a folder camera. Each test sets static WizardData for local enrollment
 * and clears it in Dispose, together with the temporary folder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Neurotec.Biometrics;
using Neurotec.Biometrics.Gui;
using Neurotec.Devices;
using Neurotec.Samples;
using Neurotec.Samples.Faces;
using Neurotec.Tests.Pages;
using Xunit;
using SampleDevices = Neurotec.Samples.Devices;

namespace Neurotec.Tests.Faces
{
	public class AddFacesPageTests : IDisposable
	{
		private readonly string _folder = Path.Combine(Path.GetTempPath(), "faces-" + Guid.NewGuid().ToString("N"));

		public AddFacesPageTests()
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

		// A face-like drawing: an oval on a plain background with two eyes and a mouth; the person changes where
		// they are, and from person 2 on adds dark hair and a beard.
		internal static string DrawFace(string folder, string name, int person)
		{
			string fileName = Path.Combine(folder, name);
			using (Bitmap bitmap = new Bitmap(320, 400))
			using (Graphics g = Graphics.FromImage(bitmap))
			using (Brush skin = new SolidBrush(Color.FromArgb(150, 115, 95)))
			using (Brush dark = new SolidBrush(Color.FromArgb(25, 20, 20)))
			{
				g.Clear(Color.FromArgb(215, 215, 215));
				g.FillEllipse(skin, 60, 40, 200, 300);
				// Eyes move inward and down with the person: for person 1 the left eye starts at
				// (105, 155) and the right at (170, 155).
				g.FillEllipse(dark, 95 + 10 * person, 130 + 25 * person, 45, 25);
				g.FillEllipse(dark, 180 - 10 * person, 130 + 25 * person, 45, 25);
				// For person 0 the mouth is 90 × 20 at (115, 260); for person 1 it is 60 × 30 at
				// (135, 245).
				g.FillRectangle(dark, 115 + 20 * person, 260 - 15 * person, 90 - 30 * person, 20 + 10 * person);
				if (person >= 2)
				{
					// A dark band across the top of the oval for hair, and a dark ellipse over the
					// lower face for a beard.
					g.FillRectangle(dark, 60, 40, 200, 70);
					g.FillEllipse(dark, 80, 250, 160, 90);
				}
				bitmap.Save(fileName, ImageFormat.Png);
			}
			return fileName;
		}

		private static ListBox Faces(AddFacesPage page)
		{
			return PageRun.Field<ListBox>(page, "lbFaces");
		}

		[Fact]
		public void OpenedFaceIsDetectedAddedAndListedOnTheSummary()
		{
			string face = DrawFace(_folder, "face.png", 0);
			AddFacesPage page = new AddFacesPage();
			SummaryPage summary = new SummaryPage();
			PageRun.Run((run, wizard) =>
			{
				LocalScenario.Open(page, face);
				FaceRecord record = Assert.IsType<FaceRecord>(Faces(page).SelectedItem);
				Assert.True(record.DetectionDetails[0].FaceAvailable);
				// The view shows the same detection details object as the record and not a copy.
				Assert.Same(record.DetectionDetails, PageRun.Field<NLView>(page, "nlView").DetectionDetails);

				string settingsPanel = null;
				// The settings dialog is closed straight away; only the panel it opened on is
				// checked.
				run.OnDialog = form => { settingsPanel = ((SettingsForm)form).SelectedPanel; form.Close(); };
				PageRun.Click(wizard, "btnSettings");
				Assert.Equal("Faces", settingsPanel);

				// Next moves the page's faces into WizardData.Faces and shows the summary.
				PageRun.Click(wizard, "btnNext");
				Assert.Same(summary, wizard.GetCurrentPage());
				Assert.Equal(new[] { record }, WizardData.Faces);
				ListView list = PageRun.Field<ListView>(summary, "listView");
				Assert.Equal("Face", list.Items[0].Text);
				list.Items[0].Selected = true;
				Assert.IsType<NLView>(PageRun.Field<Panel>(summary, "panelNView").Controls[0]);
				Assert.Empty(run.Messages);
			}, page, summary);
		}

		[Fact]
		public void CameraCaptureAddsTheFaceOfTheNextFrame()
		{
			// Pointing the camera folder variable at the temporary folder makes the device manager
			// see a camera that serves frame.png; the test waits up to 5 s for it.
			string cameras = NDeviceManager.GetFolderVariable(NDeviceType.Camera);
			DrawFace(_folder, "frame.png", 1);
			Environment.SetEnvironmentVariable(cameras, _folder);
			try
			{
				PageRun.WaitFor(() => SampleDevices.Instance.Cameras.Devices.Length == 1, 5000);
				AddFacesPage page = new AddFacesPage();
				PageRun.Run((run, wizard) =>
				{
					Assert.True(PageRun.Field<RadioButton>(page, "rbCamera").Checked);
					PageRun.Field<Button>(page, "btnCapture").PerformClick();
					// Waits up to 20 s until one face is listed and capturing has stopped.
					PageRun.WaitFor(() => Faces(page).Items.Count == 1 && !PageRun.Field<bool>(page, "_isCapturing"), 20000);
					FaceRecord record = (FaceRecord)Faces(page).Items[0];
					// The width matches the 320-pixel drawing, which shows the face came from that
					// frame.
					Assert.Equal(320, record.Image.Width);
					Assert.True(record.DetectionDetails[0].FaceAvailable);
					Assert.Empty(run.Messages);
				}, page);
			}
			finally
			{
				// Cleared even if the test fails, so later tests don't see the folder camera.
				Environment.SetEnvironmentVariable(cameras, null);
			}
		}

		[Fact]
		public void RemovedFaceDoesNotGoToTheTemplate()
		{
			string first = DrawFace(_folder, "first.png", 0);
			string second = DrawFace(_folder, "second.png", 1);
			AddFacesPage page = new AddFacesPage();
			PageRun.Run((run, wizard) =>
			{
				LocalScenario.Open(page, first);
				LocalScenario.Open(page, second);
				// After the first face is removed, only the second should reach the template.
				object kept = Faces(page).Items[1];
				Faces(page).SelectedIndex = 0;
				PageRun.Field<Button>(page, "btnRemove").PerformClick();

				PageRun.Click(wizard, "btnNext");
				Assert.Equal(new[] { kept }, WizardData.Faces);
			}, page, new SummaryPage());
		}

		[Fact]
		public void ImageWithoutAFaceReportsTheFailureAndAddsNothing()
		{
			string blank = Path.Combine(_folder, "blank.png");
			using (Bitmap bitmap = new Bitmap(320, 400))
			{
				using (Graphics g = Graphics.FromImage(bitmap)) g.Clear(Color.White);
				bitmap.Save(blank, ImageFormat.Png);
			}
			AddFacesPage page = new AddFacesPage();
			PageRun.Run((run, wizard) =>
			{
				LocalScenario.Open(page, blank);
				// The failure is reported as a single message carrying the extraction status.
				Assert.Equal(new[] { "Face extraction failed: " + NleExtractionStatus.FaceNotDetected }, run.Messages);
				Assert.Empty(Faces(page).Items);
			}, page);
		}
	}
}
