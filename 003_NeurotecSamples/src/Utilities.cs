/*
 * Shared helpers for the samples: message boxes shown on the UI thread of the most recently opened
 * form, optional formatting of message text, the application's folder, grayscale conversion, and
 * conversion of rotation limits between degrees and a byte scale.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Neurotec.Images;

namespace Neurotec.Samples
{
	public class Utilities
	{
		protected Utilities()
		{
		}

		private static DialogResult ShowMessage(string text, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			// Pages call these from worker threads: the box is shown on the UI thread of an open form.
			Form owner = Application.OpenForms.Count > 0 ? Application.OpenForms[Application.OpenForms.Count - 1] : null;
			// `Invoke` blocks the worker thread until the box is closed, then returns the button
			// pressed. With no open form, the box has no owner.
			if (owner != null && owner.InvokeRequired)
			{
				return (DialogResult)owner.Invoke(new Func<DialogResult>(() => MessageBox.Show(owner, text, Application.ProductName, buttons, icon)));
			}
			return MessageBox.Show(owner, text, Application.ProductName, buttons, icon);
		}

		private static string Format(string format, object[] args)
		{
			// Text passed without arguments is shown unchanged, so braces in a message such as
			// `ex.Message` never reach `string.Format`.
			return args == null || args.Length == 0 ? format : string.Format(format, args);
		}

		public static void ShowError(Exception ex)
		{
			ShowError(ex.Message);
		}

		public static void ShowError(string format, params object[] args)
		{
			ShowMessage(Format(format, args), MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		public static void ShowInformation(string format, params object[] args)
		{
			ShowMessage(Format(format, args), MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		public static bool ShowQuestion(string format, params object[] args)
		{
			return ShowMessage(Format(format, args), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
		}

		public static string GetCurrentApplicationLocation()
		{
			// Falls back to this library's assembly when `GetEntryAssembly` returns null.
			Assembly assembly = Assembly.GetEntryAssembly() ?? typeof(Utilities).Assembly;
			return Path.GetDirectoryName(assembly.Location);
		}

		public static NGrayscaleImage ConvertImage(NImage image)
		{
			return image.ToGrayscale();
		}

		/// <summary>The matchers keep rotation in 256 units per full turn.</summary>
		public static byte MaximalRotationFromDegrees(int degrees)
		{
			// Rounds to the nearest unit and clamps at 255. For example, 180 degrees gives (46080
			// + 180) / 360 = 128, and 360 degrees gives 256, which is clamped to 255.
			return (byte)Math.Min(255, (degrees * 256 + 180) / 360);
		}

		public static int MaximalRotationToDegrees(byte value)
		{
			// The reverse, rounded. 128 gives 180 degrees, and 255 gives 359.
			return (value * 360 + 128) / 256;
		}
	}
}
