/*
 * The explorer's window. The kit root lies two levels above the program (<kit>/bin/Win32_x86).
 * On load every folder under it that holds .doc/info.xml or _doc/info.xml is read with
 * SampleInfo.LoadFromFolder, and the ones it rejects are skipped. The tag cloud gets each tag with
 * the number of samples that carry it; the page lists the samples matching the selected tags.
 * An sb: link is not navigated: its path is opened instead. Closing deletes the written files.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace Neurotec.SampleExplorer
{
	public partial class MainForm : Form
	{
		private readonly string _kitPath;
		private SampleListGenerator _generator;

		public MainForm()
			: this(Path.GetFullPath(Path.Combine(Application.StartupPath, Path.Combine("..", ".."))))
		{
		}

		public MainForm(string kitPath)
		{
			InitializeComponent();
			_kitPath = kitPath;
		}

		private void MainFormLoad(object sender, EventArgs e)
		{
			List<SampleInfo> samples = new List<SampleInfo>();
			Dictionary<string, int> tagCounts = new Dictionary<string, int>();
			string[] folders = Directory.GetDirectories(_kitPath, "*", SearchOption.AllDirectories);
			Array.Sort(folders, StringComparer.Ordinal);

			foreach (string folder in folders)
			{
				if (!File.Exists(Path.Combine(folder, Path.Combine(".doc", "info.xml")))
					&& !File.Exists(Path.Combine(folder, Path.Combine("_doc", "info.xml"))))
				{
					continue;
				}

				SampleInfo info;
				try
				{
					info = SampleInfo.LoadFromFolder(folder, _kitPath);
				}
				catch
				{
					continue;
				}

				samples.Add(info);
				foreach (string tag in info.Tags)
				{
					if (tag == null)
					{
						continue;
					}
					int count;
					tagCounts.TryGetValue(tag, out count);
					tagCounts[tag] = count + 1;
				}
			}

			foreach (KeyValuePair<string, int> tag in tagCounts)
			{
				tagCloud.AddTag(tag.Key, tag.Value);
			}

			_generator = new SampleListGenerator(samples);
			ShowPage();
		}

		private void ShowPage()
		{
			_generator.SetTagFilter(tagCloud.SelectedTags);
			string pageFile = _generator.WriteHtml();
			webBrowser.Navigate(pageFile);
		}

		private void TagCloudTagSelected(string tag, bool isSelected)
		{
			ShowPage();
		}

		private void WebBrowserNavigating(object sender, WebBrowserNavigatingEventArgs e)
		{
			if (e.Url.Scheme == "sb")
			{
				e.Cancel = true;
				Process.Start(Uri.UnescapeDataString(e.Url.OriginalString.Substring("sb:".Length)));
			}
		}

		private void MainFormFormClosed(object sender, FormClosedEventArgs e)
		{
			if (_generator != null)
			{
				_generator.RemoveStaticFiles();
				_generator.Dispose();
			}
		}
	}
}
