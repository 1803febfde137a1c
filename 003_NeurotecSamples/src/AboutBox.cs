/*
 * Shows a modal About dialog with the logo, a one-line description and an OK button, sized and
 * placed by the constructor.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Neurotec.Samples
{
	public class AboutBox : Form
	{
		private AboutBox()
		{
			Text = "About";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(360, 130);
			PictureBox logo = new PictureBox { Image = Properties.Resources.logo, SizeMode = PictureBoxSizeMode.Zoom, Location = new Point(12, 12), Size = new Size(128, 48) };
			Label label = new Label { AutoSize = true, Location = new Point(12, 70), Text = "Biometric enrollment, identification and verification wizard" };
			Button btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(273, 95) };
			Controls.AddRange(new Control[] { logo, label, btnOk });
			// OK is both the accept and the cancel button, so Enter and Esc both close the dialog
			// with DialogResult.OK.
			AcceptButton = CancelButton = btnOk;
		}

		/// <summary>
		/// The constructor is private, so this is the only entry: it builds the box, shows it
		/// modally over the owner and disposes it on return.
		/// </summary>
		public static new void Show(IWin32Window owner)
		{
			using (AboutBox box = new AboutBox())
			{
				box.ShowDialog(owner);
			}
		}
	}
}
