/*
 * Holds one fingerprint or palmprint template together with its result image and, optionally, the
 * original image. AddToTemplate puts the record into an NTemplate, CreateView builds an NFView
 * that shows the images and template inside a host panel, and Dispose releases the record and both
 * images.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Neurotec.Biometrics;
using Neurotec.Images;
using Neurotec.Biometrics.Gui;

namespace Neurotec.Samples.Fingers
{
	public class FingerRecord : AbstractBiometricRecord
	{
		NFRecord _nfRecord;
		public NFRecord Template
		{
			get { return _nfRecord; }
			set { _nfRecord = value; }
		}

		private readonly bool _isPalm;
		public bool IsPalm
		{
			get { return _isPalm; }
		}

		NImage _originalImage;
		public NImage OriginalImage
		{
			get { return _originalImage; }
			set { _originalImage = value; }
		}

		/// <summary>
		/// Only this protected constructor can mark the record as a palm; the public one always
		/// passes false.
		/// </summary>
		protected FingerRecord(NFRecord rec, NImage originalImg, NImage bmp, bool isPalm)
		{
			_nfRecord = rec;
			_image = bmp;
			_isPalm = isPalm;
			_originalImage = originalImg;
		}

		public FingerRecord(NFRecord rec, NImage originalBmp, NImage bmp)
			: this(rec, originalBmp, bmp, false)
		{
		}

		/// <summary>
		/// The palm or finger section is created on first use, when the template does not have one
		/// yet, and the record is then added to it with AddCopy.
		/// </summary>
		public override void AddToTemplate(NTemplate tmpl)
		{
			if (IsPalm)
			{
				if (tmpl.Palms == null)
				{
					tmpl.AddPalms();
				}
				tmpl.Palms.Records.AddCopy(_nfRecord);
			}
			else
			{
				if (tmpl.Fingers == null)
					tmpl.AddFingers();
				tmpl.Fingers.Records.AddCopy(_nfRecord);
			}
		}

		public override object CreateView(Panel hostPanel)
		{
			NFView v = new NFView();
			v.AutoScroll = true;
			if (_image != null)
				v.ResultImage = _image.ToBitmap();
			else
				v.ResultImage = null;

			// The original image is shown by default. The view switches to the result image only
			// when there is no original but there is a result.
			v.ShownImage = ShownImage.Original;

			if (_originalImage != null)
				v.Image = _originalImage.ToBitmap();
			else
				v.Image = null;

			if ((_originalImage == null) && (_image != null))
				v.ShownImage = ShownImage.Result;

			v.Template = _nfRecord;
			v.Dock = DockStyle.Fill;
			
			// PerformLayout and Invalidate make the host panel size and redraw the newly added
			// view at once.
			hostPanel.Controls.Add(v);

			hostPanel.PerformLayout();
			hostPanel.Invalidate();
			return v;
		}

		public override string ToString()
		{
			return "Finger [" + Tools.NFPositionToString(_nfRecord.Position) + "]";
		}

		#region IDisposable Members

		/// <summary>
		/// Each field is set to null after disposal, so a second Dispose call skips objects already
		/// released.
		/// </summary>
		public override void  Dispose()
		{
			if (_nfRecord != null)
			{
				_nfRecord.Dispose();
				_nfRecord = null;
			}
			if (_image != null)
			{
				_image.Dispose();
				_image = null;
			}
			if (_originalImage != null)
			{
				_originalImage.Dispose();
				_originalImage = null;
			}
		}

		#endregion
	}
}
