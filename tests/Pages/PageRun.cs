using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Neurotec.Samples;

namespace Neurotec.Tests.Pages
{
	// Starts the wizard with the pages themselves (the licence checks stay in force, so the modality page would not
	// offer them), fills the file dialogs and answers the message boxes they show, and reaches their private parts.
	internal class PageRun
	{
		private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

		public readonly List<string> Messages = new List<string>();
		// The answer to the next message boxes, and the file the next file dialog chooses.
		public DialogResult Answer = DialogResult.Yes;
		public string NextFile;
		// Called while a message box is up (e.g. to look at the page behind it).
		public Action<string> OnMessage;
		// Called once for each other dialog that is shown (e.g. to work it and close it).
		public Action<Form> OnDialog;
		private readonly List<Form> _dialogs = new List<Form>();
		private Exception _dialogError;
		private Form _dialogShown;
		private DateTime _dialogSeen;
		private bool _folderChosen;
		private bool _inFolder;

		public static PageRun Run(Action<PageRun, WizardForm> steps, params WizardPage[] pages)
		{
			// Mono's file dialog opens in the last folder it used, or in the desktop folder when that one is gone (an
			// earlier test's), and stops with a message box when neither exists.
			Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory, Environment.SpecialFolderOption.DoNotVerify));
			PageRun run = new PageRun();
			Exception error = null;
			using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer())
			using (WizardForm wizard = new WizardForm(pages))
			{
				timer.Interval = 50;
				timer.Tick += delegate { run.AnswerDialogs(); };
				timer.Start();
				wizard.Shown += delegate
				{
					try { steps(run, wizard); }
					catch (Exception ex) { error = ex; }
					run.Answer = DialogResult.Yes;
					wizard.Close();
				};
				wizard.Start();
			}
			error = run._dialogError ?? error;
			if (error != null)
				ExceptionDispatchInfo.Capture(error).Throw();
			return run;
		}

		private void AnswerDialogs()
		{
			foreach (Form form in Application.OpenForms)
			{
				if (!form.Visible)
					continue;
				if (form.GetType().Name.Contains("MessageBox"))
				{
					FieldInfo text = form.GetType().GetField("msgbox_text", Members);
					string message = text != null ? (string)text.GetValue(form) : form.Text;
					Messages.Add(message);
					if (OnMessage != null)
						OnMessage(message);
					form.DialogResult = Answer;
					return;
				}
				if (form.GetType().FullName.Contains("CommonDialog") && NextFile != null)
				{
					// Mono's file dialog makes thumbnails of the folder's images on a thread and deadlocks when it
					// is closed before they are done: give it time, as a user would. The folder is chosen first (the
					// dialog may start in a virtual folder where a full path is not taken), then the file.
					if (_dialogShown != form)
					{
						_dialogShown = form;
						_dialogSeen = DateTime.Now;
						_folderChosen = _inFolder;
						_inFolder = false;
					}
					if (DateTime.Now - _dialogSeen < TimeSpan.FromMilliseconds(1500))
						return;
					string text = _folderChosen ? Path.GetFileName(NextFile) : Path.GetDirectoryName(NextFile);
					if (_folderChosen)
					{
						_dialogShown = null;
						NextFile = null;
					}
					else
					{
						_folderChosen = true;
						_dialogSeen = DateTime.Now;
					}
					foreach (Control c in form.Controls)
					{
						ComboBox combo = c as ComboBox;
						if (combo != null && combo.DropDownStyle != ComboBoxStyle.DropDownList)
							combo.Text = text;
					}
					foreach (Control c in form.Controls)
					{
						Button button = c as Button;
						// Clicked after this tick, so that a message box the dialog shows is answered by the next one.
						if (button != null && (button.Text == "Open" || button.Text == "Save"))
							form.BeginInvoke(new MethodInvoker(button.PerformClick));
					}
					return;
				}
				if (!(form is WizardForm) && OnDialog != null && !_dialogs.Contains(form) && !form.GetType().FullName.Contains("CommonDialog")
					&& !(form is LongTaskForm))
				{
					_dialogs.Add(form);
					try { OnDialog(form); }
					catch (Exception ex) { _dialogError = ex; form.Close(); }
					return;
				}
			}
		}

		// Clicks the button whose file dialog then chooses the file in its folder.
		public void ClickWithFile(Button button, FileDialog dialog, string file)
		{
			dialog.InitialDirectory = Path.GetDirectoryName(file);
			dialog.FileName = Path.GetFileName(file);
			NextFile = file;
			_inFolder = true;
			button.PerformClick();
		}

		public static void Click(object owner, string button)
		{
			Field<Button>(owner, button).PerformClick();
		}

		public static T Field<T>(object owner, string name)
		{
			for (Type type = owner.GetType(); type != null; type = type.BaseType)
			{
				FieldInfo field = type.GetField(name, Members);
				if (field != null)
					return (T)field.GetValue(owner);
			}
			throw new MissingFieldException(owner.GetType().Name, name);
		}

		public static object Call(object owner, string name, params object[] args)
		{
			try
			{
				return owner.GetType().GetMethod(name, Members).Invoke(owner, args);
			}
			catch (TargetInvocationException ex)
			{
				ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
				throw;
			}
		}

		// Pumps the UI until the condition holds; fails after the timeout.
		public static void WaitFor(Func<bool> condition, int timeoutMs = 20000)
		{
			DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
			while (!condition())
			{
				if (DateTime.Now > end)
					throw new TimeoutException("The page did not get there in time");
				Application.DoEvents();
				Thread.Sleep(20);
			}
		}

		public static void Pump(int ms)
		{
			DateTime end = DateTime.Now.AddMilliseconds(ms);
			while (DateTime.Now < end)
			{
				Application.DoEvents();
				Thread.Sleep(20);
			}
		}
	}
}
