/*
 * Once constructed, sends exceptions from Windows Forms UI threads and any other unhandled
 * exception in the domain to one error dialog, after which the application exits.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace Neurotec.ExceptionHandling
{
	public class UnhandledException
	{
		public UnhandledException()
		{
			Application.ThreadException += ThreadExceptionFunction;
			// Windows Forms accepts this mode only before the first window exists.
			Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
			AppDomain.CurrentDomain.UnhandledException += UnhandledExceptionFunction;
		}

		private void ThreadExceptionFunction(object sender, System.Threading.ThreadExceptionEventArgs e)
		{
			ShowUnhandledExceptionDlg(e.Exception);
		}

		private void UnhandledExceptionFunction(object sender, UnhandledExceptionEventArgs args)
		{
			ShowUnhandledExceptionDlg((Exception)args.ExceptionObject);
		}

		public static void ShowUnhandledExceptionDlg(Exception e)
		{
			Exception ex = e;
			if (ex == null)
			{
				ex = new Exception("Unknown unhandled exception was occurred!");
			}

			UnhandledExceptionForm form = new UnhandledExceptionForm();
			try
			{
				string processName = System.Diagnostics.Process.GetCurrentProcess().ProcessName;
				form.Text = processName;
				// The labels' designed text acts as the format pattern, with {0} taking the
				// process name or the message.
				form.labelTitle.Text = String.Format(form.labelTitle.Text, processName);

				if (ex is FileNotFoundException)
				{
					form.labelDescription.Text = String.Format(form.labelDescription.Text, String.Format("DLL or other dependend file not found!\n\nDetails: {0}", ex.Message));
				}
				else
				{
					form.labelDescription.Text = String.Format(form.labelDescription.Text, ex.Message);
				}

				form.ShowDialog();
			}
			finally
			{
				form.Dispose();
				// Runs even if the dialog fails, so every report ends the application.
				Application.Exit();
			}
		}
	}
}
