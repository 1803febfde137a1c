using System;
using System.Windows.Forms;
using Neurotec.Biometrics;
using Neurotec.Images;

namespace Neurotec.Samples
{
	/// <summary>
	/// Base of the finger, palm, iris, face and voice records the wizard collects into a template.
	/// </summary>
	public abstract class AbstractBiometricRecord : IDisposable
	{
		protected NImage _image;

		public NImage Image
		{
			get { return _image; }
			set { _image = value; }
		}

		public abstract void AddToTemplate(NTemplate template);

		/// <summary>Adds a view of the record to the panel and returns it (null when there is nothing to show).</summary>
		public abstract object CreateView(Panel hostPanel);

		public virtual void Dispose()
		{
			if (_image != null)
			{
				_image.Dispose();
				_image = null;
			}
		}
	}
}
