/*
 * Wraps one iris template record, and optionally its source image and segmentation, so it can be
 * added to an NTemplate, shown in a panel and disposed. A record built from the template alone has
 * no image, so it cannot be viewed and has no segmentation details.
 */
using Neurotec.Biometrics;
using Neurotec.Images;
using System;
using System.Windows.Forms;
namespace Neurotec.Samples.Irises
{
	public class IrisRecord : AbstractBiometricRecord
	{
		readonly NERecord _irisRecord;
		readonly NeeSegmentationDetails _segmentationDetails;

		public NERecord Template { get { return _irisRecord; } }

		public NeeSegmentationDetails SegmentaitionDetails
		{
			// Depends on the image, so it throws for template-only records and after Dispose.
			get { if (_image == null)throw new InvalidOperationException("Segmentation details not available"); return _segmentationDetails; }
		}

		public IrisRecord(NERecord irisRecord, NeeSegmentationDetails segmentationDetails, NImage image)
		{
			_irisRecord = irisRecord;
			_segmentationDetails = segmentationDetails;
			_image = image;
		}

		public IrisRecord(NERecord irisRecord)
		{
			_irisRecord = irisRecord;
			Image = null;
		}

		public override void AddToTemplate(NTemplate tmpl)
		{
			if (tmpl.Irises == null) tmpl.AddIrises();
			var irisTemplate = tmpl.Irises;
			if (_irisRecord != null)
			{
				irisTemplate.Records.AddCopy(_irisRecord);
			}
		}
		
		public override object CreateView(Panel hostPanel)
		{
			// Without an image, no view is created and the caller gets null.
			if (_image != null)
			{
				var irisView = new Neurotec.Biometrics.Gui.NEView();
				irisView.AutoScroll = true;
				irisView.Image = _image.ToBitmap();
				irisView.SegmentationDetails = _segmentationDetails;
				irisView.Dock = DockStyle.Fill;
				hostPanel.Controls.Add(irisView);
				hostPanel.PerformLayout();
				hostPanel.Invalidate();
				return irisView;
			}
			return null;
		}

		public override string ToString()
		{
			return String.Format("Iris");
		}

		public override void Dispose()
		{
			if (_irisRecord != null)
			{
				_irisRecord.Dispose();
			}
			if (_image != null)
			{
				_image.Dispose();
				// Set to null so that later CreateView calls return null.
				_image = null;
			}
		}
	}
}
