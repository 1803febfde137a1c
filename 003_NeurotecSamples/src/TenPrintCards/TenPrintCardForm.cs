/*
 * Scans a ten-print card through the `Twain` wrapper, cuts it into finger boxes and extracts a
 * fingerprint template from each finger. The form opens the TWAIN manager when first shown. A scan
 * installs the form as a message filter so `PreFilterMessage` can hand window messages to `Twain`
 * until an image is ready or the scanner closes. The first transferred image is shown, then
 * processed on a long-running task: it is converted to grayscale, cropped per `CardBoxes`,
 * segmented where a box holds several fingers, and extracted. Each successful template is kept in
 * `_results`, exposed through `Results`, and OK is enabled only when at least one template was
 * created.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Neurotec.Biometrics;
using Neurotec.Biometrics.Tools;
using Neurotec.Images;

namespace Neurotec.Samples.TenPrintCards
{
	/// <summary>
	/// Scans a ten-print card with a TWAIN scanner, cuts the card's finger boxes and extracts each finger.
	/// </summary>
	public partial class TenPrintCardForm : Form, IMessageFilter
	{
		/// <summary>
		/// One successfully extracted finger. `originalImg` is a clone made before `img` is handed
		/// to the extractor, so later changes to `img` do not reach it.
		/// </summary>
		public class Result
		{
			public NFRecord rec;
			public NImage originalImg;
			public NImage img;
		}

		/// <summary>
		/// `Bounds` holds fractions of the card's width and height rather than pixels, and `Rolled`
		/// chooses the impression type passed to the extractor.
		/// </summary>
		private class CardBox
		{
			public readonly NFPosition Position;
			public readonly RectangleF Bounds;
			public readonly bool Rolled;

			public CardBox(NFPosition position, float x, float y, float width, float height, bool rolled)
			{
				Position = position;
				Bounds = new RectangleF(x, y, width, height);
				Rolled = rolled;
			}
		}

		// Finger boxes of a ten-print card, as parts of the card's width and height: two rows of rolled fingers
		// (right hand, then left hand), then the plain impressions (left four fingers, thumbs, right four fingers).
		private static readonly CardBox[] CardBoxes =
		{
			new CardBox(NFPosition.RightThumb, 0.0f, 0.306f, 0.2f, 0.188f, true),
			new CardBox(NFPosition.RightIndexFinger, 0.2f, 0.306f, 0.2f, 0.188f, true),
			new CardBox(NFPosition.RightMiddleFinger, 0.4f, 0.306f, 0.2f, 0.188f, true),
			new CardBox(NFPosition.RightRingFinger, 0.6f, 0.306f, 0.2f, 0.188f, true),
			new CardBox(NFPosition.RightLittleFinger, 0.8f, 0.306f, 0.2f, 0.188f, true),
			new CardBox(NFPosition.LeftThumb, 0.0f, 0.494f, 0.2f, 0.188f, true),
			new CardBox(NFPosition.LeftIndexFinger, 0.2f, 0.494f, 0.2f, 0.188f, true),
			new CardBox(NFPosition.LeftMiddleFinger, 0.4f, 0.494f, 0.2f, 0.188f, true),
			new CardBox(NFPosition.LeftRingFinger, 0.6f, 0.494f, 0.2f, 0.188f, true),
			new CardBox(NFPosition.LeftLittleFinger, 0.8f, 0.494f, 0.2f, 0.188f, true),
			new CardBox(NFPosition.PlainLeftFourFingers, 0.0f, 0.682f, 0.4f, 0.25f, false),
			new CardBox(NFPosition.PlainLeftThumb, 0.4f, 0.682f, 0.1f, 0.25f, false),
			new CardBox(NFPosition.PlainRightThumb, 0.5f, 0.682f, 0.1f, 0.25f, false),
			new CardBox(NFPosition.PlainRightFourFingers, 0.6f, 0.682f, 0.4f, 0.25f, false)
		};

		/// <summary>
		/// Cleared on the UI thread in `ProcessCard`, filled on the worker thread in
		/// `ExtractDoWork`, and read again once the task has finished.
		/// </summary>
		private readonly List<Result> _results = new List<Result>();
		private Twain _twain;

		public TenPrintCardForm()
		{
			InitializeComponent();
		}

		public IEnumerable<Result> Results
		{
			get { return _results; }
		}

		/// <summary>
		/// If TWAIN cannot start, both scanner buttons are disabled, so neither click handler
		/// reaches a `Twain` that failed to initialize.
		/// </summary>
		private void TenPrintCardForm_Shown(object sender, EventArgs e)
		{
			try
			{
				_twain = new Twain();
				_twain.Init(Handle);
			}
			catch (Exception ex)
			{
				Utilities.ShowError(ex);
				btnScan.Enabled = btnSelectScanner.Enabled = false;
			}
		}

		/// <summary>
		/// Removes the filter in case the form closes mid-scan, then `Finish` closes any open
		/// source and the manager and frees its identity memory.
		/// </summary>
		private void TenPrintCardForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			Application.RemoveMessageFilter(this);
			if (_twain != null)
				_twain.Finish();
		}

		private void btnSelectScanner_Click(object sender, EventArgs e)
		{
			_twain.Select();
		}

		/// <summary>
		/// The filter is added before `Acquire` so that messages the source posts once enabled are
		/// routed to `PreFilterMessage`. On failure it is removed again, and any source that was
		/// opened is closed.
		/// </summary>
		private void btnScan_Click(object sender, EventArgs e)
		{
			try
			{
				Application.AddMessageFilter(this);
				_twain.Acquire();
				btnScan.Enabled = false;
			}
			catch (Exception ex)
			{
				Application.RemoveMessageFilter(this);
				_twain.CloseSource();
				Utilities.ShowError(ex);
			}
		}

		/// <summary>
		/// Returning false lets non-TWAIN messages reach the form as usual. Every message TWAIN
		/// recognises, including null and device events, is consumed by returning true. `EndScan`
		/// runs before `ProcessCard`, so the filter is gone and Scan is re-enabled before the card
		/// is processed, and only the first transferred picture is used.
		/// </summary>
		public bool PreFilterMessage(ref Message m)
		{
			TwainCommand command = _twain.PassMessage(ref m);
			if (command == TwainCommand.Not)
				return false;
			if (command == TwainCommand.TransferReady)
			{
				Bitmap[] pictures = _twain.TransferPictures();
				EndScan();
				if (pictures.Length > 0)
					ProcessCard(pictures[0]);
			}
			else if (command == TwainCommand.CloseRequest || command == TwainCommand.CloseOk)
			{
				EndScan();
			}
			return true;
		}

		private void EndScan()
		{
			Application.RemoveMessageFilter(this);
			_twain.CloseSource();
			btnScan.Enabled = true;
		}

		/// <summary>
		/// The previous card's results and status lines are cleared first, so the list and
		/// `Results` reflect only this card. The task's exception is shown here rather than thrown.
		/// </summary>
		private void ProcessCard(Bitmap card)
		{
			pbCard.Image = card;
			_results.Clear();
			lbFingers.Items.Clear();
			RunWorkerCompletedEventArgs result = LongTaskForm.RunLongTask("Extracting", ExtractDoWork, NImage.FromBitmap(card), this);
			if (result.Error != null)
				Utilities.ShowError(result.Error);
			btnOK.Enabled = _results.Count > 0;
		}

		private void ExtractDoWork(object sender, DoWorkEventArgs e)
		{
			NGrayscaleImage card = Utilities.ConvertImage((NImage)e.Argument);
			NFExtractor extractor = Fingers.Tools.Extractor;
			foreach (CardBox box in CardBoxes)
			{
				NImage[] images;
				NFPosition[] positions;
				// Fractions are scaled to pixels and truncated by the `uint` casts. For a
				// 2000×3000 card, the right index box becomes x 400, y 918, width 400, height 564.
				NGrayscaleImage boxImage = card.Crop((uint)(box.Bounds.X * card.Width), (uint)(box.Bounds.Y * card.Height),
					(uint)(box.Bounds.Width * card.Width), (uint)(box.Bounds.Height * card.Height)).ToGrayscale();
				// A box whose position is a single finger is used whole. Otherwise the segmenter
				// locates fingers in it, and each cut image takes the position its segment
				// reports, so a four-finger box can yield fewer than four images.
				if (NBiometricTypes.IsPositionSingleFinger(box.Position))
				{
					images = new NImage[] { boxImage };
					positions = new NFPosition[] { box.Position };
				}
				else
				{
					NFSegment[] segments = NFSegmenter.Locate(boxImage, box.Position, null);
					images = NFSegmenter.CutMultiple(boxImage, segments);
					positions = new NFPosition[segments.Length];
					for (int i = 0; i < segments.Length; i++)
						positions[i] = segments[i].Position;
				}
				for (int i = 0; i < images.Length; i++)
				{
					NGrayscaleImage image = (NGrayscaleImage)images[i];
					NImage original = (NImage)image.Clone();
					NfeExtractionStatus status;
					// Every finger gets a status line in the list, but only a `TemplateCreated`
					// status adds a `Result`.
					NFRecord record = extractor.Extract(image, positions[i], box.Rolled ? NFImpressionType.NonliveScanRolled : NFImpressionType.NonliveScanPlain, out status);
					AddResultLine(string.Format("{0}: {1}", Fingers.Tools.NFPositionToString(positions[i]), status));
					if (status == NfeExtractionStatus.TemplateCreated)
					{
						Result res = new Result();
						res.rec = record;
						res.originalImg = original;
						res.img = image;
						_results.Add(res);
					}
				}
			}
		}

		/// <summary>
		/// Called from the worker thread. `Invoke` re-runs this method synchronously on the UI
		/// thread, which then adds the line.
		/// </summary>
		private void AddResultLine(string line)
		{
			if (lbFingers.InvokeRequired)
			{
				lbFingers.Invoke(new Action<string>(AddResultLine), line);
				return;
			}
			lbFingers.Items.Add(line);
		}
	}
}
