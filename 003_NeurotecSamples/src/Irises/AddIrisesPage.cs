/*
 * Adds left and right iris records to a wizard's template, either from an iris scanner or from
 * image files. In scanner mode a capture click builds the `unscanned` queue and hooks scanner
 * preview, then `bwCapture` captures the eyes. It uses one two-eye shot when the scanner reports
 * `BothIrises` and two eyes are pending, and otherwise captures them one by one. Each image is
 * then extracted into an `IrisRecord` on its view. In file mode the chosen image is extracted
 * synchronously into the active view. `PageOpened` subscribes device and wizard events,
 * `PageClosed` removes them, and Next copies the enrolled records into `WizardData.NewIrises`.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Neurotec.Gui;
using Neurotec.Biometrics;
using Neurotec.Devices;
using Neurotec.Images;

using System.Drawing;
using Neurotec.Licensing;
using System.ComponentModel;

namespace Neurotec.Samples.Irises
{
	public partial class AddIrisesPage : WizardPage
	{
		/// <summary>
		/// Iris scanner manager; its add and remove events are subscribed only while the page is
		/// open.
		/// </summary>
		NDeviceManager devMan;
		/// <summary>
		/// Scanner chosen in `cbScanners`; it becomes null when the list selection is empty or the
		/// chosen device is removed.
		/// </summary>
		NIrisScanner selected = null;
		NEExtractor extractor = null;

		/// <summary>
		/// Set from `PrepareForCapturing` until `FinishCapturing`; while set, iris clicks are
		/// ignored and the capture button stops the run.
		/// </summary>
		bool isCapturing = false;

		/// <summary>
		/// View that receives preview frames and the next image; the preview handler, capture loop
		/// and cancel path all read and write it.
		/// </summary>
		IrisView current = null;
		/// <summary>
		/// Views still waiting to be captured; it is rebuilt on each capture click and consumed by
		/// `bwCapture_DoWork`.
		/// </summary>
		List<IrisView> unscanned = null;
		bool fromFile = false;

		static readonly string FromScannerNote = "NOTE: Please select irises you want to capture. In case selected scanner supports simultaneous two iris capture and both irises are selected - they will be scanned at the same time, otherwise they will be scanned in sequence. Context menu is available by clicking right mouse button on iris.";
		static readonly string FromFileNote = "NOTE: Please select iris and press open to open iris image. Context menu is available by clicking right mouse button on iris.";
		

		public AddIrisesPage()
		{
			devMan = Devices.Instance.IrisScanners;

			InitializeComponent();
			leftIrisBox.Selected = true;
			rightIrisBox.Selected = true;
			openFileDialog.Filter = Neurotec.Images.NImages.GetOpenFileFilterString(true, false);
			extractor = Tools.Extractor;
		}

		#region GUI

		#region Helpers

		/// <summary>
		/// Any argument other than `leftIrisBox`, including null, yields `leftIrisBox`.
		/// </summary>
		private IrisView GetOther(IrisView current)
		{
			if (current != leftIrisBox)
				return leftIrisBox;
			else
				return rightIrisBox;
		}

		/// <summary>
		/// A non-null view becomes `current` and is the only one highlighted; null clears `current`
		/// and both highlights.
		/// </summary>
		private void SetIrisAsActive(IrisView iris)
		{
			if (iris != null)
			{
				current = iris;
				current.Highlight = true;
				IrisView other = GetOther(current);
				other.Highlight = false;
			}
			else
			{
				current = null;
				leftIrisBox.Highlight = false;
				rightIrisBox.Highlight = false;
			}
		}
		#endregion

		#region Radio buttons
		private void rbScanner_CheckedChanged(object sender, EventArgs e)
		{
			// Fires for both directions, since checking `rbFile` unchecks `rbScanner` in the same
			// group box.
			fromFile = !rbScanner.Checked;
			cbScanners.Enabled = !fromFile;
			btnCapture.Text = fromFile ? "Open" : "Capture";
			if (fromFile)
			{
				lblNote.Text = FromFileNote;
				btnCapture.Enabled = true;

				// File mode keeps both views selected and only tracks which one is active.
				leftIrisBox.Selected = rightIrisBox.Selected = true;
				// Makes left the first target unless it is already enrolled, in which case right
				// is used.
				if (current == null)
				{
					if (!leftIrisBox.IsEnrolled)
						SetIrisAsActive(leftIrisBox);
					else
						SetIrisAsActive(rightIrisBox);
				}
				btnCapture.Image = global::Neurotec.Samples.Properties.Resources.openfolderHS;
			}
			else
			{
				lblNote.Text = FromScannerNote;
				btnCapture.Image = null;
				SetIrisAsActive(null);
				// Rebuilding the list re-enables Capture only when at least one scanner exists.
				ListAllDevices();
			}
		}
		#endregion

		private void cbScanners_SelectedIndexChanged(object sender, EventArgs e)
		{
			selected = cbScanners.SelectedItem as NIrisScanner;
			btnCapture.Enabled = selected != null;
		}

		private void IrisBox_MouseClickIris(object sender, MouseEventArgs e)
		{
			// A left click makes the view the target in file mode, or toggles selection of a
			// not-yet-enrolled view in scanner mode; a right click opens the context menu.
			if (!isCapturing)
			{
				IrisView iris = sender as IrisView;
				if (e.Button == MouseButtons.Left)
				{
					if (fromFile)
					{
						SetIrisAsActive(iris);
					}
					else
					{
						if (!iris.IsEnrolled)
							iris.Selected = !iris.Selected;
					}
				}
				else if (e.Button == MouseButtons.Right)
				{
					ShowContextMenu(iris, e.Location);
				}
			}
		}

		/// <summary>
		/// Removes exactly the handlers `PageOpened` added, so reopening the page does not
		/// subscribe them twice.
		/// </summary>
		private void AddIrisesPage_PageClosed(WizardPage page)
		{
			devMan.DeviceAdded -= new EventHandler<NDeviceManagerDeviceEventArgs>(devMan_DeviceAdded);
			devMan.DeviceRemoved -= new EventHandler<NDeviceManagerDeviceEventArgs>(devMan_DeviceRemoved);

			_wizard.ClickNext -= new WizardForm.WizardButtonClickEvent(wizard_ClickNext);
			_wizard.ClickPrev -= new WizardForm.WizardButtonClickEvent(wizard_ClickPrev);
			_wizard.ClickCancel -= new WizardForm.WizardButtonClickEvent(wizard_ClickCancel);
			_wizard.ClickSettings -= new EventHandler(wizard_ClickSettings);
		}

		private void AddIrisesPage_PageOpened(WizardPage page, bool prevPageCanceled)
		{
			ListAllDevices();
			// With no scanners found, the page switches to file input through the radio button's
			// change handler.
			if (cbScanners.Items.Count == 0)
			{
				rbFile.Checked = true;
				btnCapture.Enabled = true;
			}
			devMan.DeviceAdded += new EventHandler<NDeviceManagerDeviceEventArgs>(devMan_DeviceAdded);
			devMan.DeviceRemoved += new EventHandler<NDeviceManagerDeviceEventArgs>(devMan_DeviceRemoved);

			_wizard.ClickNext += new WizardForm.WizardButtonClickEvent(wizard_ClickNext);
			_wizard.ClickPrev += new WizardForm.WizardButtonClickEvent(wizard_ClickPrev);
			_wizard.ClickCancel += new WizardForm.WizardButtonClickEvent(wizard_ClickCancel);
			_wizard.ClickSettings += new EventHandler(wizard_ClickSettings);

			_wizard.ButtonCancelEnabled = true;
			_wizard.ButtonNextEnabled = true;
			_wizard.ButtonPreviousEnabled = true;
			_wizard.ButtonSettingsEnabled = true;
		}

		private void wizard_ClickCancel(object sender, EventArgs e, out bool cancel)
		{
			cancel = false;
			if (isCapturing)
				CancelCapturing();
		}

		/// <summary>
		/// Any running capture is cancelled first; then `NewIrises` is replaced with the enrolled
		/// records, left before right, and views without a record add nothing.
		/// </summary>
		private void wizard_ClickNext(object sender, EventArgs e, out bool cancel)
		{
			cancel = false;
			if (isCapturing)
				CancelCapturing();
			WizardData.NewIrises.Clear();
			if (leftIrisBox.IsEnrolled)
				WizardData.NewIrises.Add(leftIrisBox.Record);
			if (rightIrisBox.IsEnrolled)
				WizardData.NewIrises.Add(rightIrisBox.Record);
		}

		private void wizard_ClickPrev(object sender, EventArgs e, out bool cancel)
		{
			cancel = false;
			if (isCapturing)
				CancelCapturing();
		}

		private void wizard_ClickSettings(object sender, EventArgs e)
		{
			SettingsForm.ShowSettingsForm(this, SettingsForm.SettingsGroup.Extraction, "Irises");
		}

		/// <summary>
		/// Keeps every device whose type flags include `IrisScanner`; setting index 0 fires
		/// `SelectedIndexChanged`, which sets `selected`.
		/// </summary>
		private void ListAllDevices()
		{
			cbScanners.Items.Clear();
			foreach (NDevice device in devMan.Devices)
			{
				if ((device.DeviceType & NDeviceType.IrisScanner) == NDeviceType.IrisScanner)
					cbScanners.Items.Add(device);
			}
			if (cbScanners.Items.Count > 0)
				cbScanners.SelectedIndex = 0;

			btnCapture.Enabled = cbScanners.Items.Count > 0;
		}

		/// <summary>
		/// Device events can arrive off the UI thread, so the handler re-invokes itself on the
		/// combo's thread. In file mode events are ignored, because switching back to scanner mode
		/// rebuilds the list.
		/// </summary>
		void devMan_DeviceRemoved(object sender, NDeviceManagerDeviceEventArgs e)
		{
			if (rbFile.Checked)
				return;
			if (cbScanners.InvokeRequired)
			{
				cbScanners.Invoke(new OnDeviceChange(devMan_DeviceRemoved), new object[] { sender, e });
			}
			else
			{
				cbScanners.Items.Remove(e.Device);

				if (selected == e.Device)
					selected = null;
			}
		}

		void devMan_DeviceAdded(object sender, NDeviceManagerDeviceEventArgs e)
		{
			if (rbFile.Checked)
				return;
			if (cbScanners.InvokeRequired)
			{
				cbScanners.Invoke(new OnDeviceChange(devMan_DeviceAdded), new object[] { sender, e });
			}
			else
			{
				cbScanners.Items.Add(e.Device);
			}
		}

		

		/// <summary>
		/// `Tag` records which view the menu opened on, for the item handlers. The first item is
		/// enabled in file mode or on an unenrolled view, and Remove is enabled only on an enrolled
		/// view.
		/// </summary>
		private void ShowContextMenu(IrisView iris, Point point)
		{
			myContextMenuStrip.Tag = iris;

			myContextMenuStrip.Items[0].Text = fromFile ? "Select iris" : "Check/Uncheck";
			myContextMenuStrip.Items[0].Enabled = fromFile || !iris.IsEnrolled;
			myContextMenuStrip.Items[1].Enabled = iris.IsEnrolled;
			myContextMenuStrip.Show(iris, point);
		}

		private void checkUncheckToolStripMenuItem_Click(object sender, EventArgs e)
		{
			IrisView v = myContextMenuStrip.Tag as IrisView;
			if (fromFile)
				SetIrisAsActive(v);
			else
				v.Selected = !v.Selected;
		}

		private void removeToolStripMenuItem_Click(object sender, EventArgs e)
		{			
			IrisView v = myContextMenuStrip.Tag as IrisView;
			v.Record = null;
		}

		/// <summary>
		/// Throws when no view has the position; in `DoWork` this lands in the catch that clears
		/// `current` and shows the error.
		/// </summary>
		IrisView GetViewByPosition(List<IrisView> irisViews, NEPosition position)
		{
			foreach (IrisView view in irisViews)
				if (view.Position == position)
					return view;
			throw new Exception("Specified position not found in available list!");
		}

		/// <summary>
		/// Runs on the worker thread. Simultaneous capture counts as supported only if `BothIrises`
		/// is among the scanner's reported positions.
		/// </summary>
		private void bwCapture_DoWork(object sender, DoWorkEventArgs e)
		{
			NBiometricStatus captureStatus;
			NEAttributes[] attributes;
			NBiometricStatus status;

			List<ExtractTaskContext> capturedIrises;

			NEPosition[] supportedPositions = selected.GetSupportedPositions();
			bool simultaneousCaptureSupported = false;
			foreach (NEPosition position in supportedPositions)
			{
				if (position == NEPosition.BothIrises)
				{
					simultaneousCaptureSupported = true;
					break;
				}
			}

			capturedIrises = new List<ExtractTaskContext>();
			// With two pending eyes and two-eye support, one image is captured and split by the
			// per-eye bounding rectangles in `attributes`; otherwise each queued view is captured
			// in turn.
			if (unscanned.Count > 1 && simultaneousCaptureSupported)
			{
				NGrayscaleImage bothImage = null;
				IrisView iris = unscanned[0];
				SetIrisAsActive(iris);
				try
				{
					using (NImage capturedImage = selected.Capture(NEPosition.BothIrises, null, true, -1, out captureStatus, out attributes))
					{
						if (captureStatus == NBiometricStatus.Ok && capturedImage != null)
						{
							bothImage = capturedImage.ToGrayscale();
							if (attributes != null)
							{
								foreach (NEAttributes attr in attributes)
								{
									// An empty rectangle ends the whole run before any eye is
									// extracted.
									if (attr.BoundingRect.IsEmpty)
									{
										Utilities.ShowError("Bounding rectange is empty!");
										return;
									}
									ExtractTaskContext ctx = new ExtractTaskContext();
									ctx.IrisView = GetViewByPosition(unscanned, attr.Position);
									// Each eye is cropped and converted to its own image, so
									// `bothImage` can be disposed in `finally` while the contexts
									// keep their crops.
									using (NImage cropped = bothImage.Crop((uint)attr.BoundingRect.Left, (uint)attr.BoundingRect.Top, (uint)attr.BoundingRect.Width, (uint)attr.BoundingRect.Height))
									{
										ctx.Image = cropped.ToGrayscale();
									}
									ctx.Position = attr.Position;
									capturedIrises.Add(ctx);
								}
							}
						}
					}
				}
				catch (Exception exc)
				{
					current.Image = null;
					current.Record = null;
					SetIrisAsActive(null);
					Utilities.ShowError(exc);
					return;
				}
				finally
				{
					if (bothImage != null) bothImage.Dispose();
				}
			}
			else
			{
				try
				{
					// A scanner sequence is started only when more than one eye is queued.
					if (unscanned.Count > 1)
					{
						selected.StartSequence();
					}
					do
					{
						NGrayscaleImage capturedIris = null;
						IrisView iris = unscanned[0];
						SetIrisAsActive(iris);
						try
						{
							// Scanners that report no positions are asked for `Unknown` instead of
							// the view's position.
							NEPosition position = supportedPositions.Length > 0 ? iris.Position : NEPosition.Unknown;
							using (NImage capturedImage = selected.Capture(position, null, true, -1, out status))
							{
								if (status == NBiometricStatus.Ok && capturedImage != null)
								{
									capturedIris = capturedImage.ToGrayscale();

									ExtractTaskContext ctx = new ExtractTaskContext();
									ctx.IrisView = iris;
									ctx.Image = capturedIris;
									ctx.Position = iris.Position;
									capturedIrises.Add(ctx);
									
									// `current` is the view made active above, so this advances
									// the queue. A non-Ok status leaves the view queued, and the
									// loop captures the same eye again until it succeeds or
									// cancellation is requested.
									unscanned.Remove(current);
								}
							}
						}
						catch (Exception exc)
						{
							current.Image = null;
							current.Record = null;
							SetIrisAsActive(null);
							Utilities.ShowError(exc);
							return;
						}
					} while (unscanned.Count > 0 && !bwCapture.CancellationPending);
				}
				finally
				{
					selected.EndSequence();
				}
			}
			// Extraction runs after all capturing. A failed eye shows an error without stopping
			// the others, and the record is assigned through `Invoke` on the UI thread.
			foreach (ExtractTaskContext ctx in capturedIrises)
			{
				try
				{
					RunWorkerCompletedEventArgs result = LongTaskForm.RunLongTask("Extracting", ExtractDoWork, ctx, this);
					if (result.Error != null)
						throw result.Error;
					Invoke(new MethodInvoker(() => ctx.IrisView.Record = new IrisRecord(ctx.Record, ctx.SegmentationDetails, ctx.Image)));
					SetIrisAsActive(null);
				}
				catch (Exception exc)
				{
					Utilities.ShowError(exc);
				}
			}
		}

		/// <summary>
		/// Reports any exception that escaped `DoWork`, then restores the idle UI.
		/// </summary>
		private void bwCapture_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (e.Error != null) Utilities.ShowError(e.Error);
			FinishCapturing();
		}
		#endregion

		#region Capture
		/// <summary>
		/// File mode loads, converts and extracts the image, stores it in `current`, then activates
		/// the other view so a second Open fills the other eye. In scanner mode the button starts a
		/// capture or cancels the running one.
		/// </summary>
		private void btnCapture_Click(object sender, EventArgs e)
		{
			if (fromFile)
			{
				if (openFileDialog.ShowDialog() == DialogResult.OK)
				{
					ExtractTaskContext ctx = new ExtractTaskContext();
					try
					{
						NImage img = NImage.FromFile(openFileDialog.FileName);
						ctx.Image = Utilities.ConvertImage(img);
						img.Dispose();
						ctx.Position = current.Position;
						Exception taskError = Extract(ctx).Error;
						if (taskError != null) throw taskError;
						current.Record = new IrisRecord(ctx.Record, ctx.SegmentationDetails, ctx.Image);
						IrisView other = GetOther(current);
						SetIrisAsActive(other);
					}
					catch (Exception exc)
					{
						Utilities.ShowError(exc);
					}
				}
			}
			else
			{
				if (!isCapturing)
				{
					// Right is queued before left, so sequential capture takes the right eye
					// first.
					unscanned = new List<IrisView>();
					if (rightIrisBox.Selected && !rightIrisBox.IsEnrolled)
					{
						rightIrisBox.Record = null; //Remove old selected status
						unscanned.Add(rightIrisBox);
					}
					if (leftIrisBox.Selected && !leftIrisBox.IsEnrolled)
					{
						leftIrisBox.Record = null; //Remove old selected status
						unscanned.Add(leftIrisBox);
					}

					// When no view is both selected and unenrolled, for example when both are
					// already enrolled, both views are reset and queued, so capture redoes both
					// eyes.
					if (unscanned.Count == 0)
					{
						rightIrisBox.Record = null; //Remove old selected status
						unscanned.Add(rightIrisBox);
                        leftIrisBox.Record = null; //Remove old selected status
                        unscanned.Add(leftIrisBox);
					}
					PrepareForCapturing();
					bwCapture.RunWorkerAsync();
				}
				else
				{
					CancelCapturing();
				}
			}
		}

		delegate void ScannerPreview(object sender, NIrisScannerPreviewEventArgs e);

		/// <summary>
		/// Frames raised off the UI thread are re-posted with `BeginInvoke`; the previous bitmap is
		/// disposed before it is replaced.
		/// </summary>
		void Scanner_Preview(object sender, NIrisScannerPreviewEventArgs e)
		{
			if (current.InvokeRequired)
			{
				current.BeginInvoke(new ScannerPreview(Scanner_Preview), new object[] { sender, e });
			}
			else
			{
				if (current.Image != null)
					current.Image.Dispose();
				current.Image = e.Image.ToBitmap();
			}
		}

		private void PrepareForCapturing()
		{
			isCapturing = true;
			btnCapture.Text = "Stop capturing";
			gbSource.Enabled = false;
			// This subscription is paired with the unsubscribe in `FinishCapturing`.
			selected.Preview += new EventHandler<NIrisScannerPreviewEventArgs>(Scanner_Preview);
		}

		private void FinishCapturing()
		{
			isCapturing = false;
			btnCapture.Text = fromFile ? "Open" : "Capture";
			gbSource.Enabled = true;
			if (!fromFile && selected != null)
				selected.Preview -= new EventHandler<NIrisScannerPreviewEventArgs>(Scanner_Preview);
		}

		/// <summary>
		/// Scanner mode only. It requests worker cancellation and aborts the scanner capture, then
		/// pumps messages until the worker stops; blocking instead would hang, because `DoWork`
		/// calls `Invoke` on this thread. Afterwards the half-captured view is cleared.
		/// </summary>
		private void CancelCapturing()
		{
			if (!fromFile)
			{
				bwCapture.CancelAsync();
				CancelImageCapturing();
				//Wait for background worker to finish
				while (bwCapture.IsBusy)
					Application.DoEvents();

				if (current != null)
				{
					current.Record = null;
					current.Image = null;
					SetIrisAsActive(null);
				}
				FinishCapturing();
			}
		}

		private void CancelImageCapturing()
		{
			// The scanner's `Cancel` is dispatched through `NGui.InvokeAsync` rather than called
			// directly.
			NGui.InvokeAsync(new MethodInvoker(selected.Cancel));
		}
		#endregion

		#region Extraction
		/// <summary>
		/// Returns the worker's completion arguments, so callers must check `Error` themselves.
		/// </summary>
		private RunWorkerCompletedEventArgs Extract(ExtractTaskContext context)
		{
			return LongTaskForm.RunLongTask("Extracting", new DoWorkEventHandler(ExtractDoWork), context);
		}

		/// <summary>
		/// Runs inside `LongTaskForm` and fills `Record` and `SegmentationDetails` on the context.
		/// Any status other than `TemplateCreated` throws, which callers receive as `result.Error`.
		/// </summary>
		private void ExtractDoWork(object sender, DoWorkEventArgs args)
		{
			ExtractTaskContext context = (ExtractTaskContext)args.Argument;
			NeeExtractionStatus status;
			NeeSegmentationDetails details;
			context.Record = extractor.Extract(context.Image, context.Position, out details, out status);
			context.SegmentationDetails = details;
			if (status != NeeExtractionStatus.TemplateCreated)
				throw new SampleException(String.Format("Template extraction failed: {0}", status));
		}
		#endregion

		/// <summary>
		/// Carries one eye through capture and extraction: target view, position and grayscale
		/// image going in, record and segmentation details coming out.
		/// </summary>
		private class ExtractTaskContext
		{
			private IrisView _irisView = null;
			private NERecord _record = null;
			private NEPosition _position;
			private Neurotec.Images.NGrayscaleImage _image = null;
			private NeeSegmentationDetails _segmentaitionDetails;

			public IrisView IrisView
			{
				get { return _irisView; }
				set { _irisView = value; }
			}

			public NERecord Record
			{
				get { return _record; }
				set { _record = value; }
			}

			public NEPosition Position
			{
				get { return _position; }
				set { _position = value; }
			}

			public NGrayscaleImage Image
			{
				get { return _image; }
				set { _image = value; }
			}

			public NeeSegmentationDetails SegmentationDetails
			{
				get { return _segmentaitionDetails; }
				set { _segmentaitionDetails = value; }
			}
		}
	}
}
