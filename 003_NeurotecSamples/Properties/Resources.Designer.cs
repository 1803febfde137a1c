namespace Neurotec.Samples.Properties
{
	using System.Drawing;
	using System.Resources;

	/// <summary>The images and data files of Properties/Resources.resx.</summary>
	internal class Resources
	{
		private static ResourceManager resourceMan;

		internal static ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
				{
					resourceMan = new ResourceManager("Neurotec.Samples.Properties.Resources", typeof(Resources).Assembly);
				}
				return resourceMan;
			}
		}

		internal static Bitmap saveHS { get { return (Bitmap)ResourceManager.GetObject("saveHS"); } }
		internal static Bitmap openfolderHS { get { return (Bitmap)ResourceManager.GetObject("openfolderHS"); } }
		internal static Bitmap Delete { get { return (Bitmap)ResourceManager.GetObject("Delete"); } }
		internal static Bitmap logo { get { return (Bitmap)ResourceManager.GetObject("logo"); } }
		internal static Bitmap fingerprint { get { return (Bitmap)ResourceManager.GetObject("fingerprint"); } }
		internal static Bitmap face { get { return (Bitmap)ResourceManager.GetObject("face"); } }
		internal static Bitmap iris { get { return (Bitmap)ResourceManager.GetObject("iris"); } }
		internal static Bitmap voice { get { return (Bitmap)ResourceManager.GetObject("voice"); } }
		internal static Icon icon { get { return (Icon)ResourceManager.GetObject("icon"); } }

		/// <summary>The hand outline (SVG text) that FingerSelector draws.</summary>
		internal static byte[] hand { get { return (byte[])ResourceManager.GetObject("hand"); } }
	}
}
