/*
 * Tests the voice page against WAV files written into a temporary folder for each test, driving it
 * inside the wizard through PageRun. The tests cover listing voices on the summary page, recording
 * from a microphone that is really a folder of files, enrolling and identifying against a local
 * database file, and rejecting a non-WAV file. The constructor sets the static WizardData state
 * each test needs, and Dispose clears it and deletes the folder, so no templates carry over
 * between tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Neurotec.Devices;
using Neurotec.Samples;
using Neurotec.Samples.Voices;
using Neurotec.Tests.Faces;
using Neurotec.Tests.Pages;
using Xunit;
using SampleDevices = Neurotec.Samples.Devices;

namespace Neurotec.Tests.Voices
{
	using Database = Neurotec.Samples.Database;

	public class AddVoicesPageTests : IDisposable
	{
		/// <summary>
		/// xUnit makes a new instance for each test, so every test gets its own folder.
		/// </summary>
		private readonly string _folder = Path.Combine(Path.GetTempPath(), "voices-" + Guid.NewGuid().ToString("N"));

		public AddVoicesPageTests()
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

		// One second of 16-bit mono PCM: a tone whose pitch and loudness rhythm change with the person.
		private string WriteWav(string name, int person)
		{
			// At 8000 samples of 2 bytes each, one second of data is 16000 bytes.
			const int rate = 8000;
			string fileName = Path.Combine(_folder, name);
			using (BinaryWriter w = new BinaryWriter(File.Create(fileName)))
			{
				w.Write(Encoding.ASCII.GetBytes("RIFF"));
				// The RIFF size is 4 bytes for "WAVE", 24 for the fmt chunk and 8 for the data
				// header, plus the data: 36 + 16000 = 16036.
				w.Write(36 + rate * 2);
				w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
				w.Write(16);
				// Format 1 is PCM, and the next value is one channel.
				w.Write((short)1);
				w.Write((short)1);
				w.Write(rate);
				// The byte rate is 8000·2 = 16000, the block align is 2 bytes and the depth is 16
				// bits.
				w.Write(rate * 2);
				w.Write((short)2);
				w.Write((short)16);
				w.Write(Encoding.ASCII.GetBytes("data"));
				w.Write(rate * 2);
				for (int i = 0; i < rate; i++)
				{
					double t = (double)i / rate;
					// The envelope swings between 0.1 and 0.8 with 1 + 2·person humps per second.
					// The tone is 150 Hz for person 0, 400 Hz for person 1 and 650 Hz for person
					// 2. The peak of 0.8·30000 = 24000 fits in a short.
					double loudness = 0.1 + 0.7 * Math.Abs(Math.Sin(Math.PI * t * (1 + 2 * person)));
					w.Write((short)(loudness * 30000 * Math.Sin(2 * Math.PI * (150 + 250 * person) * t)));
				}
			}
			return fileName;
		}

		private static ListBox Voices(AddVoicesPage page)
		{
			return PageRun.Field<ListBox>(page, "lbVoices");
		}

		private string Run(WizardScenario scenario, Database database, string id, string sound)
		{
			AddVoicesPage page = new AddVoicesPage();
			// Returns the text that LocalScenario.Run produces, which the identification test
			// searches.
			return LocalScenario.Run(scenario, database, id, page, () => LocalScenario.Open(page, sound));
		}

		[Fact]
		public void TwoWavFilesGiveTwoVoicesListedOnTheSummary()
		{
			// Persons 0 and 1 give different pitches and rhythms, so the two voices are distinct
			// inputs.
			string first = WriteWav("first.wav", 0), second = WriteWav("second.wav", 1);
			AddVoicesPage page = new AddVoicesPage();
			SummaryPage summary = new SummaryPage();
			PageRun.Run((run, wizard) =>
			{
				LocalScenario.Open(page, first);
				LocalScenario.Open(page, second);
				Assert.Equal(2, Voices(page).Items.Count);

				PageRun.Click(wizard, "btnNext");
				Assert.Equal(2, WizardData.Voices.Count);
				ListView list = PageRun.Field<ListView>(summary, "listView");
				Assert.Equal(new[] { "Voice", "Voice" }, new[] { list.Items[0].Text, list.Items[1].Text });
				list.Items[1].Selected = true;
				Assert.Empty(PageRun.Field<Panel>(summary, "panelNView").Controls);
				Assert.Empty(run.Messages);
			}, page, summary);
		}

		[Fact]
		public void MicrophoneRecordingAddsAVoice()
		{
			// GetFolderVariable gives the name of an environment variable. Pointing it at the
			// folder that holds take.wav is expected to make one microphone appear, and the
			// WaitFor gives that 5 s.
			string microphones = NDeviceManager.GetFolderVariable(NDeviceType.Microphone);
			WriteWav("take.wav", 0);
			Environment.SetEnvironmentVariable(microphones, _folder);
			try
			{
				PageRun.WaitFor(() => SampleDevices.Instance.Microphones.Devices.Length == 1, 5000);
				AddVoicesPage page = new AddVoicesPage();
				PageRun.Run((run, wizard) =>
				{
					// The page is expected to choose the microphone on its own once one is
					// present.
					Assert.True(PageRun.Field<RadioButton>(page, "rbMicrophone").Checked);
					PageRun.Field<Button>(page, "btnCapture").PerformClick();
					// Both conditions are waited for, so the assertions run only after capturing
					// has finished, not as soon as the item shows.
					PageRun.WaitFor(() => Voices(page).Items.Count == 1 && !PageRun.Field<bool>(page, "_isCapturing"), 20000);
					Assert.IsType<VoiceRecord>(Voices(page).Items[0]);
					Assert.Empty(run.Messages);
				}, page);
			}
			finally
			{
				// Reset in finally, so later tests do not see the folder microphone even after a
				// failure.
				Environment.SetEnvironmentVariable(microphones, null);
			}
		}

		[Fact]
		public void IdentificationOnTheLocalStoreFindsTheEnrolledVoice()
		{
			// Bob is person 2 (650 Hz, five humps), further from alice's 150 Hz than person 1.
			string alice = WriteWav("alice.wav", 0), bob = WriteWav("bob.wav", 2);
			Database database = new Database(Path.Combine(_folder, "local.dat"));
			// Both enrolments go into the same database file, one after the other, and the
			// identification then searches it.
			Run(WizardScenario.Enroll, database, "alice", alice);
			Run(WizardScenario.Enroll, database, "bob", bob);

			string identified = Run(WizardScenario.Identify, database, null, alice);
			Assert.Contains("Matched with id=alice", identified);
			Assert.DoesNotContain("id=bob", identified);
			Assert.Contains("voices index 0: matched with index 0", identified);
		}

		[Fact]
		public void FileThatIsNotAWavReportsItsErrorAndAddsNothing()
		{
			string text = Path.Combine(_folder, "notes.wav");
			// The file only has a .wav name, so the page has to reject it by its content.
			File.WriteAllText(text, "these are not sound samples");
			AddVoicesPage page = new AddVoicesPage();
			PageRun.Run((run, wizard) =>
			{
				LocalScenario.Open(page, text);
				// Assert.Single also requires that exactly one message box was shown.
				Assert.Contains("not a PCM WAV file", Assert.Single(run.Messages));
				Assert.Empty(Voices(page).Items);
			}, page);
		}
	}
}
