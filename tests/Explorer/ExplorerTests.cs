/*
 * Builds a small kit folder in temporary storage and drives the sample explorer over it. Each
 * sample folder gets an info.xml with an optional title, a description and tags, inside either a
 * ".doc" or a "_doc" subfolder. The tests open MainForm on the kit and read its private tag cloud
 * and page generator through reflection, simulating mouse clicks on tags and calling the
 * navigation handler directly. They check tag counts and ranks, filtering and sorting, page links,
 * starting "sb:" links, removal of generated files on close, how SampleInfo loads a folder, and
 * the error dialog shown when loading fails.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Neurotec.ExceptionHandling;
using Neurotec.SampleExplorer;
using Xunit;

namespace Neurotec.Tests.Explorer
{
	/// <summary>
	/// The explorer's jobs on a kit folder made here: samples with tags, one without a title, one
	/// with a thumbnail, a solution and a runnable file in bin/Win32_x86.
	/// </summary>
	public class ExplorerTests : IDisposable
	{
		private readonly string _kit = Path.Combine(Path.GetTempPath(), "kit-" + Guid.NewGuid().ToString("N"));

		public ExplorerTests()
		{
			Sample("Samples/Biometrics/CSharp/Enroll", ".doc", "Enroll Finger", "finger", "enroll", "csharp");
			File.WriteAllBytes(Path.Combine(_kit, "Samples/Biometrics/CSharp/Enroll/.doc/thumb.png"), new byte[] { 1, 2, 3 });
			File.WriteAllText(Path.Combine(_kit, "Samples/Biometrics/CSharp/Enroll/Enroll.vs2010.sln"), "");
			Directory.CreateDirectory(Path.Combine(_kit, "bin/Win32_x86"));
			// The runnable file: a script that records the path it was started as.
			File.WriteAllText(Bat, "#!/bin/sh\necho \"$0\" > \"$0.ran\"\n");
			// A Unix shell script must be marked executable before it can be started.
			Chmod(Bat);
			Sample("Samples/Biometrics/CSharp/Identify", "_doc", "Identify Finger", "finger", "identify", "finger");
			Sample("Samples/Biometrics/CSharp/Verify", "_doc", "Verify Face", "face", "csharp");
			// An empty tag: the loader keeps it as null, and the window leaves it out of the cloud.
			Sample("Tutorials/Basics/Hello", ".doc", "Hello Tutorial", "csharp", "");
			// A null title writes no title element, and the description becomes just "About ".
			Sample("Tutorials/Basics/NoTitle", ".doc", null, "hidden");
		}

		public void Dispose()
		{
			Directory.Delete(_kit, true);
		}

		private string Bat
		{
			get { return Path.Combine(_kit, "bin/Win32_x86/Enroll.bat"); }
		}

		private string Sample(string folder, string doc, string title, params string[] tags)
		{
			string path = Path.Combine(_kit, folder);
			Directory.CreateDirectory(Path.Combine(path, doc));
			File.WriteAllText(Path.Combine(path, doc, "info.xml"),
				"<sampleInfo xmlns=\"http://www.briradex.com/SampleExplorer\">"
				+ (title == null ? "" : "<title>" + title + "</title>")
				+ "<description>About " + title + "</description>"
				+ string.Concat(tags.Select(t => "<tag>" + t + "</tag>"))
				+ "</sampleInfo>");
			return path;
		}

		private static void Chmod(string file)
		{
			// Waits for chmod to finish so the script is runnable before any test starts it.
			System.Diagnostics.Process.Start("chmod", "+x \"" + file + "\"").WaitForExit();
		}

		private static object Field(object o, string name)
		{
			// Looks up fields only on the object's runtime type, public or not.
			return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
		}

		private static void Call(object o, Type type, string name, params object[] args)
		{
			// Searches the given type, so a protected method declared on a base class such as
			// Control can be reached.
			type.GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, args);
		}

		private static string[] Titles(string page)
		{
			// Gets each installed sample's title from the page, with the whitespace around it
			// trimmed by the \s* parts.
			return Regex.Matches(File.ReadAllText(page), "class=\"name_installed\">\\s*(.*?)\\s*</td>")
				.Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
		}

		private MainForm Open()
		{
			MainForm form = new MainForm(_kit);
			form.Show();
			return form;
		}

		// The page as the window writes it for its current tags (Mono's WebBrowser keeps no Url).
		private static string Page(MainForm form)
		{
			// WriteHtml returns the page's file path, which callers then read.
			return ((SampleListGenerator)Field(form, "_generator")).WriteHtml();
		}

		/// <summary>Moves the mouse onto the tag and presses the button, as a user clicks.</summary>
		private static void ClickTag(TagCloud cloud, string tag)
		{
			object item = ((IDictionary)Field(cloud, "_tagCounts"))[tag];
			RectangleF bounds = (RectangleF)Field(item, "Bounds");
			// Clicks the middle of the tag's bounds; for example X 10 and width 30 give x = 25.
			Point p = Point.Round(new PointF(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2));
			// Moving onto the point comes before the press, as with a real click, so the cloud
			// knows which tag the press is on.
			Call(cloud, typeof(Control), "OnMouseEnter", EventArgs.Empty);
			Call(cloud, typeof(TagCloud), "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, 0));
			Call(cloud, typeof(TagCloud), "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
		}

		[Fact]
		public void StartFillsTagCloudWithEveryTagSizedByItsCount()
		{
			using (MainForm form = Open())
			{
				IDictionary tags = (IDictionary)Field(Field(form, "tagCloud"), "_tagCounts");
				Dictionary<string, int> counts = tags.Keys.Cast<string>().ToDictionary(t => t, t => (int)Field(tags[t], "RefCount"));
				Func<string, int> rank = t => (int)Field(tags[t], "Rank");

				// Identify lists finger twice and still counts once.
				Assert.Equal(new Dictionary<string, int> { { "finger", 2 }, { "enroll", 1 }, { "csharp", 3 }, { "identify", 1 }, { "face", 1 } }, counts);
				// Rank follows the counts, 3 > 2 > 1.
				Assert.True(rank("csharp") > rank("finger") && rank("finger") > rank("face"));
				// With no tag selected, every titled sample is listed in title order.
				Assert.Equal(new[] { "Enroll Finger", "Hello Tutorial", "Identify Finger", "Verify Face" }, Titles(Page(form)));
				form.Close();
			}
		}

		[Fact]
		public void FolderWithoutTitleIsSkipped()
		{
			using (MainForm form = Open())
			{
				Assert.False(((IDictionary)Field(Field(form, "tagCloud"), "_tagCounts")).Contains("hidden"));
				Assert.DoesNotContain("NoTitle", File.ReadAllText(Page(form)));
				form.Close();
			}
		}

		[Fact]
		public void ClickingTagsTogglesThemAndListsMatchesBestFirstThenByTitle()
		{
			using (MainForm form = Open())
			{
				TagCloud cloud = (TagCloud)Field(form, "tagCloud");

				ClickTag(cloud, "finger");
				Assert.Equal(new[] { "Enroll Finger", "Identify Finger" }, Titles(Page(form)));

				ClickTag(cloud, "csharp");
				// With finger and csharp both selected, Enroll matches both and comes first, and
				// the one-match samples follow by title.
				Assert.Equal(new[] { "Enroll Finger", "Hello Tutorial", "Identify Finger", "Verify Face" }, Titles(Page(form)));

				// Clicking a selected tag again removes it from the selection.
				ClickTag(cloud, "finger");
				Assert.Equal(new[] { "csharp" }, cloud.SelectedTags);
				Assert.Equal(new[] { "Enroll Finger", "Hello Tutorial", "Verify Face" }, Titles(Page(form)));
				form.Close();
			}
		}

		[Fact]
		public void PageLinksOpenFolderSolutionAndRun()
		{
			using (MainForm form = Open())
			{
				string page = File.ReadAllText(Page(form));
				string enroll = Path.Combine(_kit, "Samples/Biometrics/CSharp/Enroll");

				// Enroll gets a solution link from its .sln file and a Run link from the bin file
				// with its name; Verify has neither and gets only the folder link.
				Assert.Contains("<a class=\"links\" href=\"sb:" + enroll + "\">Open Folder</a> "
					+ "<a class=\"links\" href=\"sb:" + Path.Combine(enroll, "Enroll.vs2010.sln") + "\">Open Visual Studio 2010 solution</a> "
					+ "<a class=\"links\" href=\"sb:" + Bat + "\">Run</a>", page);
				Assert.Contains("<a class=\"links\" href=\"sb:" + Path.Combine(_kit, "Samples/Biometrics/CSharp/Verify") + "\">Open Folder</a> </td>", page);
				Assert.Contains("Copyright", page);
				form.Close();
			}
		}

		[Fact]
		public void SbLinkStartsItsPathInsteadOfNavigating()
		{
			using (MainForm form = Open())
			{
				WebBrowserNavigatingEventArgs run = new WebBrowserNavigatingEventArgs(new Uri("sb:" + Bat), "");
				// The handler is called directly, as the browser would call it before navigating.
				Call(form, typeof(MainForm), "WebBrowserNavigating", form, run);
				WebBrowserNavigatingEventArgs page = new WebBrowserNavigatingEventArgs(new Uri("file://" + Page(form)), "");
				Call(form, typeof(MainForm), "WebBrowserNavigating", form, page);

				// The sb: link is cancelled so its path can be started instead, while the file
				// page loads as usual.
				Assert.True(run.Cancel);
				Assert.False(page.Cancel);
				// Waits up to 100 × 100 ms = 10 s for the script to run.
				for (int i = 0; i < 100 && !File.Exists(Bat + ".ran"); i++)
				{
					Thread.Sleep(100);
				}
				Assert.Equal(Bat, File.ReadAllText(Bat + ".ran").Trim());
				form.Close();
			}
		}

		[Fact]
		public void ClosingDeletesPagesThumbnailsAndStyleSheet()
		{
			MainForm form = Open();
			string first = Page(form);
			ClickTag((TagCloud)Field(form, "tagCloud"), "face");
			string page = Page(form);
			// Collects the local files the page refers to; .gif images are left out of the set.
			List<string> files = Regex.Matches(File.ReadAllText(page), "(?:src|href)=\"(?:file:///)?(/[^\"]+)\"")
				.Cast<Match>().Select(m => m.Groups[1].Value).Where(f => !f.EndsWith(".gif")).ToList();
			files.Add(first);
			files.Add(page);
			// Style sheet, a thumbnail, and both pages.
			Assert.Equal(4, files.Distinct().Count(File.Exists));

			form.Close();

			// Closing the window removes every one of those files.
			Assert.Empty(files.Where(File.Exists));
		}

		private SampleInfo Load(string folder)
		{
			return SampleInfo.LoadFromFolder(Path.Combine(_kit, folder), _kit);
		}

		[Fact]
		public void DocFolderComesBeforeUnderscoreDocForInfoAndThumbnail()
		{
			// Enroll now has info in both folders, and ".doc" must win.
			Sample("Samples/Biometrics/CSharp/Enroll", "_doc", "Other", "other");
			Directory.CreateDirectory(Path.Combine(_kit, "Tutorials/Basics/Hello/_doc"));
			File.WriteAllBytes(Path.Combine(_kit, "Tutorials/Basics/Hello/_doc/thumb.png"), new byte[] { 4, 5 });

			SampleInfo enroll = Load("Samples/Biometrics/CSharp/Enroll");
			Assert.Equal("Enroll Finger", enroll.Title);
			Assert.Equal(new byte[] { 1, 2, 3 }, enroll.ThumbnailData);
			// Hello has a thumbnail only under "_doc", so that one is found.
			Assert.Equal(new byte[] { 4, 5 }, Load("Tutorials/Basics/Hello").ThumbnailData);
		}

		[Fact]
		public void SampleWithoutThumbnailGetsDefaultImage()
		{
			// A sample with no thumb.png gets the built-in image, compared here by size.
			using (Image image = Image.FromStream(new MemoryStream(Load("Samples/Biometrics/CSharp/Verify").ThumbnailData)))
			using (Image thumb = Neurotec.SampleExplorer.Properties.Resources.thumb)
			{
				Assert.Equal(thumb.Size, image.Size);
			}
		}

		[Fact]
		public void TutorialsGetTheirOwnBadge()
		{
			// A folder under lower-case "samples" gets the same badge as "Samples"; the tutorial's
			// badge differs from both.
			Sample("samples/Other/Lower", ".doc", "Lower", "x");
			SampleListGenerator generator = new SampleListGenerator(new List<SampleInfo>
				{ Load("Samples/Biometrics/CSharp/Enroll"), Load("Tutorials/Basics/Hello"), Load("samples/Other/Lower") });
			string[] badges = Regex.Matches(File.ReadAllText(generator.WriteHtml()), "class=\"difficulty\" width=\"90\" height=\"19\" src=\"([^\"]+)\"")
				.Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
			// The generated page was already read, so its files can be removed.
			generator.RemoveStaticFiles();

			Assert.Equal(3, badges.Length);
			Assert.Equal(badges[0], badges[2]);
			Assert.NotEqual(badges[0], badges[1]);
		}

		[Fact]
		public void UnhandledExceptionShowsErrorDialogAndEndsProgram()
		{
			// Constructed before the window runs; the test relies on it to show the error dialog.
			new UnhandledException();
			string title = null, description = null;
			int ticks = 0;
			using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 })
			{
				// Checks every 100 ms: it records and closes the dialog when one is open, or ends
				// the message loop after 100 ticks without one.
				timer.Tick += (s, e) =>
				{
					UnhandledExceptionForm dialog = Application.OpenForms.OfType<UnhandledExceptionForm>().FirstOrDefault();
					if (dialog != null)
					{
						title = dialog.labelTitle.Text;
						description = dialog.labelDescription.Text;
						dialog.Close();
					}
					else if (++ticks > 100)
					{
						Application.ExitThread();
					}
				};
				timer.Start();
				// The kit folder is gone, so loading the window throws.
				Application.Run(new MainForm(Path.Combine(_kit, "missing")));
			}

			Assert.Equal(string.Format("{0} has encountered a problem and needs to close.", System.Diagnostics.Process.GetCurrentProcess().ProcessName), title);
			Assert.Contains(Path.Combine(_kit, "missing"), description);
		}
	}
}
