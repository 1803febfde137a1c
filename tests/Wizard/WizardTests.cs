/*
 * Drives the biometric wizard end to end through its Windows Forms controls, as xUnit facts. Each
 * test gets its own temp folder as XDG_CONFIG_HOME, and the constructor and Dispose both clear the
 * static WizardData, so no test sees another's settings, store file or records. Helpers build
 * templates from seeded dot images, let MainForm fill WizardData before the pages are made, and
 * then either show the wizard without blocking and click buttons directly (Start) or run its
 * blocking loop with timers that feed steps and answer message boxes (RunModal). Private fields
 * and one private method are reached by reflection, by name.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Neurotec.Biometrics;
using Neurotec.Images;
using Neurotec.Samples;
using Neurotec.Samples.Fingers;
using Neurotec.Samples.Matching;
using Xunit;
using ConnectionSettings = Neurotec.Samples.Connection.Settings;
using MatchingSettings = Neurotec.Samples.Matching.Settings;
using LocalStore = Neurotec.Samples.Database;

namespace Neurotec.Tests.Wizard
{
	/// <summary>
	/// The wizard's jobs driven by code on the stand-in engine: the main window prepares WizardData and
	/// the pages, the wizard is shown without its modal loop, and buttons are clicked. Settings and
	/// the local store live in a folder of the test's own (XDG_CONFIG_HOME).
	/// </summary>
	public class WizardTests : IDisposable
	{
		/// <summary>
		/// The GUID in the name gives every test instance a folder of its own, so runs never share
		/// a settings or store file.
		/// </summary>
		private readonly string _folder = Path.Combine(Path.GetTempPath(), "wizard-tests-" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// Create overwrites this without disposing it, so tests dispose it themselves before
		/// starting a second run; Dispose frees whatever is left.
		/// </summary>
		private WizardForm _wizard;

		public WizardTests()
		{
			Directory.CreateDirectory(_folder);
			// The variable is set before the Reload calls so that both settings objects read from
			// the new, empty folder.
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _folder);
			ConnectionSettings.Default.Reload();
			MatchingSettings.Default.Reload();
			// WizardData is static: both the new-record lists and the committed lists are emptied
			// so each test starts with no records.
			WizardData.ClearNewTemplates();
			WizardData.ClearData();
		}

		public void Dispose()
		{
			if (_wizard != null) _wizard.Dispose();
			WizardData.ClearNewTemplates();
			WizardData.ClearData();
			// The variable is unset before the recursive delete, which also removes the store file
			// written during the test.
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", null);
			Directory.Delete(_folder, true);
		}

		#region helpers

		/// <summary>
		/// Reads a private instance field by name. A wrong name makes GetField return null and the
		/// call throw; a wrong T throws on the cast.
		/// </summary>
		private static T Field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
		}

		private static T Find<T>(Control parent, string name) where T : Control
		{
			// Searches all descendants. Single throws on zero matches or on more than one, so an
			// ambiguous name fails the test.
			return (T)parent.Controls.Find(name, true).Single();
		}

		/// <summary>
		/// Depth-first: each child is checked, then its own descendants, before the next sibling. A
		/// match inside the first panel therefore wins over a later direct child. Returns null if
		/// nothing matches.
		/// </summary>
		private static T Only<T>(Control parent) where T : Control
		{
			foreach (Control child in parent.Controls)
			{
				T found = child as T ?? Only<T>(child);
				if (found != null) return found;
			}
			return null;
		}

		// A fingerprint-like image: dark dots with short strokes, different for each seed.
		private static FingerRecord Finger(int seed)
		{
			// A fixed seed reproduces the same 40 dot positions, so Template(1) built twice gives
			// the same image, and different seeds give different images.
			Random random = new Random(seed);
			using (Bitmap bitmap = new Bitmap(256, 256))
			{
				using (Graphics g = Graphics.FromImage(bitmap))
				{
					g.Clear(Color.White);
					for (int i = 0; i < 40; i++)
					{
						// Next(10, 240) yields 10 to 239, so a 7-pixel dot ends by pixel 246,
						// inside the 256-pixel image.
						int x = random.Next(10, 240), y = random.Next(10, 240);
						g.FillEllipse(Brushes.Black, x, y, 7, 7);
					}
				}
				NImage image = NImage.FromBitmap(bitmap);
				NfeExtractionStatus status;
				NFRecord record = new NFExtractor().Extract(image.ToGrayscale(), NFPosition.LeftIndexFinger, NFImpressionType.LiveScanPlain, out status);
				// Fails the test at once if extraction gives no template, rather than later inside
				// the wizard.
				Assert.Equal(NfeExtractionStatus.TemplateCreated, status);
				return new FingerRecord(record, image, image);
			}
		}

		private static NTemplate Template(int seed)
		{
			NTemplate template = new NTemplate();
			// A template holding exactly one finger record.
			Finger(seed).AddToTemplate(template);
			return template;
		}

		private MainForm MainWindow(bool remote)
		{
			MainForm form = new MainForm();
			// Create passes false, so every wizard run here works against the local store.
			Field<RadioButton>(form, remote ? "rbRemote" : "rbLocal").Checked = true;
			return form;
		}

		// What the main window does on a scenario button: WizardData first, then the pages.
		private void Create(WizardScenario scenario)
		{
			// Order matters: WizardData is cleared and filled by PrepareWizardData before
			// CreatePages builds the pages. The form is disposed first, so the pages see only
			// WizardData.
			WizardData.ClearNewTemplates();
			WizardData.ClearData();
			using (MainForm form = MainWindow(false))
			{
				form.PrepareWizardData(scenario);
			}
			_wizard = new WizardForm(MainForm.CreatePages(scenario));
		}

		// The wizard without its modal loop, open on its first page.
		private void Start(WizardScenario scenario)
		{
			Create(scenario);
			// The first page is made current before Show, because the blocking Start is skipped.
			_wizard.ShowPage(0, false);
			_wizard.Show();
		}

		// The wizard with its modal loop (Start): one timer answers Yes to each message box (also while a step waits
		// for it), another runs the steps one after another and closes the wizard if it is still open 20 s on.
		private void RunModal(WizardScenario scenario, params Action[] steps)
		{
			Create(scenario);
			int step = 0;
			DateTime end = DateTime.Now.AddSeconds(20);
			using (Timer answer = new Timer { Interval = 50 })
			using (Timer next = new Timer { Interval = 200 })
			{
				answer.Tick += (sender, e) =>
				{
					// The dialog is found by its type name; the first button reading Yes or OK is
					// clicked.
					Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == "MessageBoxForm");
					if (box != null) box.Controls.OfType<Button>().First(b => b.Text == "Yes" || b.Text == "OK").PerformClick();
				};
				next.Tick += (sender, e) =>
				{
					// One step per 200 ms tick, so the events from one step are handled before the
					// next begins. Once the steps are used up, the wizard is closed only after the
					// 20 s deadline, unless a step already closed it.
					if (step < steps.Length) steps[step++]();
					else if (DateTime.Now > end) _wizard.Close();
				};
				answer.Start();
				next.Start();
				// Start blocks until the wizard closes; both timers fire inside its message loop.
				_wizard.Start();
			}
			// Fails if the wizard closed before every step had run.
			Assert.Equal(steps.Length, step);
		}

		// The first page's load path after the file dialog: the template's records go to the New* lists.
		private void Load(NTemplate template)
		{
			SelectModalityPage select = (SelectModalityPage)_wizard.GetPage(0);
			// The overload is picked by its exact parameter list, a single NTemplate.
			typeof(SelectModalityPage).GetMethod("LoadNTemplate", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(NTemplate) }, null).Invoke(select, new object[] { template });
		}

		private void LoadAndGoToSummary(NTemplate template)
		{
			Load(template);
			// After Load, ShowNext moves on to the summary page. The saved-template test shows
			// that this step puts the loaded records into Fingers, Palms and Faces.
			_wizard.ShowNext();
		}

		private void Click(string button)
		{
			Find<Button>(_wizard, button).PerformClick();
		}

		private void Next(string templateId)
		{
			Find<TextBox>(_wizard, "tbTemplateId").Text = templateId;
			Click("btnNext");
		}

		private string ResultText()
		{
			DateTime end = DateTime.Now.AddSeconds(20);
			// Matching may finish after the click returns, so the loop pumps messages until the
			// result page shows or 20 s pass. If it never shows, the field lookup runs on another
			// page and fails the test.
			while (!(_wizard.GetCurrentPage() is ResultPage) && DateTime.Now < end)
			{
				Application.DoEvents();
			}
			return Field<TextBox>(_wizard.GetCurrentPage(), "tbResult").Text;
		}

		private static LocalStore Store()
		{
			// Opens the store by its default file name; the asserts read the records written by
			// the wizard.
			return new LocalStore(LocalStore.DefaultFileName);
		}

		/// <summary>
		/// A full enrollment run. The wizard is disposed and set to null so the next Start begins
		/// fresh and Dispose skips it.
		/// </summary>
		private void Enroll(string id, int seed)
		{
			Start(WizardScenario.Enroll);
			LoadAndGoToSummary(Template(seed));
			Next(id);
			Assert.Equal(string.Format("Template enrolled successfully with id '{0}'.", id), ResultText());
			_wizard.Dispose();
			_wizard = null;
		}

		#endregion

		[Fact]
		public void MainWindowKeepsConnectionSettingsForTheNextStart()
		{
			using (MainForm form = MainWindow(true))
			{
				// The values are set on the shown form and saved on Close; the Reload and new
				// MainForm then check that they come back.
				form.Show();
				Field<TextBox>(form, "tbServerAddress").Text = "127.0.0.1";
				Field<NumericUpDown>(form, "nudClientPort").Value = 25452;
				Field<NumericUpDown>(form, "nudAdminPort").Value = 24932;
				Field<ComboBox>(form, "cbDbType").SelectedItem = "Accelerator";
				Field<ComboBox>(form, "cbTable").Text = "usertbl";
				form.Close();
			}
			ConnectionSettings.Default.Reload();
			using (MainForm form = new MainForm())
			{
				Assert.True(Field<RadioButton>(form, "rbRemote").Checked);
				Assert.Equal("127.0.0.1", Field<TextBox>(form, "tbServerAddress").Text);
				Assert.Equal(25452, Field<NumericUpDown>(form, "nudClientPort").Value);
				Assert.Equal(24932, Field<NumericUpDown>(form, "nudAdminPort").Value);
				Assert.Equal("usertbl", Field<ComboBox>(form, "cbTable").Text);

				// Starting a scenario sets WizardData from the window before any page is made.
				WizardData.CancelButtonWizardPage = "SummaryPage";
				// CancelButtonWizardPage was set just above so that the assert can show
				// PrepareWizardData resets it to empty.
				form.PrepareWizardData(WizardScenario.Identify);
				Assert.False(WizardData.UseLocalDb);
				Assert.True(WizardData.AcceleratorMode);
				Assert.Equal(WizardScenario.Identify, WizardData.Scenario);
				Assert.Equal("", WizardData.CancelButtonWizardPage);
			}
		}

		[Fact]
		public void EnrollmentIntoTheLocalStoreKeepsTheIdForTheNextStart()
		{
			Start(WizardScenario.Enroll);
			LoadAndGoToSummary(Template(1));
			Assert.Single(Find<ListView>(_wizard, "listView").Items.Cast<ListViewItem>());

			// An empty id keeps the summary page open and marks the id box red.
			Next("");
			Assert.IsType<SummaryPage>(_wizard.GetCurrentPage());
			Assert.Equal(Color.Red, Find<TextBox>(_wizard, "tbTemplateId").BackColor);

			Next("alice");
			Assert.Equal("Template enrolled successfully with id 'alice'.", ResultText());
			Assert.False(Find<Button>(_wizard, "btnNext").Enabled);
			Assert.NotNull(Store().Records["alice"]);
			// The indexer returns null for an id that was never enrolled.
			Assert.Null(Store().Records["bob"]);
		}

		[Fact]
		public void IdentificationOnTheLocalStoreListsMatchesOrNone()
		{
			// Seeds 1 and 2 are stored as alice and bob. A probe from seed 1 matches only alice;
			// seed 3 matches neither, giving "No matches found" plus a newline.
			Enroll("alice", 1);
			Enroll("bob", 2);

			Start(WizardScenario.Identify);
			LoadAndGoToSummary(Template(1));
			Click("btnNext");
			string result = ResultText();
			Assert.StartsWith("Matched with id=alice, score=", result);
			Assert.DoesNotContain("bob", result);
			// Disposed by hand, because the next Start replaces _wizard without disposing it.
			_wizard.Dispose();

			Start(WizardScenario.Identify);
			LoadAndGoToSummary(Template(3));
			Click("btnNext");
			Assert.Equal("No matches found" + Environment.NewLine, ResultText());
		}

		[Fact]
		public void CancelOnTheProgressPageStopsTheIdentification()
		{
			Enroll("alice", 1);
			Enroll("bob", 2);
			Start(WizardScenario.Identify);
			LoadAndGoToSummary(Template(1));
			// Invoke runs the click on the wizard's thread, whatever thread raises the event; the
			// first progress report cancels the run.
			IdentificationProgressDelegate cancel = (done, found) => _wizard.Invoke(new Action(() => Click("btnCancelIdentification")));
			LocalMatcher.Instance.IdentificationProgressChanged += cancel;
			try
			{
				Click("btnNext");
				Assert.Equal("Identification was canceled.", ResultText());
			}
			finally
			{
				// LocalMatcher.Instance is shared, so the handler is removed even when the assert
				// fails; otherwise later tests would be cancelled too.
				LocalMatcher.Instance.IdentificationProgressChanged -= cancel;
			}
		}

		[Fact]
		public void VerificationAgainstAnIdPickedFromTheBrowserOrUnknown()
		{
			Enroll("alice", 1);
			Enroll("bob", 2);
			using (LocalDatabaseBrowserForm browser = new LocalDatabaseBrowserForm())
			{
				browser.ShowItems(Store());
				ListBox ids = browser.Controls.OfType<ListBox>().Single();
				// The browser lists the ids in the order alice, bob.
				Assert.Equal(new[] { "alice", "bob" }, ids.Items.Cast<string>());
				ids.SelectedItem = "bob";
				Assert.Equal("bob", browser.GetSelectedDBID());
			}

			Start(WizardScenario.Verify);
			LoadAndGoToSummary(Template(2));
			Next("bob");
			Assert.StartsWith("Verified against id=bob" + Environment.NewLine + "    Fingerprint match details: score = ", ResultText());
			_wizard.Dispose();

			Start(WizardScenario.Verify);
			LoadAndGoToSummary(Template(2));
			Next("zed");
			// An id missing from the local store yields this message, not a failed match.
			Assert.Equal("Record with specified id (zed) not found in the local database. Please check if template ID is correct.", ResultText());
		}

		[Fact]
		public void SummaryAddsMoreRecordsOrDropsThemOnCancelAndRemovesOne()
		{
			ListView list = null;
			int merged = 0, afterCancel = 0, afterRemove = 0;
			string pageAfterCancel = null;
			// Step 2 adds a second finger through btnAdd and ShowNext, giving 2 rows. Step 3 adds
			// a third and cancels, which returns to SummaryPage still showing 2. Step 4 removes
			// the second row, leaving 1 finger, and step 5 cancels to end the wizard.
			RunModal(WizardScenario.Enroll,
				() => { LoadAndGoToSummary(Template(1)); list = Find<ListView>(_wizard, "listView"); },
				() => { Click("btnAdd"); WizardData.NewFingers.Add(Finger(2)); _wizard.ShowNext(); merged = list.Items.Count; },
				() => { Click("btnAdd"); WizardData.NewFingers.Add(Finger(3)); Click("btnCancel"); },
				() => { pageAfterCancel = _wizard.GetCurrentPage().Name; afterCancel = list.Items.Count; list.Items[1].Selected = true; Click("btnRemove"); },
				() => { afterRemove = WizardData.Fingers.Count; Click("btnCancel"); });
			Assert.Equal(2, merged);
			Assert.Equal("SummaryPage", pageAfterCancel);
			Assert.Equal(2, afterCancel);
			Assert.Equal(1, afterRemove);
		}

		[Fact]
		public void SavedTemplateLoadsBackWithItsRecords()
		{
			Start(WizardScenario.Enroll);
			WizardData.Fingers.Add(Finger(1));
			// The palm record reuses a finger template, so the saved template holds one finger,
			// one palm and one face.
			WizardData.Palms.Add(new Neurotec.Samples.Palms.PalmRecord(Finger(2).Template, null, null));
			NleDetectionDetails details;
			NleExtractionStatus status;
			// The face image is drawn into the test folder and freed after extraction.
			using (NImage face = NImage.FromFile(Neurotec.Tests.Faces.AddFacesPageTests.DrawFace(_folder, "face.png", 0)))
				WizardData.Faces.Add(new Neurotec.Samples.Faces.FaceRecord(new NLExtractor().Extract(face.ToGrayscale(), out details, out status), null, null));
			byte[] saved = WizardData.GetTemplateFromRecords().Save().ToByteArray();
			WizardData.ClearData();

			// Loaded palms go to the new records like the others: a cancelled load leaves nothing behind.
			Load(new NTemplate(saved));
			// Only the new lists are cleared. The empty Palms and Faces show that a load alone
			// commits nothing.
			WizardData.ClearNewTemplates();
			Assert.Empty(WizardData.Palms);
			Assert.Empty(WizardData.Faces);

			LoadAndGoToSummary(new NTemplate(saved));
			Assert.Single(WizardData.Fingers);
			Assert.Single(WizardData.Palms);
			Assert.Single(WizardData.Faces);
			// One row per modality: finger, palm and face.
			Assert.Equal(3, Find<ListView>(_wizard, "listView").Items.Count);
		}

		[Fact]
		public void PageInsertedAtTheCurrentPlaceComesBeforeTheCurrentPage()
		{
			WizardPage first = new WizardPage(), current = new WizardPage(), inserted = new WizardPage();
			_wizard = new WizardForm(first, current, new WizardPage());
			_wizard.ShowPage(1, false);
			// Inserting at the current index 1 moves the current page to index 2; it stays
			// current, and ShowPrev then reaches the inserted page.
			_wizard.InsertPage(1, inserted);
			Assert.Same(current, _wizard.GetCurrentPage());
			_wizard.ShowPrev();
			Assert.Same(inserted, _wizard.GetCurrentPage());
		}

		[Fact]
		public void MatchingSettingsOkKeepsTheValueAndDefaultsRestoreIt()
		{
			WizardData.UseLocalDb = true;
			using (SettingsForm form = new SettingsForm(SettingsForm.SettingsGroup.Matching))
			{
				form.Show();
				Assert.Equal(new[] { "General", "Remote", "Fingers", "Irises", "Palms" }, Only<TabControl>(form).TabPages.Cast<TabPage>().Select(p => p.Text));
				// Index 4 gives a threshold of 60 on OK, and Defaults later selects index 3,
				// giving 48; both are read back from LocalMatcher.Instance.
				Find<ComboBox>(form, "cbMatchingThreshold").SelectedIndex = 4;
				Find<Button>(form, "btnOk").PerformClick();
			}
			Assert.Equal(60, LocalMatcher.Instance.Matcher.MatchingThreshold);
			MatchingSettings.Default.Reload();
			Assert.Equal(60, MatchingSettings.Default.MatchingThreshold);

			using (SettingsForm form = new SettingsForm(SettingsForm.SettingsGroup.Matching))
			{
				form.Show();
				ComboBox threshold = Find<ComboBox>(form, "cbMatchingThreshold");
				Assert.Equal(4, threshold.SelectedIndex);
				Find<Button>(form, "btnDefaults").PerformClick();
				Assert.Equal(3, threshold.SelectedIndex);
				Find<Button>(form, "btnOk").PerformClick();
			}
			Assert.Equal(48, LocalMatcher.Instance.Matcher.MatchingThreshold);
		}

		[Fact]
		public void CancelBeforeSummaryAndCloseOnTheResultPageEndTheWizard()
		{
			// Cancel on the first page. The wizard is disposed before the second run replaces it.
			RunModal(WizardScenario.Enroll, () => { Click("btnCancel"); });
			_wizard.Dispose();

			string close = null;
			RunModal(WizardScenario.Enroll,
				() => { LoadAndGoToSummary(Template(1)); Next("alice"); },
				() => { close = Find<Button>(_wizard, "btnCancel").Text; Click("btnCancel"); });
			// After enrollment the cancel button reads Close.
			Assert.Equal("Close", close);
		}

		[Fact]
		public void EnrollmentReportsDuplicatesInsteadOfEnrolling()
		{
			Enroll("alice", 1);
			Start(WizardScenario.Enroll);
			LoadAndGoToSummary(Template(1));
			CheckBox duplicates = Find<CheckBox>(_wizard, "chbCheckForDuplicates");
			// The box is enabled by hand before it is checked. The run then reports alice as a
			// duplicate and does not store alice2.
			duplicates.Enabled = true;
			duplicates.Checked = true;
			Next("alice2");
			string result = ResultText();
			Assert.StartsWith("Template was not enrolled: duplicates were found.\r\nMatched with id=alice", result);
			Assert.Null(Store().Records["alice2"]);
			_wizard.Dispose();

			// The next run starts without the check: verification goes straight to its result.
			Start(WizardScenario.Verify);
			LoadAndGoToSummary(Template(1));
			Assert.False(_wizard.ContainsPage("MatchingProgressPage"));
		}

		[Fact]
		public void UnlicensedModalitiesStayOffWhenTheNewTemplateChoiceComesBack()
		{
			Start(WizardScenario.Enroll);
			// Switching to loading and back to a new template must leave the finger and voice
			// boxes disabled.
			Find<RadioButton>(_wizard, "rBtnLoad").Checked = true;
			Find<RadioButton>(_wizard, "rBtnEnrollNew").Checked = true;
			Assert.False(Find<CheckBox>(_wizard, "chbFingerprints").Enabled);
			Assert.False(Find<CheckBox>(_wizard, "chbVoice").Enabled);
		}
	}
}
