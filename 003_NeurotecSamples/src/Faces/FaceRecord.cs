/*
 * Wraps one extracted face template with its source image and detection details, so that together
 * they can be merged into an NTemplate, shown in a panel and disposed.
 */
using System;
using System.Windows.Forms;
using Neurotec.Biometrics;
using Neurotec.Biometrics.Gui;
using Neurotec.Images;

namespace Neurotec.Samples.Faces
{
	public class FaceRecord : AbstractBiometricRecord
	{
		readonly NLTemplate _template;
		readonly NleDetectionDetails[] _detectionDetails;

		public FaceRecord(NLTemplate template, NImage image, NleDetectionDetails[] detectionDetails)
		{
			_template = template;
			_image = image;
			_detectionDetails = detectionDetails;
		}

		public NleDetectionDetails[] DetectionDetails { get { return _detectionDetails; } }

		/// <summary>
		/// The face part is created when missing, even if there is no template to copy; each NL
		/// record of the template is then added with AddCopy.
		/// </summary>
		public override void AddToTemplate(NTemplate tmpl)
		{
			if (tmpl.Faces == null) tmpl.AddFaces();
			if (_template != null)
			{
				foreach (NLRecord record in _template.Records)
				{
					tmpl.Faces.Records.AddCopy(record);
				}
			}
		}

		/// <summary>
		/// Returns null and adds nothing to the panel when there is no image.
		/// </summary>
		public override object CreateView(Panel hostPanel)
		{
			if (_image != null)
			{
				NLView faceView = new NLView();
				faceView.AutoScroll = true;
				faceView.Image = _image.ToBitmap();
				faceView.DetectionDetails = _detectionDetails;
				faceView.Dock = DockStyle.Fill;
				hostPanel.Controls.Add(faceView);
				hostPanel.PerformLayout();
				hostPanel.Invalidate();
				return faceView;
			}
			return null;
		}

		public override string ToString()
		{
			return String.Format("Face");
		}

		/// <summary>
		/// The image field is nulled after disposal, so a second Dispose skips it.
		/// </summary>
		public override void Dispose()
		{
			if (_template != null)
			{
				_template.Dispose();
			}
			if (_image != null)
			{
				_image.Dispose();
				_image = null;
			}
		}
	}
}
