/*
 * Wizard page that lists the biometric records gathered in WizardData, shows the selected one in a
 * view panel and validates the input before the wizard moves on. Each time the page opens, it
 * settles the pending templates, rebuilds the list by modality and hooks the wizard's Next and
 * Settings buttons, which the close handler unhooks. A selection sets _selected and
 * _selectedRecord, which the remove, editor and save-image buttons then use. The zoom slider
 * drives the current view. The duplicate-check box inserts or removes a matching progress page
 * right after this page.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;


using Neurotec.Biometrics;
using Neurotec.Biometrics.Gui;
using Neurotec.Devices;
using Neurotec.Gui;
using Neurotec.Licensing;
using Neurotec.Samples.Common;
using Neurotec.Samples.Fingers;
using Neurotec.Samples.Faces;
using Neurotec.Samples.Irises;
using Neurotec.Samples.LatentFingerprints;
using Neurotec.Samples.Matching;
using Neurotec.Samples.Palms;
using Neurotec.Samples.Properties;
using Neurotec.Samples.Voices;
using Neurotec.Images;
using Neurotec.IO;

namespace Neurotec.Samples
{
	public partial class SummaryPage : WizardPage
	{
		/// <summary>
		/// The selected list item and its record, both null when nothing is selected; the remove,
		/// editor and save-image handlers read them.
		/// </summary>
		private ListViewItem _selected;
	    private AbstractBiometricRecord _selectedRecord;
	    /// <summary>
	    /// The view created for the selected record. It is kept as object, so zoom is applied only
	    /// when it is an NView.
	    /// </summary>
	    private object _selectedView;
	    /// <summary>
	    /// One group per modality, added in the order fingers, palms, faces, irises, voices; the
	    /// Next check counts items in each group.
	    /// </summary>
	    private readonly ListViewGroup _fingersGroup;
		private readonly ListViewGroup _palmsGroup;
		private readonly ListViewGroup _facesGroup;
		private readonly ListViewGroup _irisesGroup;
		private readonly ListViewGroup _voicesGroup;
		
		public SummaryPage()
		{
			InitializeComponent();
			_wizard = new WizardForm();

			_fingersGroup = new ListViewGroup("Fingers", "Fingers");
			listView.Groups.Add(_fingersGroup);
			_palmsGroup = new ListViewGroup("Palms", "Palms");
			listView.Groups.Add(_palmsGroup);
			_facesGroup = new ListViewGroup("Faces", "Faces");
			listView.Groups.Add(_facesGroup);
			_irisesGroup = new ListViewGroup("Irises", "Irises");
			listView.Groups.Add(_irisesGroup);
			_voicesGroup = new ListViewGroup("Voices", "Voices");
			listView.Groups.Add(_voicesGroup);

			// The duplicate check is offered when any matching component is licensed or a
			// non-local database is in use. Otherwise the box stays disabled, and PageOpened keeps
			// it hidden.
			if (NLicense.IsComponentActivated("Biometrics.FingerMatching") || NLicense.IsComponentActivated("Biometrics.FaceMatching") || 
				NLicense.IsComponentActivated("Biometrics.IrisMatching") || NLicense.IsComponentActivated("Biometrics.PalmMatching") ||
				NLicense.IsComponentActivated("Biometrics.VoiceMatching") || !WizardData.UseLocalDb)
            {
				chbCheckForDuplicates.Enabled = true;
			}
			else
			{
				chbCheckForDuplicates.Enabled = false;
			}
            // Offers the image formats that NImages reports it can save, for use by Save Image.
            saveImageDialog.Filter = NImages.GetSaveFileFilterString();
			
		}
		
		private void tbTemplateId_TextChanged(object sender, EventArgs e)
		{
			// Clears the red background that the Next check sets on an empty id, once the user
			// types.
			tbTemplateId.BackColor = SystemColors.Window;
		}

		private void wizard_ClickSettings(object sender, EventArgs e)
		{
			SettingsForm.ShowSettingsForm(this, SettingsForm.SettingsGroup.Matching, "");
		}

		private void btnSave_Click(object sender, EventArgs e)
		{
			// Nothing is saved while the list is empty. The file gets the template built from all
			// records in WizardData, not just the selected one.
			if (listView.Items.Count > 0)
			{
				if (saveFileDialog.ShowDialog() == DialogResult.OK)
				{
					try
					{
						NTemplate template = WizardData.GetTemplateFromRecords();
						File.WriteAllBytes(saveFileDialog.FileName, template.Save().ToByteArray());
					}
				    catch (Exception ex)
					{
					    Utilities.ShowError(ex);
					}

				}
			}
		}

		/// <summary>
		/// Rebuilds the list from WizardData. BeginUpdate and EndUpdate in a try/finally stop
		/// redraws during the refill and turn them back on even if a step throws. Image indexes
		/// follow the imageList order: 0 fingerprint for fingers and palms, 1 face, 2 iris, 3
		/// voice. Each Tag holds its record for the other handlers.
		/// </summary>
		private void OnTemplateItemsAdd()
		{
			listView.BeginUpdate();
			listView.Items.Clear();
			try
			{
				foreach (FingerRecord r in WizardData.Fingers)
				{
					ListViewItem item = listView.Items.Add(new ListViewItem(r.ToString(), 0, _fingersGroup));
					item.Tag = r;
				}
				foreach (PalmRecord r in WizardData.Palms)
				{
					ListViewItem item = listView.Items.Add(new ListViewItem(r.ToString(), 0, _palmsGroup));
					item.Tag = r;
				}
				foreach (FaceRecord r in WizardData.Faces)
				{
					ListViewItem item = listView.Items.Add(new ListViewItem(r.ToString(), 1, _facesGroup));
					item.Tag = r;
				}
				foreach (IrisRecord r in WizardData.Irises)
				{
					ListViewItem item = listView.Items.Add(new ListViewItem(r.ToString(), 2, _irisesGroup));
					item.Tag = r;
				}
				foreach (VoiceRecord r in WizardData.Voices)
				{
					ListViewItem item = listView.Items.Add(new ListViewItem(r.ToString(), 3, _voicesGroup));
					item.Tag = r;
				}
			}
			finally
			{
				listView.EndUpdate();
			}
		}

		private void btnRemove_Click(object sender, EventArgs e)
		{
			if (!Utilities.ShowQuestion("Remove item?"))
				return;
			// _selected is set here because the button is enabled only while an item is selected.
			// Example: removing index 0 of 3 gives newIndex 0, which is the former second item
			// after the shift. Removing index 2 gives 1. Removing the only item gives -1, which
			// clears the view panel.
			int index = _selected.Index;
			int newIndex;
			if (index == 0)
			{
				if (listView.Items.Count > 1)
					newIndex = 0;
				else
					newIndex = -1;
			}
			else
			{
				newIndex = index - 1;
			}

			AbstractBiometricRecord record = listView.Items[index].Tag as AbstractBiometricRecord;
		    // Palm is tested first, so a record that matches several of these types is removed
		    // from Palms only.
		    if (record is PalmRecord)
		    {
		        WizardData.Palms.Remove(record as PalmRecord);
		    }
		    else if (record is FingerRecord)
		    {
		        WizardData.Fingers.Remove(record as FingerRecord);
		    }
		    else if (record is IrisRecord)
		    {
		        WizardData.Irises.Remove(record as IrisRecord);
		    }
		    else if (record is FaceRecord)
		    {
		        WizardData.Faces.Remove(record as FaceRecord);
		    }
		    else if (record is VoiceRecord)
		    {
		        WizardData.Voices.Remove(record as VoiceRecord);
		    }
		    listView.Items.RemoveAt(index);

			// Setting Selected raises SelectedIndexChanged, which updates the buttons and draws
			// the new selection.
			if (newIndex != -1)
			{
				listView.Items[newIndex].Selected = true;
			}
            else
			{
                panelNView.Controls.Clear();
			}
		}

		private void btnAdd_Click(object sender, EventArgs e)
		{
			// Stores this page's name in WizardData; PageOpened resets it to empty.
			WizardData.CancelButtonWizardPage = Name;

			int i = 1;
			// Removes the page at index 1 while the current page number is above 1, then shows
			// page 0 so capture starts again.
			while (i < _wizard.CurrentPageNumber)
			{
				_wizard.RemovePage(1);
			}
			_wizard.ShowPage(0, false);
		}

		private void SummaryPage_PageClosed(WizardPage page)
		{

			// Pairs with the subscriptions in PageOpened, so reopening the page does not attach
			// the handlers twice.
			_wizard.ClickNext -= wizard_ClickNext;
			_wizard.ClickSettings -= wizard_ClickSettings;
		}

		private void SummaryPage_PageOpened(WizardPage page, bool canceled)
		{
			
			// A cancelled return drops the new templates; otherwise they join the kept ones. This
			// must happen before the list is rebuilt so the list shows the result.
			if (canceled)
				WizardData.ClearNewTemplates();
			else
				WizardData.MoveNewTemplatesToTemplates();

			OnTemplateItemsAdd();

			// Browsing ids is allowed only for Verify. The id box is disabled for Identify,
			// because the Next check requires an id only for Enroll and Verify.
			btnShowDatabase.Enabled = WizardData.Scenario == WizardScenario.Verify;
			tbTemplateId.Enabled = WizardData.Scenario != WizardScenario.Identify;

			WizardData.CancelButtonWizardPage = "";

			_wizard.ClickNext += wizard_ClickNext;
			_wizard.ClickSettings += wizard_ClickSettings;

			_wizard.ButtonCancelEnabled = true;
			_wizard.ButtonNextEnabled = true;
			_wizard.ButtonPreviousEnabled = false;
			_wizard.ButtonSettingsEnabled = true;

			// Restores the saved choice. Setting Checked raises CheckedChanged only on a change,
			// so the handler is called directly to bring the page list into line either way.
			chbCheckForDuplicates.Checked = WizardData.CheckForDuplicatesBeforeEnrollment;

			if (WizardData.Scenario == WizardScenario.Enroll && chbCheckForDuplicates.Enabled)
			{
				chbCheckForDuplicates.Visible = true;
				chbCheckForDuplicates_CheckedChanged(chbCheckForDuplicates, null);
			}
			else
				chbCheckForDuplicates.Visible = false;

			// Drops results from any earlier run before the next pass.
			WizardData.ClusterTask = null;
			WizardData.LocalMatchingResults = null;
		}

		private void btnFingerEditor_Click(object sender, EventArgs e)
		{
			// The editor is only for fingerprint or palm items; other groups get a message.
			if (_selected.Group != _palmsGroup && _selected.Group != _fingersGroup)
			{
				Utilities.ShowInformation("Please select fingerprint or palmprint");
				return;
			}
			// Both fingers and palms are cast to FingerRecord here. The editor receives the value
			// returned by Template.Clone, not the stored template.
			FingerRecord temp = (FingerRecord) _selectedRecord;
			LatentFingerprintEditorForm form = new LatentFingerprintEditorForm();
			form.FingerprintImage = temp.OriginalImage;
			form.Template = (NFRecord) temp.Template.Clone();
			form.FingerprintPosition = temp.Template.Position;
			form.ImpressionType = temp.Template.ImpressionType;
			form.IsPalm = temp.IsPalm;

			// On OK, a new record built from the edited template and image takes the old one's
			// index in its WizardData list. The item's Tag and the view are then updated.
			if (form.ShowDialog() == DialogResult.OK)
			{
				if (temp.IsPalm)
				{
					int selectedRecordIndex = WizardData.Palms.IndexOf(_selectedRecord as PalmRecord);
					_selectedRecord = new PalmRecord(form.Template, form.FingerprintImage, form.FingerprintImage);
					WizardData.Palms[selectedRecordIndex] = _selectedRecord as PalmRecord;
				}
				else
				{
					int selectedRecordIndex = WizardData.Fingers.IndexOf(_selectedRecord as FingerRecord);
					_selectedRecord = new FingerRecord(form.Template, form.FingerprintImage, form.FingerprintImage);
					WizardData.Fingers[selectedRecordIndex] = _selectedRecord as FingerRecord;
				}
				_selected.Tag = _selectedRecord;
				ViewRecord(_selectedRecord);
			}
		}

		/// <summary>
		/// Setting cancel to true keeps the wizard on this page. Each failed check marks the cause
		/// and returns before any WizardData is written.
		/// </summary>
		private void wizard_ClickNext(object sender, EventArgs e, out bool cancel)
		{
			cancel = false;

			if (WizardData.Scenario == WizardScenario.Enroll || WizardData.Scenario == WizardScenario.Verify)
			{
				if (tbTemplateId.Text == string.Empty)
				{
					tbTemplateId.BackColor = Color.Red;
					tbTemplateId.Focus();
					cancel = true;
					return;
				}
			}
			if (listView.Items.Count == 0)
			{
				Utilities.ShowInformation("Cann't proceed because template is empty");
				cancel = true;
				return;
			}

			// Check for group records
			if (WizardData.Scenario != WizardScenario.Enroll && _palmsGroup.Items.Count > 0)
			{
				// Outside Enroll, a palm record blocks moving on if any other modality also has
				// records.
				if (_fingersGroup.Items.Count > 0 || _facesGroup.Items.Count > 0 || _irisesGroup.Items.Count > 0 || _voicesGroup.Items.Count > 0)
				{
					Utilities.ShowError("Matching results fusion of palms and other modalities is not supported. Please remove palm records or other modalities records to proceed");
					cancel = true;
					return;
				}
			}

			// Reached only after every check passes; stores the id, the combined template and the
			// duplicate choice for the later pages.
			WizardData.TemplateId = tbTemplateId.Text;
			WizardData.Template = WizardData.GetTemplateFromRecords();
			WizardData.CheckForDuplicatesBeforeEnrollment = chbCheckForDuplicates.Checked;
		}

		private void listView_SelectedIndexChanged(object sender, EventArgs e)
		{
			ListView.SelectedListViewItemCollection items = listView.SelectedItems;
			if (items.Count > 0)
			{
				_selected = items[0];
			    _selectedRecord = _selected.Tag as AbstractBiometricRecord;
			    // The editor needs both an image and a template. Fingers and palms are read as
			    // FingerRecord, and other groups disable it.
			    if (_selected.Group == _fingersGroup || _selected.Group == _palmsGroup)
				{
					FingerRecord record = _selected.Tag as FingerRecord;
					if (record.Image != null && record.Template != null)
					{
						btnFingerEditor.Enabled = true;
					}
					else
					{
						btnFingerEditor.Enabled = false;
					}
				}
				else
				{
					btnFingerEditor.Enabled = false;
				}

                // Save Image is enabled only when the record has an image. Redraws the view for
                // the new selection.
                btnSaveImage.Enabled = _selectedRecord.Image != null;
                ViewRecord(_selectedRecord);
			}
			else
			{
                // With no selection, everything is cleared, so the action buttons cannot act on a
                // stale item.
                btnSaveImage.Enabled = false;
				_selected = null;
			    _selectedRecord = null;
				btnFingerEditor.Enabled = false;
			}
			btnRemove.Enabled = _selected != null;

		}

		private void ViewRecord(AbstractBiometricRecord record)
		{
			// Clears any previous view first. A null record leaves the panel empty and clears
			// _selectedView, so zoom changes do nothing.
			panelNView.Controls.Clear();
			if (record != null)
			{
			    _selectedView = record.CreateView(panelNView);
			    var view = _selectedView as NView;
			    if (view != null)
			    {
			        // A new view takes the slider's current zoom so it matches the slider.
			        view.Zoom = zoomSlider.ZoomValue;
			    }
			}
			else
			{
			    _selectedView = null;
			}
		}

		private void chbCheckForDuplicates_CheckedChanged(object sender, EventArgs e)
		{
			if (chbCheckForDuplicates.Checked)
			{
				// The matching page goes right after this one; for example, if this is page 3, it
				// is inserted at 4. ContainsPage prevents a second copy.
				int pageNumber = PageNumber + 1;

				if (!_wizard.ContainsPage("MatchingProgressPage"))
				{
					_wizard.InsertPage(pageNumber, new MatchingProgressPage());
				}
			}
			else
			{
				// Unchecking removes the page only in the Enroll scenario.
				if (WizardData.Scenario == WizardScenario.Enroll)
					_wizard.RemovePage("MatchingProgressPage");
			}
		}

		private void btnShowDatabase_Click(object sender, EventArgs e)
		{
			// Lists the local database entries; on OK, the chosen id fills the template id box.
			LocalDatabaseBrowserForm form = new LocalDatabaseBrowserForm();
			form.ShowItems(WizardData.LocalDatabase);
			if (form.ShowDialog(this) == DialogResult.OK)
			{
				tbTemplateId.Text = form.GetSelectedDBID(); 
			}
		}


		private void zoomSlider_ZoomValueChanged(object sender, ZoomEventArgs e)
		{
		    // Does nothing when no NView is shown.
		    var view = _selectedView as NView;
		    if (view != null)
		    {
		        view.Zoom = zoomSlider.ZoomValue;
		    }
		}

        private void btnSaveImage_Click(object sender, EventArgs e)
        {
            if ((_selectedRecord != null) && (_selectedRecord.Image != null))
            {
                saveImageDialog.FileName = _selectedRecord.ToString();
                if (saveImageDialog.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        NImage image = _selectedRecord.Image;
                        // For finger records, the original image is saved in place of Image when
                        // it exists. The default file name is the record's ToString text.
                        if (_selectedRecord is FingerRecord)
                        {
                            FingerRecord record = _selectedRecord as FingerRecord;
                            if (record.OriginalImage != null)
                            {
                                image = record.OriginalImage;
                            }
                        }
                        image.Save(saveImageDialog.FileName);
                    }
                    catch (Exception ex)
                    {
                        Utilities.ShowError(ex);
                    }
                }
            }
        }
	}
}
