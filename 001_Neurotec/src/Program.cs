/*
 * Creates an UnhandledException first, sets the visual-style defaults, then runs MainForm until
 * that window closes.
 */
using System;
using System.Windows.Forms;
using Neurotec.ExceptionHandling;

namespace Neurotec.SampleExplorer
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			new UnhandledException();
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new MainForm());
		}
	}
}
