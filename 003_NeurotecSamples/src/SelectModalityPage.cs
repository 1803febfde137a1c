/*
 * Builds the wizard page where the user either picks biometric modalities for a new template or
 * loads an existing template from a file, and turns that choice into WizardData records and wizard
 * pages. The constructor calls EnableControls, which reads license state and the static
 * _lastSelectedModalities to enable and pre-check the checkboxes and the standards radio buttons.
 * When Next is clicked, wizard_ClickNext either loads the chosen file through
 * LoadTemplateFromFileDialog and the Load* methods, which fill WizardData, or inserts and removes
 * the per-modality capture pages. PageOpened subscribes the Next and Settings handlers and
 * PageClosed removes them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Neurotec.Biometrics;
using Neurotec.Biometrics.Standards;
using Neurotec.Gui;
using Neurotec.Images;

namespace Neurotec.Samples
{
	public partial class SelectModalityPage : WizardPage
	{
		#region Private Fields

		/// <summary>
		/// Static, so checkbox choices carry over to every later instance of this page in the
		/// process. Keys are the plain checkbox texts such as "Fingerprints", and values are the
		/// last saved Checked state.
		/// </summary>
		private static Dictionary<string, bool> _lastSelectedModalities = new Dictionary<string, bool>();

		#endregion

		#region Public Constructor

		/// <summary>
		/// Chains to the parameterless constructor so the controls exist and licenses are applied
		/// before Title is overwritten.
		/// </summary>
		public SelectModalityPage(string title)
			: this()
		{
			Title = title;
		}

		#endregion

		#region Public methods

		public SelectModalityPage()
		{
			InitializeComponent();

			// The second filter entry lets the user pick a file with any extension.
			openTemplateDialog.Filter = "Template (*.dat;*.data)|*.dat;*.data| All files (*.*) | *.*";

			EnableControls();
		}

		/// <summary>
		/// Enables a modality checkbox only if its extraction license is active and, when the
		/// scenario is not Enroll, its matching license is active too. Matching licenses are
		/// checked only with a local database; otherwise they count as present. For example, with
		/// FaceExtraction active, FaceMatching inactive, UseLocalDb true and scenario Enroll, Faces
		/// stays enabled; in any other scenario it is disabled and labelled "Faces (No license
		/// present)".
		/// </summary>
		private void EnableControls()
		{
			bool isEnroll = WizardData.Scenario == WizardScenario.Enroll;

			bool fingerExtractor = Licensing.NLicense.IsComponentActivated("Biometrics.FingerExtraction");
			bool faceExtractor = Licensing.NLicense.IsComponentActivated("Biometrics.FaceExtraction");
			bool irisExtractor = Licensing.NLicense.IsComponentActivated("Biometrics.IrisExtraction");
			bool palmExtractor = Licensing.NLicense.IsComponentActivated("Biometrics.PalmExtraction");
			bool voiceExtractor = Licensing.NLicense.IsComponentActivated("Biometrics.VoiceExtraction");

			bool fingerMatching = true;
			bool faceMatching = true;
			bool irisMatching = true;
			bool palmMatching = true;
			bool voiceMatching = true;

			if (WizardData.UseLocalDb)
			{
				fingerMatching = Licensing.NLicense.IsComponentActivated("Biometrics.FingerMatching");
				faceMatching = Licensing.NLicense.IsComponentActivated("Biometrics.FaceMatching");
				irisMatching = Licensing.NLicense.IsComponentActivated("Biometrics.IrisMatching");
				palmMatching = Licensing.NLicense.IsComponentActivated("Biometrics.PalmMatching");
				voiceMatching = Licensing.NLicense.IsComponentActivated("Biometrics.VoiceMatching");
			}

			if (fingerExtractor && (fingerMatching || isEnroll))
			{
				chbFingerprints.Enabled = true;
				// The text is reset before the lookup because it is also the dictionary key; a
				// disabled label with the suffix would never match a stored entry.
				chbFingerprints.Text = "Fingerprints";

				if (_lastSelectedModalities.ContainsKey(chbFingerprints.Text))
				{
					chbFingerprints.Checked = _lastSelectedModalities[chbFingerprints.Text];
				}
				else
				{
					// First-time default: fingerprints, faces, irises and voice start checked,
					// while palms start unchecked.
					chbFingerprints.Checked = true;

					_lastSelectedModalities.Add(chbFingerprints.Text, chbFingerprints.Checked);
				}
			}
			else
			{
				chbFingerprints.Enabled = false;
				chbFingerprints.Text = "Fingerprints (No license present)";
			}

			if (faceExtractor && (faceMatching || isEnroll))
			{
				chbFaces.Enabled = true;
				chbFaces.Text = "Faces";

				if (_lastSelectedModalities.ContainsKey(chbFaces.Text))
				{
					chbFaces.Checked = _lastSelectedModalities[chbFaces.Text];
				}
				else
				{
					chbFaces.Checked = true;

					_lastSelectedModalities.Add(chbFaces.Text, chbFaces.Checked);
				}
			}
			else
			{
				chbFaces.Enabled = false;
				chbFaces.Text = "Faces (No license present)";
			}

			if (irisExtractor && (irisMatching || isEnroll))
			{
				chbIrises.Enabled = true;
				chbIrises.Text = "Irises";

				if (_lastSelectedModalities.ContainsKey(chbIrises.Text))
				{
					chbIrises.Checked = _lastSelectedModalities[chbIrises.Text];
				}
				else
				{
					chbIrises.Checked = true;

					_lastSelectedModalities.Add(chbIrises.Text, chbIrises.Checked);
				}
			}
			else
			{
				chbIrises.Enabled = false;
				chbIrises.Text = "Irises (No license present)";
			}

			if (palmExtractor && (palmMatching || isEnroll))
			{
				chbPalms.Enabled = true;
				chbPalms.Text = "Palms";

				if (_lastSelectedModalities.ContainsKey(chbPalms.Text))
				{
					chbPalms.Checked = _lastSelectedModalities[chbPalms.Text];
				}
				else
				{
					chbPalms.Checked = false;

					_lastSelectedModalities.Add(chbPalms.Text, chbPalms.Checked);
				}
			}
			else
			{
				chbPalms.Enabled = false;
				chbPalms.Text = "Palms (No license present)";
			}

			if (voiceExtractor && (voiceMatching || isEnroll))
			{
				chbVoice.Enabled = true;
				chbVoice.Text = "Voice";

				if (_lastSelectedModalities.ContainsKey(chbVoice.Text))
				{
					chbVoice.Checked = _lastSelectedModalities[chbVoice.Text];
				}
				else
				{
					chbVoice.Checked = true;

					_lastSelectedModalities.Add(chbVoice.Text, chbVoice.Checked);
				}
			}
			else
			{
				chbVoice.Enabled = false;
				chbVoice.Text = "Voice (No license present)";
			}

			EnableStandardsControls(fingerExtractor, faceExtractor, irisExtractor);
		}

		/// <summary>
		/// Appends " (No license present)" to each standard format it cannot offer, so repeated
		/// calls on one instance would append the suffix again. Each ANSI/ISO pair shares one
		/// Enabled value.
		/// </summary>
		private void EnableStandardsControls(bool fingerExtractor, bool faceExtractor, bool irisExtractor)
		{
			bool anTemplate = Licensing.NLicense.IsComponentActivated("Biometrics.Standards.Fingers");
			bool finRecord = Licensing.NLicense.IsComponentActivated("Biometrics.Standards.FingerTemplates");
			bool facRecord = Licensing.NLicense.IsComponentActivated("Biometrics.Standards.Faces");
			bool iirRecord = Licensing.NLicense.IsComponentActivated("Biometrics.Standards.Irises");

			rbANTemplate.Enabled = finRecord;
			if (!rbANTemplate.Enabled)
			{
				rbANTemplate.Text += " (No license present)";
			}

			rbFMRecordAnsi.Enabled = rbFMRecordIso.Enabled = finRecord;
			if (!finRecord)
			{
				rbFMRecordAnsi.Text += " (No license present)";
				rbFMRecordIso.Text += " (No license present)";
			}

			rbFIRecordAnsi.Enabled = rbFIRecordIso.Enabled = anTemplate && fingerExtractor;
			if (!anTemplate || !fingerExtractor)
			{
				rbFIRecordAnsi.Text += " (No license present)";
				rbFIRecordIso.Text += " (No license present)";
			}

			rbFCRecordAnsi.Enabled = rbFCRecordIso.Enabled = facRecord && faceExtractor;
			if (!facRecord || !faceExtractor)
			{
				rbFCRecordAnsi.Text += " (No license present)";
				rbFCRecordIso.Text += " (No license present)";
			}

			rbIIRecordAnsi.Enabled = rbIIRecordIso.Enabled = iirRecord && irisExtractor;

			if (!iirRecord || !irisExtractor)
			{
				rbIIRecordAnsi.Text += " (No license present)";
				rbIIRecordIso.Text += " (No license present)";
			}

			// Only the ANSI buttons are tested because every ISO button mirrors its ANSI partner's
			// Enabled value.
			rbStandards.Enabled = rbANTemplate.Enabled || rbFMRecordAnsi.Enabled || rbFIRecordAnsi.Enabled || rbFCRecordAnsi.Enabled || rbIIRecordAnsi.Enabled;

			// rbANTemplate is checked by the designer, so when it is disabled the first enabled
			// format in the order FM, FI, FC, II gets checked instead; if none is enabled,
			// rbStandards is disabled as well.
			if (!rbANTemplate.Enabled)
			{
				if (rbFMRecordAnsi.Enabled)
				{
					rbFMRecordAnsi.Checked = true;
				}
				else if (rbFIRecordAnsi.Enabled)
				{
					rbFIRecordAnsi.Checked = true;
				}
				else if (rbFCRecordAnsi.Enabled)
				{
					rbFCRecordAnsi.Checked = true;
				}
				else if (rbIIRecordAnsi.Enabled)
				{
					rbIIRecordAnsi.Checked = true;
				}
			}
		}

		/// <summary>
		/// Returns false when the dialog is dismissed or loading fails; on failure the error is
		/// shown and the new-template lists in WizardData are emptied so no partial result is left
		/// behind. rBtnLoad is tested before the format buttons, because rbANTemplate may still be
		/// checked when the Briradex option is chosen.
		/// </summary>
		private bool LoadTemplateFromFileDialog()
		{
			if (openTemplateDialog.ShowDialog() != DialogResult.OK)
			{
				return false;
			}

			try
			{
				byte[] bytes = File.ReadAllBytes(openTemplateDialog.FileName);

				if (rBtnLoad.Checked)
				{
					return LoadNTemplate(bytes);
				}
				else if (rbANTemplate.Checked)
				{
					return LoadANTemplate(bytes);
				}

				// Any checked ISO button selects the ISO variant; otherwise ANSI is used, e.g.
				// rbFIRecordIso gives Iso and rbFCRecordAnsi gives Ansi.
				BdifStandard standard = rbFMRecordIso.Checked || rbFIRecordIso.Checked || rbFCRecordIso.Checked || rbIIRecordIso.Checked ? BdifStandard.Iso : BdifStandard.Ansi;

				// FM records are converted straight into a template with no image extraction, so
				// they load on the calling thread.
				if (rbFMRecordAnsi.Checked || rbFMRecordIso.Checked)
				{
					return LoadFMRecord(bytes, standard);
				}

				// FI, II and FC records need extraction from images, so they run through
				// LongTaskForm; the bytes and standard travel as a two-element array that each
				// worker method unpacks by index.
				object[] bytesAndStandard = new object[] { bytes, standard };
				RunWorkerCompletedEventArgs result = null;

				if (rbFIRecordAnsi.Checked || rbFIRecordIso.Checked)
				{
					result = LongTaskForm.RunLongTask("Loading record ...", new DoWorkEventHandler(LoadFIRecord), bytesAndStandard);
				}
				else if (rbIIRecordAnsi.Checked || rbIIRecordIso.Checked)
				{
					result = LongTaskForm.RunLongTask("Loading record ...", new DoWorkEventHandler(LoadIIRecord), bytesAndStandard);
				}
				else
				{
					// Reached when the FC ANSI or ISO button is checked, the only formats left
					// after the earlier branches.
					result = LongTaskForm.RunLongTask("Loading record ...", new DoWorkEventHandler(LoadFCRecord), bytesAndStandard);
				}

				if (result.Error != null)
				{
					Utilities.ShowError(result.Error.ToString());
					WizardData.ClearNewTemplates();
					return false;
				}
				else
				{
					// Each worker sets Result to true when it finishes without throwing.
					return (bool)result.Result;
				}
			}
			catch (Exception ex)
			{
				Utilities.ShowError(ex.ToString());
				WizardData.ClearNewTemplates();
				return false;
			}
		}

		/// <summary>
		/// Parses with Standard validation, converts the record to an NTemplate and hands it to the
		/// shared loader.
		/// </summary>
		private bool LoadANTemplate(byte[] bytes)
		{
			Neurotec.Biometrics.Standards.ANTemplate anTemplate = new Neurotec.Biometrics.Standards.ANTemplate(new Neurotec.IO.NBuffer(bytes), ANValidationLevel.Standard);
			return LoadNTemplate(anTemplate.ToNTemplate());
		}

		private bool LoadFMRecord(byte[] bytes, BdifStandard standard)
		{
			Neurotec.Biometrics.Standards.FMRecord fmRecord = new Neurotec.Biometrics.Standards.FMRecord(new Neurotec.IO.NBuffer(bytes), standard);
			return LoadNTemplate(fmRecord.ToNTemplate());
		}

		/// <summary>
		/// Runs on the long-task worker. Every finger view is turned into a grayscale image and
		/// extracted using the view's position and impression type; the first view that does not
		/// yield a template throws, stopping the rest, and the caller then clears WizardData.
		/// </summary>
		private void LoadFIRecord(object sender, DoWorkEventArgs e)
		{
			byte[] bytes = (byte[])((object[])e.Argument)[0];
			BdifStandard standard = (BdifStandard)((object[])e.Argument)[1];

			WizardData.ClearNewTemplates();

			using (FIRecord firecord = new FIRecord(bytes, standard))
			{
				NFExtractor extractor = Samples.Fingers.Tools.Extractor;

				foreach (FirFingerView view in firecord.FingerViews)
				{
					using (NImage image = view.ToNImage())
					using (NGrayscaleImage img = image.ToGrayscale())
					{
						// The three constructor arguments are left null; original image, template
						// and processed image are filled in afterwards.
						Neurotec.Samples.Fingers.FingerRecord fingerRecord = new Neurotec.Samples.Fingers.FingerRecord(null, null, null);

						// Images are cloned because the using blocks dispose the source images at
						// the end of each iteration.
						fingerRecord.OriginalImage = image.Clone() as NImage;

						NfeExtractionStatus extractionResult;
						fingerRecord.Template = extractor.Extract(img, view.Position, view.ImpressionType, out extractionResult);
						if (extractionResult != NfeExtractionStatus.TemplateCreated)
						{
							throw new SampleException(String.Format("Failed to extract finger image, reason: {0}", extractionResult));
						}

						fingerRecord.Image = img.Clone() as NImage;

						WizardData.NewFingers.Add(fingerRecord);
					}
				}
			}

			e.Result = true;
		}

		/// <summary>
		/// Same flow as LoadFIRecord for iris images; the position is passed as Unknown, and the
		/// segmentation details are kept with each record together with a clone of the original
		/// image.
		/// </summary>
		private void LoadIIRecord(object sender, DoWorkEventArgs e)
		{
			byte[] bytes = (byte[])((object[])e.Argument)[0];
			BdifStandard standard = (BdifStandard)((object[])e.Argument)[1];

			WizardData.ClearNewTemplates();

			using (IIRecord iirecord = new IIRecord(bytes, standard))
			{
				NEExtractor extractor = Samples.Irises.Tools.Extractor;

				foreach (IirIrisImage view in iirecord.IrisImages)
				{
					using (NImage image = view.ToNImage())
					using (NGrayscaleImage img = image.ToGrayscale())
					{
						NeeExtractionStatus extractionStatus;
						NeeSegmentationDetails segmentationDetails;

						NERecord record = extractor.Extract(img, NEPosition.Unknown, out segmentationDetails, out extractionStatus);

						if (extractionStatus != NeeExtractionStatus.TemplateCreated)
						{
							throw new SampleException(String.Format("Failed to extract iris image, reason: {0}", extractionStatus));
						}
						else
						{
							WizardData.NewIrises.Add(new Neurotec.Samples.Irises.IrisRecord(record, segmentationDetails, image.Clone() as NImage));
						}
					}
				}
			}

			e.Result = true;
		}

		/// <summary>
		/// Same flow for face images. The extractor's template size is set from the scenario before
		/// any extraction, so enrollment and identification produce different sizes.
		/// </summary>
		private void LoadFCRecord(object sender, DoWorkEventArgs e)
		{
			byte[] bytes = (byte[])((object[])e.Argument)[0];
			BdifStandard standard = (BdifStandard)((object[])e.Argument)[1];

			WizardData.ClearNewTemplates();

			using (FCRecord fcrecord = new FCRecord(bytes, standard))
			{
				NLExtractor extractor = Samples.Faces.Tools.Extractor;
				extractor.TemplateSize = WizardData.Scenario == WizardScenario.Enroll ? Samples.Faces.Tools.EnrollTemplateSize : Samples.Faces.Tools.IdentificationTemplateSize;
				foreach (FcrFaceImage view in fcrecord.FaceImages)
				{
					using (NImage image = view.ToNImage())
					using (NGrayscaleImage img = image.ToGrayscale())
					{
						NleExtractionStatus extractionStatus;
						NleDetectionDetails detectionDetails;

						NLTemplate template = extractor.Extract(img, out detectionDetails, out extractionStatus);

						if (extractionStatus != NleExtractionStatus.TemplateCreated)
						{
							throw new SampleException(String.Format("Face extraction failed, reason: {0}", extractionStatus));
						}
						else
						{
							WizardData.NewFaces.Add(new Neurotec.Samples.Faces.FaceRecord(template, image.Clone() as NImage, new NleDetectionDetails[] { detectionDetails }));
						}
					}
				}

				e.Result = true;
			}
		}

		/// <summary>
		/// Clears earlier results, then copies every modality the template contains into
		/// WizardData; missing modalities are skipped by the null checks. Fingers, palms, irises
		/// and voices get one record per entry, while all faces go into a single FaceRecord. Always
		/// returns true.
		/// </summary>
		private bool LoadNTemplate(Neurotec.Biometrics.NTemplate template)
		{
			WizardData.ClearNewTemplates();

			if (template.Fingers != null)
			{
				foreach (NFRecord record in template.Fingers.Records)
				{
					WizardData.NewFingers.Add(new Neurotec.Samples.Fingers.FingerRecord(record, null, null));
				}
			}

			if (template.Palms != null)
			{
				foreach (NFRecord record in template.Palms.Records)
				{
					WizardData.NewPalms.Add(new Neurotec.Samples.Palms.PalmRecord(record, null, null));
				}
			}

			if (template.Irises != null)
			{
				foreach (NERecord record in template.Irises.Records)
				{
					WizardData.NewIrises.Add(new Neurotec.Samples.Irises.IrisRecord(record));
				}
			}

			if (template.Voices != null)
			{
				foreach (NSRecord record in template.Voices.Records)
				{
					WizardData.NewVoices.Add(new Neurotec.Samples.Voices.VoiceRecord(null, record));
				}
			}

			if (template.Faces != null)
			{
				WizardData.NewFaces.Add(new Neurotec.Samples.Faces.FaceRecord(template.Faces, null, null));
			}

			return true;
		}

		private bool LoadNTemplate(byte[] bytes)
		{
			Biometrics.NTemplate template = new Biometrics.NTemplate(bytes);

			return LoadNTemplate(template);
		}

		#endregion

		#region UI events

		/// <summary>
		/// CheckedChanged fires for the button being unchecked as well as the one being checked, so
		/// only the checked button does the update. Checkboxes stay enabled only for a new template
		/// and only if their label lacks the suffix added by EnableControls, so the two suffix
		/// strings must match.
		/// </summary>
		void RadioButtonCheckedChanged(object sender, EventArgs e)
		{
			RadioButton radioButton = sender as RadioButton;
			if (radioButton.Checked)
			{
				foreach (CheckBox chb in new CheckBox[] { chbFaces, chbFingerprints, chbIrises, chbPalms, chbVoice })
					chb.Enabled = rBtnEnrollNew.Checked && !chb.Text.EndsWith("(No license present)");
				gbTemplateType.Enabled = rbStandards.Checked;
			}
		}

		void wizard_ClickSettings(object sender, EventArgs e)
		{
			SettingsForm.ShowSettingsForm(this, SettingsForm.SettingsGroup.Extraction, "");
		}

		/// <summary>
		/// For loading, the capture pages are dropped and a SummaryPage is added if missing. For a
		/// new template, each checked modality's page goes right after the nearest earlier page
		/// present in the order fingerprints, faces, irises, palms, voices, or after this page.
		/// Example: faces and voice checked gives this page, faces, voice. Setting cancel to true
		/// marks the click as not accepted.
		/// </summary>
		void wizard_ClickNext(object sender, EventArgs e, out bool cancel)
		{
			cancel = false;

			if (!rBtnEnrollNew.Checked)
			{
				if (LoadTemplateFromFileDialog())
				{
					_wizard.RemovePage("AddFingerprintsPage");
					_wizard.RemovePage("AddFacesPage");
					_wizard.RemovePage("AddIrisesPage");
					_wizard.RemovePage("AddPalmsPage");
					_wizard.RemovePage("AddVoicesPage");

					if (!_wizard.ContainsPage("SummaryPage"))
					{
						_wizard.AddPage(new SummaryPage());
					}
				}
				else
				{
					cancel = true;
				}
			}
			else
			{
				if (chbFingerprints.Checked)
				{
					if (!_wizard.ContainsPage("AddFingerprintsPage"))
					{
						_wizard.InsertAfterPage(Name, new Neurotec.Samples.Fingers.AddFingerprintsPage());
					}
				}
				else
				{
					_wizard.RemovePage("AddFingerprintsPage");
				}
				// Only enabled boxes are saved, so an unlicensed modality never gets an entry
				// under its plain name.
				if (chbFingerprints.Enabled)
				{
					_lastSelectedModalities[chbFingerprints.Text] = chbFingerprints.Checked;
				}

				if (chbFaces.Checked)
				{
					if (!_wizard.ContainsPage("AddFacesPage"))
					{
						WizardPage page = new Neurotec.Samples.Faces.AddFacesPage();
						if (!_wizard.InsertAfterPage("AddFingerprintsPage", page))
						{
							_wizard.InsertAfterPage(Name, page);
						}
					}
				}
				else
				{
					_wizard.RemovePage("AddFacesPage");
				}
				if (chbFaces.Enabled)
				{
					_lastSelectedModalities[chbFaces.Text] = chbFaces.Checked;
				}

				if (chbIrises.Checked)
				{
					WizardPage page = new Neurotec.Samples.Irises.AddIrisesPage();
					// The short-circuit chain inserts only when no iris page exists yet, trying
					// after faces, then fingerprints, then this page.
					if (!_wizard.ContainsPage("AddIrisesPage") && !_wizard.InsertAfterPage("AddFacesPage", page) && !_wizard.InsertAfterPage("AddFingerprintsPage", page))
					{
						_wizard.InsertAfterPage(Name, page);
					}
				}
				else
				{
					_wizard.RemovePage("AddIrisesPage");
				}
				if (chbIrises.Enabled)
				{
					_lastSelectedModalities[chbIrises.Text] = chbIrises.Checked;
				}

				if (chbPalms.Checked)
				{
					// Outside enrollment, palms cannot be combined with other modalities. This
					// return happens after the earlier modalities' pages and saved choices have
					// already been updated.
					if (WizardData.Scenario != WizardScenario.Enroll)
					{
						if (chbFaces.Checked || chbFingerprints.Checked || chbIrises.Checked || chbVoice.Checked)
						{
							Utilities.ShowError("Matching results fusion of palms and other biometric modalities is not supported.\nPlease unselect palms or other modalities.");
							cancel = true;
							return;
						}
					}

					if (!_wizard.ContainsPage("AddPalmsPage"))
					{
						WizardPage page = new Neurotec.Samples.Palms.AddPalmsPage();
						if (!_wizard.InsertAfterPage("AddIrisesPage", page) && !_wizard.InsertAfterPage("AddFacesPage", page) && !_wizard.InsertAfterPage("AddFingerprintsPage", page))
						{
							_wizard.InsertAfterPage(Name, page);
						}
					}
				}
				else
				{
					_wizard.RemovePage("AddPalmsPage");
				}
				if (chbPalms.Enabled)
				{
					_lastSelectedModalities[chbPalms.Text] = chbPalms.Checked;
				}

				if (chbVoice.Checked)
				{
					if (!_wizard.ContainsPage("AddVoicesPage"))
					{
						WizardPage page = new Neurotec.Samples.Voices.AddVoicesPage();
						if (!_wizard.InsertAfterPage("AddPalmsPage", page) && !_wizard.InsertAfterPage("AddIrisesPage", page) && !_wizard.InsertAfterPage("AddFacesPage", page) && !_wizard.InsertAfterPage("AddFingerprintsPage", page))
						{
							_wizard.InsertAfterPage(Name, page);
						}
					}
				}
				else
				{
					_wizard.RemovePage("AddVoicesPage");
				}
				if (chbVoice.Enabled)
				{
					_lastSelectedModalities[chbVoice.Text] = chbVoice.Checked;
				}

				// Pages for unchecked modalities have already been removed by the time this check
				// cancels.
				if (!chbFingerprints.Checked && !chbFaces.Checked && !chbIrises.Checked && !chbPalms.Checked && !chbVoice.Checked)
				{
					Utilities.ShowError("Please select at least one biometrics type");
					cancel = true;
				}
			}
		}

		/// <summary>
		/// Handlers are attached only while the page is open so that Next and Settings act on this
		/// page alone; Previous is disabled here.
		/// </summary>
		private void SelectModalityPage_PageOpened(WizardPage page, bool prevPageCanceled)
		{
			_wizard.ClickNext += new WizardForm.WizardButtonClickEvent(wizard_ClickNext);

			_wizard.ClickSettings += new EventHandler(wizard_ClickSettings);

			_wizard.ButtonCancelEnabled = true;
			_wizard.ButtonNextEnabled = true;
			_wizard.ButtonPreviousEnabled = false;
			_wizard.ButtonSettingsEnabled = true;
		}

		/// <summary>
		/// Removing new delegate instances works because delegate equality compares target and
		/// method.
		/// </summary>
		private void SelectModalityPage_PageClosed(WizardPage page)
		{
			_wizard.ClickNext -= new WizardForm.WizardButtonClickEvent(wizard_ClickNext);

			_wizard.ClickSettings -= new EventHandler(wizard_ClickSettings);

		}


		#endregion
	}
}
