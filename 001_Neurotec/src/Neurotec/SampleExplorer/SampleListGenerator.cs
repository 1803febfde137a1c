/*
 * Turns a list of loaded samples into an HTML page for display. The constructor writes the
 * built-in images and the style sheet to temporary files once. SetTagFilter replaces the shown
 * list with the matching samples, ordered by score and title. WriteHtml writes that list to a new
 * temporary page whose references point at those files, and returns its path. Every page and
 * thumbnail written stays listed in _temporaryFiles until one of the Remove methods deletes it, so
 * the files must outlive any display of the page.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;

namespace Neurotec.SampleExplorer
{
	internal class SampleListGenerator : IDisposable
	{
		/// <summary>
		/// Positions in _staticImageFiles; the order must match the order in which
		/// InitializeStaticFiles adds the images.
		/// </summary>
		private enum ImageResourceIndex
		{
			FrameImage,
			NoFrameImage,
			HighlightImage,
			TypeSample,
			TypeTutorial,
			Spacer
		}

		private readonly List<SampleInfo> _sampleList;

		/// <summary>
		/// Samples rendered by WriteHtml; this is the whole list in its given order until
		/// SetTagFilter is first called.
		/// </summary>
		private readonly List<SampleInfo> _showedItemList = new List<SampleInfo>();

		private readonly LinkedList<string> _temporaryFiles = new LinkedList<string>();
		private readonly string _cssFileName = string.Empty;
		private readonly List<string> _staticImageFiles = new List<string>();

		private ResourceManager _resMan;

		public SampleListGenerator(List<SampleInfo> sampleList)
		{
			_sampleList = sampleList;
			_showedItemList.AddRange(sampleList);
			// Any failure while writing the images or style sheet surfaces as one IOException with
			// a fixed message.
			try
			{
				InitializeStaticFiles();
				_cssFileName = Path.GetTempFileName();

				using (StreamWriter writer = new StreamWriter(_cssFileName))
				{
					writer.WriteLine( Neurotec.SampleExplorer.Properties.Resources.style);
					writer.WriteLine( Neurotec.SampleExplorer.Properties.Resources.styleEx);
					writer.Close();
				}
			}
			catch
			{
				throw new IOException("Failed to load sample list");
			}
		}

		private void InitializeStaticFiles()
		{
			// GetTempFileName gives a unique name, and the image is saved under that name plus
			// .gif.
			string file = Path.GetTempFileName() + ".gif";
			Neurotec.SampleExplorer.Properties.Resources.results_frame.Save(file, System.Drawing.Imaging.ImageFormat.Gif);
			_staticImageFiles.Add(file);

			file = Path.GetTempFileName() + ".gif";
			Neurotec.SampleExplorer.Properties.Resources.results_noframe.Save(file, System.Drawing.Imaging.ImageFormat.Gif);
			_staticImageFiles.Add(file);

			file = Path.GetTempFileName() + ".gif";
			Neurotec.SampleExplorer.Properties.Resources.results_highlight.Save(file, System.Drawing.Imaging.ImageFormat.Gif);
			_staticImageFiles.Add(file);

			file = Path.GetTempFileName() + ".gif";
			Neurotec.SampleExplorer.Properties.Resources.type_sample.Save(file, System.Drawing.Imaging.ImageFormat.Gif);
			_staticImageFiles.Add(file);

			file = Path.GetTempFileName() + ".gif";
			Neurotec.SampleExplorer.Properties.Resources.type_tutorial.Save(file, System.Drawing.Imaging.ImageFormat.Gif);
			_staticImageFiles.Add(file);

			file = Path.GetTempFileName() + ".gif";
			Neurotec.SampleExplorer.Properties.Resources.spacer.Save(file, System.Drawing.Imaging.ImageFormat.Gif);
			_staticImageFiles.Add(file);
		}

		/// <summary>
		/// Swallows every error so that one undeletable file does not stop the rest of the cleanup.
		/// </summary>
		static void SafeDelete(string fileName)
		{
			try
			{
				File.Delete(fileName);
			}
			catch
			{
			}			
		}

		/// <summary>
		/// Deletes the registered pages and thumbnails, then the style sheet and the images with the
		/// empty files whose names they extend; call it only once no more pages will be written,
		/// since every page links to that style sheet.
		/// </summary>
		public void RemoveStaticFiles()
		{
			foreach (var file in _temporaryFiles)
			{
				SafeDelete(file);
			}
			_temporaryFiles.Clear();

			SafeDelete(_cssFileName);
			foreach (string file in _staticImageFiles)
			{
				SafeDelete(file);
				SafeDelete(Path.ChangeExtension(file, null));
			}
			_staticImageFiles.Clear();
		}

		#region Nested type: FilterResult

		private class FilterResult : IComparable<FilterResult>
		{
			public SampleInfo Info;
			public int Score;

			#region IComparable<FilterResult> Members

			/// <summary>
			/// Higher scores sort first: scores 6 and 3 give 3 - 6 = -3 for the 6, which places it
			/// before the 3. Equal scores fall back to title order when both titles exist.
			/// </summary>
			public int CompareTo(FilterResult other)
			{
				if (other.Score == Score && Info.Title != null && other.Info.Title != null)
				{
					return Info.Title.CompareTo(other.Info.Title);
				}

				return other.Score - Score;
			}

			#endregion
		}

		#endregion

		public void SetTagFilter(string[] tags)
		{
			// Keeps only samples with a positive Match score; with no tags selected every sample
			// scores 1, so the result is all samples in title order.
			var sortedList = new List<FilterResult>();

			foreach (SampleInfo sample in _sampleList)
			{
				int score = sample.Match(tags);
				if (score > 0)
				{
					FilterResult result = new FilterResult();
					result.Info = sample;
					result.Score = score;
					sortedList.Add(result);
				}
			}

			sortedList.Sort();

			_showedItemList.Clear();
			foreach (FilterResult res in sortedList)
			{
				_showedItemList.Add(res.Info);
			}
		}

		public string WriteHtml()
		{
			// Each call writes a fresh page and registers it for deletion, so earlier pages stay
			// on disk until removal.
			string resultPage = Path.GetTempFileName();
			_temporaryFiles.AddLast(resultPage);
			using (TextWriter writer = File.CreateText(resultPage))
			{
				writer.WriteLine("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">");
				writer.WriteLine("<html xmlns=\"http://www.w3.org/1999/xhtml\">");
				writer.WriteLine("<head>");
				writer.WriteLine("<title>Briradex Sample Explorer</title>");
				writer.WriteLine("<meta http-equiv=\"content-type\" content=\"text/html; charset=UTF-8\" />");
				writer.WriteLine(string.Format("<link rel=\"stylesheet\" type=\"text/css\" href=\"{0}\"/>", _cssFileName));
				writer.WriteLine("</head>");
				writer.WriteLine("<body>");
				writer.WriteLine("<div id=\"wrap\">");
				writer.WriteLine("<div id=\"page-body\">");

				foreach (SampleInfo sampleInfo in _showedItemList)
				{
					writer.WriteLine("<table width=\"97%\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\"><tr>");
					writer.WriteLine(
						"<td rowspan=\"4\" valign=\"top\" align=\"center\" class=\"Screenshot\" style=\"background-image: url('file:///{0}'); background-repeat: no-repeat;\">",
						_staticImageFiles[(int) ImageResourceIndex.FrameImage].Replace('\\', '/'));
					writer.WriteLine(
						string.Format(
							"<img hspace=\"10\" width=\"128\" height=\"12\" style=\"position: relative; top: -12px; left: -10px;\" src=\"{0}\" />",
							_staticImageFiles[(int) ImageResourceIndex.Spacer]));
					if (sampleInfo.ThumbnailData != null)
					{
						// The thumbnail bytes go to their own temporary file, which is registered
						// only after a successful write; on failure the cell is left without an
						// image.
						string thumbFile = Path.GetTempFileName();
						try
						{
							File.WriteAllBytes(thumbFile, sampleInfo.ThumbnailData);
							_temporaryFiles.AddLast(thumbFile);
							// This WriteLine overload treats the markup as a format string and
							// fills {0} with the thumbnail path.
							writer.WriteLine(
								"<img border=\"0\" onError=\"style.display = 'None'\" style=\"position: relative; top: -5px\" src=\"file:///{0}\"/>",
								thumbFile);
						}
						catch
						{
							// Just do not draw thumbnail
						}
					}
					writer.WriteLine("</td>");

					writer.WriteLine("<td valign=\"top\" width=\"100%\" class=\"name_installed\">");
					writer.WriteLine(sampleInfo.Title);
					writer.WriteLine("</td><td valign=\"top\" align=\"right\"><table cellpadding=\"0\" width=\"100%\" cellspacing=\"0\" border=\"0\"><tr><td>");
					// A SampleType of Samples, in any letter case, shows the sample badge; any
					// other type shows the tutorial badge.
					writer.WriteLine(
						string.Format("<img class=\"difficulty\" width=\"90\" height=\"19\" src=\"{0}\" /></td></tr></table></td>",
						              _staticImageFiles[sampleInfo.SampleType.Equals("Samples", StringComparison.InvariantCultureIgnoreCase)
						              					? (int)ImageResourceIndex.TypeSample
						              					: (int)ImageResourceIndex.TypeTutorial]));

					// Backslashes become forward slashes so that the path forms a valid file URL.
					writer.WriteLine( string.Format(
							"</tr><tr><td colspan=\"2\" valign=\"top\"><p class=\"description_highlight\" style=\"background-image: url('file:///{0}')\"></p></td></tr><tr><td colspan=\"2\" valign=\"top\"><p class=\"description\">",
							_staticImageFiles[(int) ImageResourceIndex.HighlightImage].Replace('\\', '/')));

					// Replace '[' and ']' characters to allow html code inserting to description node.
					writer.WriteLine(sampleInfo.Description.Replace('[', '<').Replace(']', '>'));
					writer.WriteLine("</p><p>&nbsp;</p></td></tr><tr><td colspan=\"2\" valign=\"top\" height=\"30\" style=\"padding-left: 22px\">");

					// Maps each link target to its label: the folder first, then the project
					// files, then the runnable file when one was found. Each link is written as
					// sb: followed by the raw path, and Dictionary.Add throws on a repeated path.
					Dictionary<string, string> installDataList = new Dictionary<string, string>
					                                             {
					                                             	{sampleInfo.SampleFolder, "Open Folder"}
					                                             };

					if (sampleInfo.ProjectFiles != null && sampleInfo.ProjectFiles.Length > 0)
					{
						foreach (var pf in sampleInfo.ProjectFiles)
						{
							installDataList.Add(pf.ProjectPath, string.Format("Open {0} solution", pf.ProjectName));
						}
					}

					if (!string.IsNullOrEmpty(sampleInfo.BinaryFile))
					{
						installDataList.Add(sampleInfo.BinaryFile, "Run");
					}

					foreach (KeyValuePair<string, string> keyPair in installDataList)
					{
						writer.Write(string.Format("<a class=\"links\" href=\"sb:{0}\">{1}</a> ", keyPair.Key, keyPair.Value));
					}

					writer.WriteLine("</td></tr></table>");
				}

				writer.WriteLine("</div>");

				writer.WriteLine("<div id=\"page-footer\">");
				writer.WriteLine(
					"<div class=\"copyright\">" +
					((AssemblyCopyrightAttribute)
					 Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false)[0]).Copyright);
				writer.WriteLine("</div>");
				writer.WriteLine("</div>");

				writer.WriteLine("</div>");
				writer.WriteLine("</body>");
				writer.WriteLine("</html>");
			}

			return resultPage;
		}

		/// <summary>
		/// Deletes the pages and thumbnails registered so far and leaves the style sheet and images
		/// in place for later pages.
		/// </summary>
		public void RemoveTemporaryFiles()
		{
			foreach(string f in _temporaryFiles)
			{
				SafeDelete(f);
			}
			_temporaryFiles.Clear();
		}

		public void Dispose()
		{
			if (_resMan != null)
			{
				_resMan.ReleaseAllResources();
				_resMan = null;
			}
		}
	}
}
