using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Neurotec.Samples
{
	/// <summary>
	/// Runs a piece of work on a BackgroundWorker behind a modal "please wait" window and returns
	/// how it completed (Error holds the exception the work threw, Result its result).
	/// </summary>
	public class LongTaskForm : Form
	{
		private readonly BackgroundWorker _worker = new BackgroundWorker();
		private readonly object _argument;
		private RunWorkerCompletedEventArgs _result;

		private LongTaskForm(string text, DoWorkEventHandler work, object argument)
		{
			_argument = argument;
			Text = text;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			ControlBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(300, 70);
			Label label = new Label { Text = text, Location = new Point(12, 10), AutoSize = true };
			ProgressBar progressBar = new ProgressBar { Style = ProgressBarStyle.Marquee, Location = new Point(12, 35), Size = new Size(276, 20) };
			Controls.Add(label);
			Controls.Add(progressBar);
			_worker.DoWork += work;
			_worker.RunWorkerCompleted += (sender, e) => { _result = e; Close(); };
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			_worker.RunWorkerAsync(_argument);
		}

		public static RunWorkerCompletedEventArgs RunLongTask(string text, DoWorkEventHandler work, object argument)
		{
			return RunLongTask(text, work, argument, null);
		}

		public static RunWorkerCompletedEventArgs RunLongTask(string text, DoWorkEventHandler work, object argument, IWin32Window owner)
		{
			// Some pages call this from a worker thread: the window is run on the owner's UI thread.
			Control control = owner as Control ?? (Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null);
			if (control != null && control.InvokeRequired)
			{
				return (RunWorkerCompletedEventArgs)control.Invoke(new Func<RunWorkerCompletedEventArgs>(() => RunLongTask(text, work, argument, owner)));
			}
			using (LongTaskForm form = new LongTaskForm(text, work, argument))
			{
				form.ShowDialog(owner);
				return form._result;
			}
		}
	}
}
