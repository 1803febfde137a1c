/*
 * Edits the minutiae of a fingerprint or palm template shown over its image. The public properties
 * supply the image, the template and the extraction inputs, and Template also holds the edited or
 * re-extracted result. Every change goes through ShowTemplate, which refreshes the view and
 * rebuilds the list, so list rows keep the template's minutia order.
 */
using System;
using System.Windows.Forms;
using Neurotec.Biometrics;
using Neurotec.Images;

namespace Neurotec.Samples.LatentFingerprints
{
	/// <summary>
	/// Shows a fingerprint (or palm) image with the minutiae of its template; minutiae can be deleted,
	/// added at a clicked point, or extracted again from the image.
	/// </summary>
	public partial class LatentFingerprintEditorForm : Form
	{
		private NImage _fingerprintImage;
		private NFRecord _template;
		private NFPosition _fingerprintPosition;
		private NFImpressionType _impressionType;
		private bool _isPalm;

		public LatentFingerprintEditorForm()
		{
			InitializeComponent();
		}

		public NImage FingerprintImage
		{
			get { return _fingerprintImage; }
			set { _fingerprintImage = value; }
		}

		public NFRecord Template
		{
			get { return _template; }
			set { _template = value; }
		}

		public NFPosition FingerprintPosition
		{
			get { return _fingerprintPosition; }
			set { _fingerprintPosition = value; }
		}

		public NFImpressionType ImpressionType
		{
			get { return _impressionType; }
			set { _impressionType = value; }
		}

		public bool IsPalm
		{
			get { return _isPalm; }
			set { _isPalm = value; }
		}

		/// <summary>
		/// Rebuilds the whole list from the template, one row per minutia in template order; with
		/// no template the list is left empty.
		/// </summary>
		private void ShowTemplate()
		{
			nfView.Template = _template;
			nfView.Invalidate();
			lbMinutiae.Items.Clear();
			if (_template == null)
				return;
			foreach (NFMinutia minutia in _template.Minutiae)
			{
				lbMinutiae.Items.Add(string.Format("X {0}, Y {1}", minutia.X, minutia.Y));
			}
		}

		private void LatentFingerprintEditorForm_Load(object sender, EventArgs e)
		{
			nfView.Image = _fingerprintImage != null ? _fingerprintImage.ToBitmap() : null;
			ShowTemplate();
		}

		private void nfView_MouseClick(object sender, MouseEventArgs e)
		{
			if (_template == null || e.Button != MouseButtons.Left)
				return;
			// Converts the click from view coordinates to image coordinates: a click at X 150 with
			// a scroll position of -50 and zoom 2 gives x = (150 + 50) / 2 = 100.
			int x = (int)((e.X - nfView.AutoScrollPosition.X) / nfView.Zoom);
			int y = (int)((e.Y - nfView.AutoScrollPosition.Y) / nfView.Zoom);
			_template.Minutiae.Add(new NFMinutia(x, y, 0));
			ShowTemplate();
			// The new minutia was appended last, so selecting the last row selects it.
			lbMinutiae.SelectedIndex = lbMinutiae.Items.Count - 1;
		}

		private void btnDelete_Click(object sender, EventArgs e)
		{
			// Indices are removed from highest to lowest so that earlier removals don't shift the
			// rest: with rows 1 and 3 selected, 3 goes first, then 1.
			for (int i = lbMinutiae.SelectedIndices.Count - 1; i >= 0; i--)
			{
				_template.Minutiae.RemoveAt(lbMinutiae.SelectedIndices[i]);
			}
			ShowTemplate();
		}

		private void btnExtract_Click(object sender, EventArgs e)
		{
			try
			{
				// Palm images use the palm extractor and all others the finger extractor; on a
				// failed status the current template is kept.
				NFExtractor extractor = _isPalm ? Palms.Tools.Extractor : Fingers.Tools.Extractor;
				NGrayscaleImage image = (NGrayscaleImage)Utilities.ConvertImage(_fingerprintImage).Clone();
				NfeExtractionStatus status;
				NFRecord record = extractor.Extract(image, _fingerprintPosition, _impressionType, out status);
				if (status != NfeExtractionStatus.TemplateCreated)
				{
					Utilities.ShowError("Template extraction failed: {0}", status);
					return;
				}
				_template = record;
				ShowTemplate();
			}
			catch (Exception ex)
			{
				Utilities.ShowError(ex);
			}
		}

		private void lbMinutiae_SelectedIndexChanged(object sender, EventArgs e)
		{
			btnDelete.Enabled = lbMinutiae.SelectedIndices.Count > 0;
		}
	}
}
