using System.Windows.Forms;
using Neurotec.Biometrics;
using Neurotec.Samples.Fingers;
using Neurotec.Samples.Dialogs;
using Neurotec.Images;
using Neurotec.IO;
using Neurotec.Devices;

namespace Neurotec.Samples.Palms
{
	/// <summary>
	/// Class represents records that are connected to specific client side recognition application
	/// </summary>
	public class PalmRecord : FingerRecord
	{
		#region Construction

		/// <param name="rec"><see cref="NFRecord"/> object (extracted from <see cref="NSubject"/>).</param>
		/// <param name="originalImg">Original <see cref="NImage"/> object.</param>
		/// <param name="image">Specific <see cref="NImage"/> object.</param>
		public PalmRecord(NFRecord rec, NImage originalImg, NImage image)
			: base(rec, originalImg, image, true)
		{
		}

		#endregion

		#region Overrides

		public override string ToString()
		{
			return string.Format("Palm [{0}]", Template.Position);
		}
		#endregion
	}
}
