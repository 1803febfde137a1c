/*
 * Collects palm records for the wizard, either by capturing from a palm scanner or by opening
 * image files. Each image gets a template extracted, and the result is added to palmList, which
 * Next copies into WizardData.NewPalms. Choosing a source rebuilds the impression list, the
 * allowed palm positions and the left/right hand combo boxes. The selector and the two combos are
 * kept in step, so at most one palm position is selected. Scanner capture runs on bwCapture, and
 * extraction runs through LongTaskForm with an ExtractTaskContext. Device and wizard handlers are
 * attached in PageOpened and detached in PageClosed, so those two lists must stay paired.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Neurotec.Biometrics;
using Neurotec.Biometrics.Gui;
using Neurotec.Devices;
using Neurotec.Gui;
using Neurotec.Images;
using Neurotec.Samples.Common;
using Neurotec.Samples.Fingers;
using Neurotec.Samples.Properties;

namespace Neurotec.Samples.Palms
{
	public partial class AddPalmsPage : WizardPage
	{
		#region ExtractTaskContext
		/// <summary>
		/// Carries the image, position and impression into extractDoWork and carries the extracted
		/// record back out; Record stays null until extraction reports TemplateCreated.
		/// </summary>
		private class ExtractTaskContext
		{
			public NFPosition Position { get; set; }
			public NFImpressionType Impression { get; set; }
			public NGrayscaleImage Image { get; set; }
			public NImage OriginalImage { get; set; }
			public NFRecord Record { get; set; }
		}
		#endregion

		public AddPalmsPage()
		{
			InitializeComponent();

			// Both panels fill the same area, so hiding panelFView leaves the scanning panel
			// showing until a record is selected or a file is opened.
			panelFView.Visible = false;
			panelFView.Dock = DockStyle.Fill;
			panelScanning.Dock = DockStyle.Fill;
			labelStatus.Text = string.Empty;

			_extractor = Tools.Extractor;
			_devMan = Devices.Instance.PalmScanners;

			openFileDialog.Filter = Neurotec.Images.NImages.GetOpenFileFilterString(true, false);
			// Overrides the Fingers mode set in the designer, so the selector works with palm
			// positions.
			palmSelector.Mode = SelectorCtrlMode.Palms;
		}

		#region private methods

		private void zoomSlider_ZoomValueChanged(object sender, ZoomEventArgs e)
		{
			nfView.Zoom = e.ZoomValue;
		}

		private void palmList_SelectedRecordChanged(object sender, EventArgs e)
		{
			// Any selection that is not a PalmRecord, including no selection, hides the view panel
			// and clears its image and template.
			PalmRecord record = palmList.Selected as PalmRecord;
			panelFView.Visible = record != null;
			if (record != null)
			{
				nfView.Image = record.Image.ToBitmap();
				nfView.Template = record.Template;
			}
			else
			{
				nfView.Image = null;
				nfView.Template = null;
			}
		}

		private void btnSettings_Click(object sender, EventArgs e)
		{
			SettingsForm.ShowSettingsForm(this, SettingsForm.SettingsGroup.Extraction, "Palms");
		}

		private void cbImpression_SelectedIndexChanged(object sender, EventArgs e)
		{
			// With no wrapped item selected, the impression falls back to Unknown. Only file
			// extraction reads _impression; scanner capture asks the scanner for its impression
			// instead.
			Wrapper<NFImpressionType> wrapper = cbImpression.SelectedItem as Wrapper<NFImpressionType>;
			if (wrapper == null)
			{
				_impression = NFImpressionType.Unknown;
			}
			else
			{
				_impression = wrapper.Value;
			}
		}

		/// <summary>
		/// Positions are split by IsPositionLeft, so every position that is not left goes to the
		/// right-hand combo. A null sequence leaves both combos empty.
		/// </summary>
		private void SetPositionList(IEnumerable<NFPosition> positions)
		{
			cbLeftHand.Items.Clear();
			cbRightHand.Items.Clear();

			if (positions != null)
			{
				foreach (var position in positions)
				{
					if (NBiometricTypes.IsPositionLeft(position))
					{
						cbLeftHand.Items.Add(Fingers.Tools.WrapNFPosition(position));
					}
					else
					{
						cbRightHand.Items.Add(Fingers.Tools.WrapNFPosition(position));
					}
				}
			}
		}

		private List<NFPosition> GetPalmPositions(NFPosition[] positions)
		{
			List<NFPosition> pos = new List<NFPosition>();
			foreach (var position in positions)
			{
				if (NBiometricTypes.IsPositionPalm(position))
					pos.Add(position);
			}
			return pos;
		}

		private NFImpressionType GetPalmImpression(NFScanner scanner)
		{
			// Returns the first palm impression type in the order the scanner reports them, or
			// Unknown if it reports none.
			foreach (var impression in scanner.GetSupportedImpressionTypes())
			{
				if (NBiometricTypes.IsImpressionTypePalm(impression)) return impression;
			}
			return NFImpressionType.Unknown;
		}

		/// <summary>
		/// Selecting a scanner clears the current palm selection and limits positions to the
		/// scanner's palm positions. It then preselects the first left position, and the combo
		/// handler turns that into a selected palm.
		/// </summary>
		private void cbScanners_SelectedIndexChanged(object sender, EventArgs e)
		{
			_selectedScanner = cbScanners.SelectedItem as NFScanner;
			palmSelector.ClearPalms();
			if (_selectedScanner != null)
			{
				UpdateImpressionList(false);
				btnCapture.Enabled = true;

				List<NFPosition> pos = GetPalmPositions(_selectedScanner.GetSupportedPositions());

				palmSelector.SetAllowedPalmPositions(pos);
				SetPositionList(pos);
				if (cbLeftHand.Items.Count > 0)
				{
					cbLeftHand.SelectedItem = cbLeftHand.Items[0];
				}
			}
			else
			{
				SetPositionList(null);
				palmSelector.SetAllowedPalmPositions(null);
				btnCapture.Enabled = false;
			}
		}

		private void rbFiles_CheckedChanged(object sender, EventArgs e)
		{
			// This handler fires when File becomes checked and again when it becomes unchecked,
			// because the two radio buttons form a group; both branches rebuild positions and
			// impressions.
			_fromFile = rbFiles.Checked;
			UpdateImpressionList(_fromFile);
			
			palmSelector.ClearPalms();
			if (_fromFile)
			{
				cbScanners.Enabled = false;
				cbImpression.Enabled = true;
				btnCapture.Enabled = true;
				btnCapture.Text = "Open";
				btnCapture.Image = Resources.openfolderHS;
				palmSelector.SetAllowedPalmPositions(FingerSelector.PalmPositions);
				SetPositionList(FingerSelector.PalmPositions);
				cbLeftHand.SelectedItem = cbLeftHand.Items[0];
			}
			else
			{
				// Back in scanner mode, capture is enabled only when a scanner is selected, and
				// the impression combo is locked to the scanner's single palm impression.
				btnCapture.Image = null;
				cbScanners.Enabled = true;
				btnCapture.Enabled = _selectedScanner != null;
				btnCapture.Text = "Start capturing";
				cbImpression.Enabled = false;

				List<NFPosition> pos = null;
				if (_selectedScanner != null)
				{
					pos = GetPalmPositions(_selectedScanner.GetSupportedPositions());
				}

				palmSelector.SetAllowedPalmPositions(pos);
				SetPositionList(pos);
				if (cbLeftHand.Items.Count > 0)
				{
					cbLeftHand.SelectedItem = cbLeftHand.Items[0];
				}
			}
		}

		private void UpdateImpressionList(bool fromFile)
		{
			// Update mode is closed in finally, so the combo resumes drawing even if filling it
			// throws.
			cbImpression.BeginUpdate();
			try
			{
				cbImpression.Items.Clear();
				if (fromFile)
				{
					foreach (NFImpressionType impression in Enum.GetValues(typeof(NFImpressionType)))
					{
						if (NBiometricTypes.IsImpressionTypePalm(impression))
							cbImpression.Items.Add(Fingers.Tools.WrapNFImpressionType(impression));
					}
					// File mode lists every palm impression type in the enum and defaults to
					// NonliveScanPalm. The new wrapper matches a listed item only through the
					// wrapper's equality.
					cbImpression.SelectedItem = Fingers.Tools.WrapNFImpressionType(NFImpressionType.NonliveScanPalm);
				}
				else if (_selectedScanner != null)
				{
					cbImpression.Items.Add(Fingers.Tools.WrapNFImpressionType(GetPalmImpression(_selectedScanner)));
					cbImpression.SelectedItem = Fingers.Tools.WrapNFImpressionType(GetPalmImpression(_selectedScanner));
				}
			}
			finally
			{
				cbImpression.EndUpdate();
			}
		}

		private void ComboBoxHand_SelectedIndexChanged(object sender, EventArgs e)
		{
			ComboBox cbOwn = sender as ComboBox;
			// Setting the other combo to null re-enters this handler with no selection, and that
			// call does nothing because of this check.
			if (cbOwn.SelectedItem != null)
			{
				Wrapper<NFPosition> wrp = (Wrapper<NFPosition>)cbOwn.SelectedItem;
				// Returns early when the chosen position is already the selected one, so a
				// selector click routed back through a combo does not clear and reselect the same
				// palm.
				if (palmSelector.SelectedPositions.Length > 0 && wrp.Value == palmSelector.SelectedPositions[0])
					return;

				palmSelector.ClearPalms();
				Finger finger = palmSelector.Palms[wrp.Value];
				if (finger != null)
				{
					finger.Selected = true;
				}

				ComboBox cbDependent = (cbOwn == cbLeftHand) ? cbRightHand : cbLeftHand;
				cbDependent.SelectedItem = null;
			}
		}

		private void palmSelector_PositionMouseClick(object sender, FingerEvent e)
		{
			var pos = e.Finger.Position;

			// A right click clears both hand combos. Any other click routes the position to the
			// combo for its hand, and that combo's handler does the actual selection.
			if (e.MouseEventArgs.Button == MouseButtons.Right)
			{
				cbLeftHand.SelectedItem = cbRightHand.SelectedItem = null;
			}
			else if (NBiometricTypes.IsPositionLeft(pos))
			{
				cbLeftHand.SelectedItem = Fingers.Tools.WrapNFPosition(pos);
			}
			else
			{
				cbRightHand.SelectedItem = Fingers.Tools.WrapNFPosition(pos);
			}
		}

		private void ListAllDevices()
		{
			cbScanners.Items.Clear();
			foreach (var device in _devMan.Devices)
			{
				cbScanners.Items.Add(device);
			}
			if (cbScanners.Items.Count > 0)
			{
				// Selecting index 0 raises cbScanners_SelectedIndexChanged, which sets
				// _selectedScanner and the position lists.
				cbScanners.SelectedIndex = 0;
			}
			btnCapture.Enabled = cbScanners.Items.Count > 0;
		}

		#region events

		private void devMan_DeviceAdded(object sender, NDeviceManagerDeviceEventArgs e)
		{
			// Device events can arrive off the UI thread, so the call is re-posted to the combo's
			// thread before Items is touched.
			if (cbScanners.InvokeRequired)
			{
				cbScanners.BeginInvoke(new OnDeviceChange(devMan_DeviceAdded), sender, e);
				return;
			}
			cbScanners.Items.Add(e.Device);
		}

		private void devMan_DeviceRemoved(object sender, NDeviceManagerDeviceEventArgs e)
		{
			if (cbScanners.InvokeRequired)
			{
				cbScanners.BeginInvoke(new OnDeviceChange(devMan_DeviceRemoved), sender, e);
				return;
			}
			cbScanners.Items.Remove(e.Device);
			// Dropping the reference keeps a later capture or cancel from using a removed device.
			if (_selectedScanner == e.Device)
			{
				_selectedScanner = null;
			}
		}
		#endregion

		#endregion

		#region split container logic

		#region private methods

		private void CancelCapturing()
		{
			if (_isCapturing)
			{
				// CancelAsync only sets CancellationPending. The scanner's Cancel is also invoked
				// so a capture that is blocked can return, and messages are pumped until the
				// worker finishes.
				bwCapture.CancelAsync();
				if (_selectedScanner != null) NGui.InvokeAsync(new MethodInvoker(_selectedScanner.Cancel));
				while (bwCapture.IsBusy) Application.DoEvents();
			}
		}

		/// <summary>
		/// Disables source, options and position controls so the position read by the worker cannot
		/// change mid-capture. It requires _selectedScanner to be non-null.
		/// </summary>
		private void PrepareCapturing()
		{
			toolTip.Active = false;
			btnCapture.Text = "Stop capturing";
			_isCapturing = true;
			gbSource.Enabled = false;
			gbOptions.Enabled = false;
			palmSelector.Enabled = false;
			cbRightHand.Enabled = false;
			cbLeftHand.Enabled = false;
			palmList.SelectedIndex = palmList.RecordCount - 1;
			panelFView.Visible = false;
			panelScanning.Visible = true;
			// Subscribed here and removed in FinishCapturing; a missed removal would leave preview
			// frames updating pbImage after capture ends.
			_selectedScanner.Preview += new EventHandler<NFScannerPreviewEventArgs>(scanner_Preview);
		}

		private void scanner_Preview(object sender, NFScannerPreviewEventArgs e)
		{
			if (pbImage.InvokeRequired)
			{
				pbImage.BeginInvoke(new EventHandler<NFScannerPreviewEventArgs>(scanner_Preview), sender, e);
				return;
			}
			// The previous preview bitmap is disposed before it is replaced, so each frame
			// releases the last one.
			if (pbImage.Image != null) pbImage.Image.Dispose();
			pbImage.Image = e.Image.ToBitmap();
			labelStatus.Text = "Status: " + e.Status.ToString();
		}

		private void FinishCapturing()
		{
			btnCapture.Text = "Start capturing";
			_isCapturing = false;
			gbSource.Enabled = true;
			gbOptions.Enabled = true;
			pbImage.Image = null;
			panelScanning.Visible = false;
			palmSelector.Enabled = true;
			cbRightHand.Enabled = true;
			cbLeftHand.Enabled = true;
			palmList.SelectedIndex = palmList.RecordCount - 1;
			// A new delegate instance removes the earlier subscription because delegates compare
			// by target and method.
			if (_selectedScanner != null) _selectedScanner.Preview -= new EventHandler<NFScannerPreviewEventArgs>(scanner_Preview);
		}
		#endregion

		#region events

		private void btnCapture_Click(object sender, EventArgs e)
		{
			if (_isCapturing)
			{
				CancelCapturing();
			}
			else
			{
				// With no palm position selected, a tooltip is shown for 3000 ms and nothing is
				// captured or opened.
				if (palmSelector.SelectedPositions.Length == 0)
				{
					toolTip.Active = true;
					toolTip.Show("Please select whitch palm part to capture", palmSelector, 0, 0, 3000);
				}
				else if (_fromFile)
				{
					if (openFileDialog.ShowDialog() != DialogResult.OK) return;
					try
					{
						// The original NImage is kept for display and for the record, and the
						// grayscale conversion is what the extractor receives.
						NImage nimage = NImage.FromFile(openFileDialog.FileName);
						NGrayscaleImage image = Utilities.ConvertImage(nimage);

						ExtractTaskContext taskCtx = new ExtractTaskContext();

						panelFView.Visible = true;
						nfView.Template = null;
						nfView.Image = nimage.ToBitmap();

						taskCtx.OriginalImage = nimage;
						taskCtx.Image = image;
						taskCtx.Position = palmSelector.SelectedPositions[0];
						taskCtx.Impression = _impression;


						// RunLongTask returns the worker's outcome; rethrowing its Error routes
						// extraction failures to the same error dialog as load failures.
						Exception taskError = LongTaskForm.RunLongTask("Extracting", extractDoWork, taskCtx).Error;
						if (taskError != null) throw taskError;

						palmList.AddFingerRecord(new PalmRecord(taskCtx.Record, taskCtx.OriginalImage, taskCtx.Image));
						palmList.SelectedIndex = palmList.RecordCount - 1;
					}
					catch (Exception ex)
					{
						Utilities.ShowError(ex);
					}
				}
				else
				{
					PrepareCapturing();
					bwCapture.RunWorkerAsync();
				}
			}
		}

		#endregion

		private void bwCapture_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			FinishCapturing();
		}
		// capture untill error or cancel
		private void bwCapture_DoWork(object sender, DoWorkEventArgs e)
		{
			// The impression comes from the scanner, not the impression combo. Capture and
			// extraction both happen on this worker thread.
			NFImpressionType impression = GetPalmImpression(_selectedScanner);
			NFPosition position;
			while (!bwCapture.CancellationPending)
			{
				position = palmSelector.SelectedPositions[0];
				NImage rawImageTemp = null;
				try
				{
					rawImageTemp = _selectedScanner.Capture(impression, position);
					// A null capture ends the loop without an error.
					if (rawImageTemp == null) break;
				}
				catch (Exception ex)
				{
					Utilities.ShowError(ex);
					// A capture exception stops the loop and marks the work cancelled; either way
					// RunWorkerCompleted runs FinishCapturing.
					e.Cancel = true;
					break;
				}
				try
				{
					NGrayscaleImage image = Utilities.ConvertImage(rawImageTemp);

					ExtractTaskContext taskCtx = new ExtractTaskContext();
					taskCtx.Image = image;
					// Unlike the file path, the stored original here is a clone of the grayscale
					// image, not the raw capture.
					taskCtx.OriginalImage = image.Clone() as NGrayscaleImage;
					taskCtx.Impression = impression;
					taskCtx.Position = position;

					Exception taskError = LongTaskForm.RunLongTask("Extracting", extractDoWork, taskCtx, this).Error;
					if (taskError != null) throw taskError;

					palmList.AddFingerRecord(new PalmRecord(taskCtx.Record, taskCtx.OriginalImage, taskCtx.Image));
				}
				catch (Exception ex)
				{
					Utilities.ShowError(ex);
					// An extraction failure shows the error and loops to capture again. A success
					// falls through to the break, so one successful capture adds exactly one
					// record.
					continue;
				}
				break;
			}
		}

		private void extractDoWork(object sender, DoWorkEventArgs e)
		{
			ExtractTaskContext ctx = e.Argument as ExtractTaskContext;
			NfeExtractionStatus status;
			NFRecord record = _extractor.Extract(ctx.Image, ctx.Position, ctx.Impression, out status);
			// Any status other than TemplateCreated throws, so the caller sees it as the task's
			// Error and Record stays unset.
			if (status != NfeExtractionStatus.TemplateCreated)
				throw new SampleException(string.Format("Template extraction failed: {0}", status));

			ctx.Record = record;
		}
		#endregion

		#region wizard logic
		private void AddPalmsPage_PageClosed(WizardPage page)
		{
			_devMan.DeviceAdded -= new EventHandler<NDeviceManagerDeviceEventArgs>(devMan_DeviceAdded);
			_devMan.DeviceRemoved -= new EventHandler<NDeviceManagerDeviceEventArgs>(devMan_DeviceRemoved);

			_wizard.ClickNext -= new WizardForm.WizardButtonClickEvent(wizard_ClickNext);
			_wizard.ClickCancel -= new WizardForm.WizardButtonClickEvent(wizard_ClickCancel);
			_wizard.ClickPrev -= new WizardForm.WizardButtonClickEvent(wizard_ClickPrev);
			_wizard.ClickSettings -= new EventHandler(wizard_ClickSettings);

			toolTip.Active = false;
		}

		private void AddPalmsPage_PageOpened(WizardPage page, bool prevPageCanceled)
		{
			_devMan.DeviceAdded += new EventHandler<NDeviceManagerDeviceEventArgs>(devMan_DeviceAdded);
			_devMan.DeviceRemoved += new EventHandler<NDeviceManagerDeviceEventArgs>(devMan_DeviceRemoved);

			ListAllDevices();

			// With no scanner found, the page switches to file mode, which also fills the position
			// and impression lists.
			if (_selectedScanner == null)
			{
				rbFiles.Checked = true;
				btnCapture.Enabled = true;
			}

			_wizard.ClickNext += new WizardForm.WizardButtonClickEvent(wizard_ClickNext);
			_wizard.ClickCancel += new WizardForm.WizardButtonClickEvent(wizard_ClickCancel);
			_wizard.ClickPrev += new WizardForm.WizardButtonClickEvent(wizard_ClickPrev);
			_wizard.ClickSettings += new EventHandler(wizard_ClickSettings);

			_wizard.ButtonCancelEnabled = true;
			_wizard.ButtonNextEnabled = true;
			_wizard.ButtonPreviousEnabled = true;
		}

		private void wizard_ClickSettings(object sender, EventArgs e)
		{
			SettingsForm.ShowSettingsForm(this, SettingsForm.SettingsGroup.Extraction, "Palms");
		}

		private void wizard_ClickPrev(object sender, EventArgs e, out bool cancel)
		{
			cancel = false;
			if (_isCapturing)
			{
				CancelCapturing();
			}
		}

		private void wizard_ClickCancel(object sender, EventArgs e, out bool cancel)
		{
			cancel = false;
			if (_isCapturing)
			{
				CancelCapturing();
			}
		}

		private void wizard_ClickNext(object sender, EventArgs e, out bool cancel)
		{
			cancel = false;
			// CancelCapturing does nothing when no capture is running, so calling it
			// unconditionally is harmless here.
			CancelCapturing();

			// NewPalms is replaced, not appended to, so going back and forward again does not
			// duplicate records.
			WizardData.NewPalms.Clear();
			foreach (PalmRecord fRecord in palmList.Records)
			{
				WizardData.NewPalms.Add(fRecord);
			}
		}
		#endregion
	}
}
