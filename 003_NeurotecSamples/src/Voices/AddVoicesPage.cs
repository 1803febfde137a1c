/*
 * Wizard page that collects voice samples from a microphone or a WAV file and extracts a voice
 * template from each one. File extraction runs through `LongTaskForm`, while microphone capture
 * and extraction run on `bwCapture`. Both paths go through `Extract`, which throws unless a
 * template was created. Each success becomes a `VoiceRecord` in `lbVoices`. `_isCapturing`,
 * `_fromFile` and `_selectedMicrophone` decide what the single capture button does, and pressing
 * Next copies every listed record into `WizardData.NewVoices`.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Neurotec.Biometrics;
using Neurotec.Devices;
using Neurotec.Gui;
using Neurotec.Samples.Properties;
using Neurotec.Sound;

namespace Neurotec.Samples.Voices
{
	public partial class AddVoicesPage : WizardPage
	{
		#region ExtractTaskContext
		/// <summary>
		/// Carries the sound into the extraction and the record back out, because a worker receives
		/// a single argument.
		/// </summary>
		private class ExtractTaskContext
		{
			public NSoundBuffer Sound { get; set; }
			public NSRecord Record { get; set; }
		}
		#endregion

		public AddVoicesPage()
		{
			InitializeComponent();

			_extractor = new NSExtractor();
			_devMan = Devices.Instance.Microphones;
		}

		#region private methods

		/// <summary>
		/// Selecting the first item raises `SelectedIndexChanged`, which sets
		/// `_selectedMicrophone`. Capture stays disabled when no microphone is found.
		/// </summary>
		private void ListAllDevices()
		{
			cbMicrophones.Items.Clear();
			foreach (NDevice device in _devMan.Devices)
			{
				if ((device.DeviceType & NDeviceType.Microphone) == NDeviceType.Microphone)
					cbMicrophones.Items.Add(device);
			}
			if (cbMicrophones.Items.Count > 0)
			{
				cbMicrophones.SelectedIndex = 0;
			}
			btnCapture.Enabled = cbMicrophones.Items.Count > 0;
		}

		/// <summary>
		/// A status other than `TemplateCreated` becomes an exception, surfacing as `result.Error`
		/// or `e.Error`, so no `VoiceRecord` is built for a failed sample.
		/// </summary>
		private void Extract(ExtractTaskContext ctx)
		{
			NseExtractionStatus status;
			ctx.Record = _extractor.Extract(ctx.Sound, out status);
			if (status != NseExtractionStatus.TemplateCreated)
				throw new SampleException(string.Format("Voice extraction failed: {0}", status));
		}

		private void extractDoWork(object sender, DoWorkEventArgs e)
		{
			Extract((ExtractTaskContext)e.Argument);
		}

		private void AddVoice(VoiceRecord record)
		{
			lbVoices.Items.Add(record);
			lbVoices.SelectedItem = record;
		}

		private void CancelCapturing()
		{
			if (_isCapturing)
			{
				// `IsBusy` clears only when the worker's completion, posted to this UI thread,
				// runs. Messages are pumped here so that it can run, and so
				// `bwCapture_RunWorkerCompleted` resets the page before this returns.
				bwCapture.CancelAsync();
				if (_selectedMicrophone != null) NGui.InvokeAsync(new MethodInvoker(_selectedMicrophone.Cancel));
				while (bwCapture.IsBusy) Application.DoEvents();
			}
		}

		#endregion

		#region events

		private void rbFile_CheckedChanged(object sender, EventArgs e)
		{
			_fromFile = rbFile.Checked;
			cbMicrophones.Enabled = !_fromFile;
			if (_fromFile)
			{
				btnCapture.Text = "Open";
				btnCapture.Image = Resources.openfolderHS;
				btnCapture.Enabled = true;
			}
			else
			{
				btnCapture.Text = "Record";
				btnCapture.Image = null;
				btnCapture.Enabled = _selectedMicrophone != null;
			}
		}

		private void cbMicrophones_SelectedIndexChanged(object sender, EventArgs e)
		{
			_selectedMicrophone = cbMicrophones.SelectedItem as NMicrophone;
			btnCapture.Enabled = _fromFile || _selectedMicrophone != null;
		}

		/// <summary>
		/// One button serves three roles. While capturing it stops the capture, in file mode it
		/// opens a file, and otherwise it starts recording.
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
				// Source controls are locked and `_isCapturing` is set before the worker starts,
				// so a second click cancels instead of starting another capture.
				btnCapture.Text = "Stop recording";
				gbSource.Enabled = false;
				_isCapturing = true;
				bwCapture.RunWorkerAsync();
			}
		}

		private void AddFromFile(string fileName)
		{
			try
			{
				ExtractTaskContext ctx = new ExtractTaskContext();
				ctx.Sound = NSoundBuffer.FromFile(fileName);
				// The exception is rethrown so the catch below reports it. The record is read from
				// the context the worker filled.
				RunWorkerCompletedEventArgs result = LongTaskForm.RunLongTask("Extracting", extractDoWork, ctx);
				if (result.Error != null)
					throw result.Error;
				AddVoice(new VoiceRecord(ctx.Sound, ctx.Record));
			}
			catch (Exception ex)
			{
				Utilities.ShowError(ex);
			}
		}

		private void bwCapture_DoWork(object sender, DoWorkEventArgs e)
		{
			ExtractTaskContext ctx = new ExtractTaskContext();
			// A null capture produces no `e.Result`, so nothing is added to the list.
			ctx.Sound = _selectedMicrophone.Capture();
			if (ctx.Sound != null)
			{
				Extract(ctx);
				e.Result = new VoiceRecord(ctx.Sound, ctx.Record);
			}
		}

		/// <summary>
		/// Runs on the UI thread. It restores the controls first, then reports the error or adds
		/// the captured voice.
		/// </summary>
		private void bwCapture_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			_isCapturing = false;
			btnCapture.Text = "Record";
			gbSource.Enabled = true;
			if (e.Error != null)
				Utilities.ShowError(e.Error);
			else if (e.Result != null)
				AddVoice((VoiceRecord)e.Result);
		}

		private void devMan_DeviceAdded(object sender, NDeviceManagerDeviceEventArgs e)
		{
			if (cbMicrophones.InvokeRequired)
			{
				// Device events can arrive on another thread. `BeginInvoke` re-runs the handler on
				// the UI thread without waiting.
				cbMicrophones.BeginInvoke(new OnDeviceChange(devMan_DeviceAdded), sender, e);
				return;
			}
			cbMicrophones.Items.Add(e.Device);
		}

		private void devMan_DeviceRemoved(object sender, NDeviceManagerDeviceEventArgs e)
		{
			if (cbMicrophones.InvokeRequired)
			{
				cbMicrophones.BeginInvoke(new OnDeviceChange(devMan_DeviceRemoved), sender, e);
				return;
			}
			cbMicrophones.Items.Remove(e.Device);
			// Forgets a microphone that has been unplugged, so it is no longer used as the
			// selected device.
			if (_selectedMicrophone == e.Device)
			{
				_selectedMicrophone = null;
			}
		}

		#endregion

		#region wizard logic

		private void AddVoicesPage_PageOpened(WizardPage page, bool prevPageCanceled)
		{
			_devMan.DeviceAdded += new EventHandler<NDeviceManagerDeviceEventArgs>(devMan_DeviceAdded);
			_devMan.DeviceRemoved += new EventHandler<NDeviceManagerDeviceEventArgs>(devMan_DeviceRemoved);

			ListAllDevices();
			// With no microphone available, the page switches to file mode.
			if (_selectedMicrophone == null)
			{
				rbFile.Checked = true;
				btnCapture.Enabled = true;
			}

			_wizard.ClickNext += new WizardForm.WizardButtonClickEvent(wizard_ClickNext);
			_wizard.ClickCancel += new WizardForm.WizardButtonClickEvent(wizard_ClickCancel);
			_wizard.ClickPrev += new WizardForm.WizardButtonClickEvent(wizard_ClickPrev);

			_wizard.ButtonCancelEnabled = true;
			_wizard.ButtonNextEnabled = true;
			_wizard.ButtonPreviousEnabled = true;
			// The kit has no voice settings panel.
			_wizard.ButtonSettingsEnabled = false;
		}

		private void AddVoicesPage_PageClosed(WizardPage page)
		{
			// Unsubscribing works with new delegate instances because delegates with the same
			// target and method compare equal.
			_devMan.DeviceAdded -= new EventHandler<NDeviceManagerDeviceEventArgs>(devMan_DeviceAdded);
			_devMan.DeviceRemoved -= new EventHandler<NDeviceManagerDeviceEventArgs>(devMan_DeviceRemoved);

			_wizard.ClickNext -= new WizardForm.WizardButtonClickEvent(wizard_ClickNext);
			_wizard.ClickCancel -= new WizardForm.WizardButtonClickEvent(wizard_ClickCancel);
			_wizard.ClickPrev -= new WizardForm.WizardButtonClickEvent(wizard_ClickPrev);
		}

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

			// Replaces any earlier contents, so `NewVoices` matches the list in its displayed
			// order.
			WizardData.NewVoices.Clear();
			foreach (VoiceRecord record in lbVoices.Items)
			{
				WizardData.NewVoices.Add(record);
			}
		}

		#endregion
	}
}
