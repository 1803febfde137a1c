/*
 * Runs MainForm on an STA thread with visual styles. Exceptions unhandled on the UI thread or
 * elsewhere go to Utilities.ShowError, and internals are opened to the test assembly.
 */
using System;
using System.Threading;
using System.Windows.Forms;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Neurotec.Tests")]

namespace Neurotec.Samples
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.ThreadException += (sender, e) => Utilities.ShowError(e.Exception.ToString());
			AppDomain.CurrentDomain.UnhandledException += (sender, e) => Utilities.ShowError(e.ExceptionObject.ToString());
			Application.Run(new MainForm());
		}
	}
}
