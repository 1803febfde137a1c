/*
 * Collects face records for the wizard, either extracted from an opened image file or from live
 * camera frames, and hands them on when Next is clicked. A file is extracted through a modal
 * long-task runner that calls Extract on a worker. A camera is sampled by the bwCapture background
 * worker, and its preview events are re-posted to the view's thread. Both paths fill an
 * ExtractTaskContext, build a FaceRecord from its image, template and detection details, and add
 * it to lbFaces. Opening the page subscribes to device and wizard events and closing it
 * unsubscribes them, so the two must stay paired.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Neurotec.Biometrics;
using Neurotec.Devices;
using Neurotec.Gui;
using Neurotec.Images;
using Neurotec.Samples.Common;
using Neurotec.Samples.Properties;

namespace Neurotec.Samples.Faces
{
	public partial class AddFacesPage : WizardPage
	{
		#region ExtractTaskContext
		/// <summary>
		/// Carries one extraction's input image and its output template and detection details
		/// between the UI thread and the worker that runs Extract.
		/// </summary>
		private class ExtractTaskContext
		{
			public NImage Image { get; set; }
			public NLTemplate Template { get; set; }
			public NleDetectionDetails Details { get; set; }
		}
		#endregion

		public AddFacesPage()
		{
			InitializeComponent();

			_extractor = Tools.Extractor;
			_devMan = Devices.Instance.Cameras;

			openFileDialog.Filter = NImages.GetOpenFileFilterString(true, false);
		}

		#region private methods

		/// <summary>
		/// Refills the camera list from the device manager, keeping only devices whose type flags
		/// include Camera. It selects the first one found and enables capture only when at least
		/// one was listed.
		/// </summary>
		private void ListAllDevices()
		{
			cbCameras.Items.Clear();
			foreach (NDevice device in _devMan.Devices)
			{
				if ((device.DeviceType & NDeviceType.Camera) == NDeviceType.Camera)
					cbCameras.Items.Add(device);
			}
			if (cbCameras.Items.Count > 0)
			{
				cbCameras.SelectedIndex = 0;
			}
			btnCapture.Enabled = cbCameras.Items.Count > 0;
		}

		private void AddFace(FaceRecord record)
		{
			lbFaces.Items.Add(record);
			lbFaces.SelectedItem = record;
		}

		/// <summary>
		/// Passing null for the image clears the view; a non-null image is converted to a new
		/// bitmap each time it is shown.
		/// </summary>
		private void ShowImage(NImage image, NleDetectionDetails[] details)
		{
			nlView.Image = image == null ? null : image.ToBitmap();
			nlView.DetectionDetails = details;
		}

		/// <summary>
		/// The template size depends on the wizard scenario, so it is set on the shared extractor
		/// before every extraction rather than once.
		/// </summary>
		private void Extract(ExtractTaskContext ctx)
		{
			NleExtractionStatus status;
			NleDetectionDetails details;
			_extractor.TemplateSize = WizardData.Scenario == WizardScenario.Enroll ? Tools.EnrollTemplateSize : Tools.IdentificationTemplateSize;
			// The grayscale copy is disposed as soon as extraction ends; only the original image
			// stays in the context.
			using (NGrayscaleImage image = Utilities.ConvertImage(ctx.Image))
			{
				ctx.Template = _extractor.Extract(image, out details, out status);
			}
			// Details are stored before the status check, so they are set even when extraction
			// fails and an exception follows.
			ctx.Details = details;
			// Any status other than TemplateCreated becomes an exception, which the file path
			// shows as an error and the camera loop counts as a failed frame.
			if (status != NleExtractionStatus.TemplateCreated)
				throw new SampleException(string.Format("Face extraction failed: {0}", status));
		}

		private void extractDoWork(object sender, DoWorkEventArgs e)
		{
			Extract((ExtractTaskContext)e.Argument);
		}

		/// <summary>
		/// Switches the button to stop mode and locks the source group and Remove while frames are
		/// read; FinishCapturing undoes each of these steps and also unsubscribes the preview
		/// handler.
		/// </summary>
		private void PrepareCapturing()
		{
			btnCapture.Text = "Stop capturing";
			_isCapturing = true;
			gbSource.Enabled = false;
			btnRemove.Enabled = false;
			_selectedCamera.Preview += new EventHandler<NCameraPreviewEventArgs>(camera_Preview);
		}

		private void FinishCapturing()
		{
			btnCapture.Text = "Start capturing";
			_isCapturing = false;
			gbSource.Enabled = true;
			// Remove is re-enabled only if a face is still selected in the list.
			btnRemove.Enabled = lbFaces.SelectedItem != null;
			// The camera may have been cleared by device removal during capture, so it is checked
			// before the preview handler is removed.
			if (_selectedCamera != null)
				_selectedCamera.Preview -= new EventHandler<NCameraPreviewEventArgs>(camera_Preview);
		}

		/// <summary>
		/// Requests cancellation of the worker and of the camera's pending capture, then pumps UI
		/// messages until the worker stops. Callers such as the wizard buttons therefore go on only
		/// after capture has ended.
		/// </summary>
		private void CancelCapturing()
		{
			if (_isCapturing)
			{
				bwCapture.CancelAsync();
				if (_selectedCamera != null) NGui.InvokeAsync(new MethodInvoker(_selectedCamera.Cancel));
				while (bwCapture.IsBusy) Application.DoEvents();
			}
		}

		#endregion

		#region events

		/// <summary>
		/// File mode turns the capture button into Open and always enables it; camera mode enables
		/// it only when a camera is selected.
		/// </summary>
		private void rbFile_CheckedChanged(object sender, EventArgs e)
		{
			_fromFile = rbFile.Checked;
			cbCameras.Enabled = !_fromFile;
			if (_fromFile)
			{
				btnCapture.Text = "Open";
				btnCapture.Image = Resources.openfolderHS;
				btnCapture.Enabled = true;
			}
			else
			{
				btnCapture.Text = "Start capturing";
				btnCapture.Image = null;
				btnCapture.Enabled = _selectedCamera != null;
			}
		}

		private void cbCameras_SelectedIndexChanged(object sender, EventArgs e)
		{
			_selectedCamera = cbCameras.SelectedItem as NCamera;
			btnCapture.Enabled = _fromFile || _selectedCamera != null;
		}

		private void lbFaces_SelectedIndexChanged(object sender, EventArgs e)
		{
			FaceRecord record = lbFaces.SelectedItem as FaceRecord;
			btnRemove.Enabled = record != null;
			if (record != null)
				ShowImage(record.Image, record.DetectionDetails);
			else
				ShowImage(null, null);
		}

		private void btnRemove_Click(object sender, EventArgs e)
		{
			if (lbFaces.SelectedItem != null)
				lbFaces.Items.Remove(lbFaces.SelectedItem);
		}

		private void zoomSlider_ZoomValueChanged(object sender, ZoomEventArgs e)
		{
			nlView.Zoom = e.ZoomValue;
		}

		/// <summary>
		/// One button has three roles: stop a running capture, open a file, or start capturing from
		/// the selected camera.
		/// </summary>
		private void btnCapture_Click(object sender, EventArgs e)
		{
			if (_isCapturing)
			{
				CancelCapturing();
			}
			else if (_fromFile)
			{
				if (openFileDialog.ShowDialog() == DialogResult.OK)
					AddFromFile(openFileDialog.FileName);
			}
			else
			{
				PrepareCapturing();
				bwCapture.RunWorkerAsync();
			}
		}

		/// <summary>
		/// Shows the image at once, extracts it in a modal long task, and adds a face only on
		/// success; on any failure the view is cleared and the error shown.
		/// </summary>
		private void AddFromFile(string fileName)
		{
			try
			{
				ExtractTaskContext ctx = new ExtractTaskContext();
				ctx.Image = NImage.FromFile(fileName);
				ShowImage(ctx.Image, null);
				RunWorkerCompletedEventArgs result = LongTaskForm.RunLongTask("Extracting", extractDoWork, ctx);
				// The worker's error is rethrown so that it reaches the same catch as a failure to
				// load the file.
				if (result.Error != null)
					throw result.Error;
				AddFace(new FaceRecord(ctx.Template, ctx.Image, new NleDetectionDetails[] { ctx.Details }));
			}
			catch (Exception ex)
			{
				ShowImage(null, null);
				Utilities.ShowError(ex);
			}
		}

		private delegate void CameraPreview(object sender, NCameraPreviewEventArgs e);

		/// <summary>
		/// Previews may arrive on another thread; the call then re-posts itself to the view's
		/// thread with BeginInvoke and shows the frame there.
		/// </summary>
		private void camera_Preview(object sender, NCameraPreviewEventArgs e)
		{
			if (nlView.InvokeRequired)
			{
				nlView.BeginInvoke(new CameraPreview(camera_Preview), sender, e);
				return;
			}
			ShowImage(e.Image, null);
		}

		// Captures frames until a face is extracted from one, at most MaxStreamDurationInFrames of them, or until cancelled.
		private void bwCapture_DoWork(object sender, DoWorkEventArgs e)
		{
			// Counts only frames whose extraction failed, not every frame captured.
			int frames = 0;
			while (!bwCapture.CancellationPending)
			{
				ExtractTaskContext ctx = new ExtractTaskContext();
				try
				{
					ctx.Image = _selectedCamera.Capture();
					// A null frame ends capture with no result.
					if (ctx.Image == null) break;
				}
				catch (Exception ex)
				{
					Utilities.ShowError(ex);
					break;
				}
				try
				{
					Extract(ctx);
					e.Result = new FaceRecord(ctx.Template, ctx.Image, new NleDetectionDetails[] { ctx.Details });
					break;
				}
				catch (Exception ex)
				{
					// A frame whose extraction failed is disposed at once. With
					// MaxStreamDurationInFrames of 10, the tenth failure shows its error and ends
					// the loop, and no face is added.
					ctx.Image.Dispose();
					if (++frames >= _extractor.MaxStreamDurationInFrames)
					{
						Utilities.ShowError(ex);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Capture controls are restored first; a face is added only when the worker ended without
		/// error or cancellation and left a FaceRecord as its result.
		/// </summary>
		private void bwCapture_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			FinishCapturing();
			FaceRecord record = e.Error == null && !e.Cancelled ? e.Result as FaceRecord : null;
			if (record != null)
				AddFace(record);
		}

		/// <summary>
		/// Device events are re-posted to the list's thread with BeginInvoke before the list is
		/// touched.
		/// </summary>
		private void devMan_DeviceAdded(object sender, NDeviceManagerDeviceEventArgs e)
		{
			if (cbCameras.InvokeRequired)
			{
				cbCameras.BeginInvoke(new OnDeviceChange(devMan_DeviceAdded), sender, e);
				return;
			}
			cbCameras.Items.Add(e.Device);
		}

		private void devMan_DeviceRemoved(object sender, NDeviceManagerDeviceEventArgs e)
		{
			if (cbCameras.InvokeRequired)
			{
				cbCameras.BeginInvoke(new OnDeviceChange(devMan_DeviceRemoved), sender, e);
				return;
			}
			cbCameras.Items.Remove(e.Device);
			// Removing the selected camera clears _selectedCamera, so capture code does not keep
			// using the removed device.
			if (_selectedCamera == e.Device)
			{
				_selectedCamera = null;
			}
		}

		#endregion

		#region wizard logic

		/// <summary>
		/// Every subscription made here is removed in AddFacesPage_PageClosed; without that
		/// pairing, each reopening would add another set of handlers.
		/// </summary>
		private void AddFacesPage_PageOpened(WizardPage page, bool prevPageCanceled)
		{
			_devMan.DeviceAdded += new EventHandler<NDeviceManagerDeviceEventArgs>(devMan_DeviceAdded);
			_devMan.DeviceRemoved += new EventHandler<NDeviceManagerDeviceEventArgs>(devMan_DeviceRemoved);

			ListAllDevices();
			// With no camera selected after listing, the page falls back to file mode.
			if (_selectedCamera == null)
			{
				rbFile.Checked = true;
				btnCapture.Enabled = true;
			}

			_wizard.ClickNext += new WizardForm.WizardButtonClickEvent(wizard_ClickNext);
			_wizard.ClickCancel += new WizardForm.WizardButtonClickEvent(wizard_ClickCancel);
			_wizard.ClickPrev += new WizardForm.WizardButtonClickEvent(wizard_ClickPrev);
			_wizard.ClickSettings += new EventHandler(wizard_ClickSettings);

			_wizard.ButtonCancelEnabled = true;
			_wizard.ButtonNextEnabled = true;
			_wizard.ButtonPreviousEnabled = true;
			_wizard.ButtonSettingsEnabled = true;
		}

		private void AddFacesPage_PageClosed(WizardPage page)
		{
			_devMan.DeviceAdded -= new EventHandler<NDeviceManagerDeviceEventArgs>(devMan_DeviceAdded);
			_devMan.DeviceRemoved -= new EventHandler<NDeviceManagerDeviceEventArgs>(devMan_DeviceRemoved);

			_wizard.ClickNext -= new WizardForm.WizardButtonClickEvent(wizard_ClickNext);
			_wizard.ClickCancel -= new WizardForm.WizardButtonClickEvent(wizard_ClickCancel);
			_wizard.ClickPrev -= new WizardForm.WizardButtonClickEvent(wizard_ClickPrev);
			_wizard.ClickSettings -= new EventHandler(wizard_ClickSettings);
		}

		private void wizard_ClickSettings(object sender, EventArgs e)
		{
			SettingsForm.ShowSettingsForm(this, SettingsForm.SettingsGroup.Extraction, "Faces");
		}

		/// <summary>
		/// Back, Cancel and Next all stop any running capture first and never veto the wizard step.
		/// </summary>
		private void wizard_ClickPrev(object sender, EventArgs e, out bool cancel)
		{
			cancel = false;
			CancelCapturing();
		}

		private void wizard_ClickCancel(object sender, EventArgs e, out bool cancel)
		{
			cancel = false;
			CancelCapturing();
		}

		private void wizard_ClickNext(object sender, EventArgs e, out bool cancel)
		{
			cancel = false;
			CancelCapturing();

			// NewFaces is replaced, not appended to, by the faces listed now, in list order.
			WizardData.NewFaces.Clear();
			foreach (FaceRecord record in lbFaces.Items)
			{
				WizardData.NewFaces.Add(record);
			}
		}

		#endregion
	}
}
