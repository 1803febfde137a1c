/*
 * Builds a read-only description of one example program from its folder. The folder's position
 * under the kit root gives type, category and language, and the kit's bin folder gives the
 * runnable file. Fixed file names give the project files, and an info.xml plus a thumbnail under
 * .doc or _doc give title, description, tags and image. LoadFromFolder is the only way to get an
 * instance and fills every property in one pass; Match then scores that instance against the
 * selected tags.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Neurotec.SampleExplorer
{
	public class SampleInfo
	{
		public class ProjectInfo
		{
			public ProjectInfo(string projectName, string projectPath)
			{
				ProjectName = projectName;
				ProjectPath = projectPath;
			}

			public string ProjectName { get; private set; }
			public string ProjectPath { get; private set; }
		}

		/// <summary>
		/// Kept free of duplicates by LoadFromFolder and exposed only through the read-only Tags
		/// wrapper.
		/// </summary>
		private readonly List<string> _tags = new List<string>(); 

		public string SampleType { get; private set; }

		public string Language { get; private set; }

		public string Category { get; private set; }

		public ProjectInfo[] ProjectFiles { get; private set; }

		public string BinaryFile { get; private set; }

		public string SampleFolder { get; private set; }

		public string Title { get; private set; }

		public string Description { get; private set; }

		public ICollection<string> Tags
		{
			get
			{
				return _tags.AsReadOnly();
			}
		}

		public byte[] ThumbnailData { get; private set; } 

		private SampleInfo()
		{
		}

		/// <summary>
		/// Prefers .doc\info.xml and falls back to _doc\info.xml without checking that it exists,
		/// so a folder with neither makes File.OpenRead throw FileNotFoundException.
		/// </summary>
		private static sampleInfo LoadInfo(string samplePath)
		{
			string infoFileName = Path.Combine(samplePath, Path.Combine(".doc", "info.xml"));
			if (!File.Exists(infoFileName))
			{
				infoFileName = Path.Combine(samplePath, Path.Combine("_doc", "info.xml"));
			}

			using (Stream reader = File.OpenRead(infoFileName))
			{
				XmlSerializer serializer = new XmlSerializer(typeof(sampleInfo));

				return (sampleInfo)serializer.Deserialize(reader);
			}
		}

		private static byte[] LoadThumbnail(string samplePath)
		{
			string thumbFile = Path.Combine(samplePath, Path.Combine(".doc", "thumb.png"));
			if (!File.Exists(thumbFile))
			{
				thumbFile = Path.Combine(samplePath, Path.Combine("_doc", "thumb.png"));
			}

			try
			{
				return File.ReadAllBytes(thumbFile);
			}
			catch
			{
				// Any read failure, including no thumbnail in either folder, yields the embedded
				// default image encoded as PNG, so ThumbnailData is set whenever LoadFromFolder
				// returns.
				MemoryStream ms = new MemoryStream();
				Properties.Resources.thumb.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
				return ms.ToArray();
			}
		}

		public static SampleInfo LoadFromFolder(string samplePath, string basePath)
		{
			SampleInfo info = new SampleInfo {SampleFolder = samplePath};

			// Example: base C:\Kit and sample C:\Kit\Samples\Biometrics\CSharp\Foo give Samples,
			// Biometrics, CSharp, Foo, so type Samples, category Biometrics, language CSharp.
			// C:\Kit\Tutorials\Foo gives Tutorials, Foo and leaves Language null. samplePath must
			// start with basePath and lie at least two levels below it, or buf[1] throws.
			string categoryLine = samplePath.Substring(basePath.Length);
			string[] buf = categoryLine.Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries);
			info.SampleType = buf[0];
			info.Category = buf[1];
			if (buf.Length >= 3)
			{
				info.Language = buf[2];
			}

			string sampleName = Path.GetFileName(samplePath);
			string binPath = Path.Combine(basePath, Path.Combine("bin", "Win32_x86"));
			info.BinaryFile = FindBinary(binPath, sampleName);
			info.ProjectFiles = FindProjectFiles(samplePath, sampleName);

			sampleInfo infoFile = LoadInfo(samplePath);
			info.Title = infoFile.title;
			info.Description = infoFile.description;

			// A missing title or description rejects the whole sample before the thumbnail is
			// read.
			if (info.Title == null || info.Description == null)
			{
				throw new Exception();
			}

			info.ThumbnailData = LoadThumbnail(samplePath);

			if (infoFile.tag != null && infoFile.tag.Length > 0)
			{
				foreach (var tag in infoFile.tag)
				{
					if (!info._tags.Contains(tag.Value))
					{
						info._tags.Add(tag.Value);
					}
				}
			}

			return info;
		}

		/// <summary>
		/// Scores 3 for each selected tag the sample carries and 0 when none match; tags a and b
		/// against a sample tagged a, b, c give 6. An empty selection returns 1, so every sample
		/// passes a score &gt; 0 filter.
		/// </summary>
		public int Match(string[] tags)
		{
			if (tags.Length == 0)
			{
				// we do not know anything about the tag, return as result is best possible outcome
				return 1;
			}

			int score = 0;
			foreach (string tag in tags)
			{
				if (_tags.Contains(tag))
				{
					score += 3;
				}
			}

			return score;
		}

		private static string FindBinary(string binPath, string sampleName)
		{
			string path = Path.Combine(binPath, sampleName + ".exe");
			if (File.Exists(path))
			{
				return path;
			}

			path = Path.Combine(binPath, sampleName + ".bat");
			if (File.Exists(path))
			{
				return path;
			}

			return null;
		}

		/// <summary>
		/// Checks Name.vs2005.sln, Name.vs2008.sln, Name.vs2010.sln, then Name.dproj, then the
		/// fixed Visual Basic 6 batch file, and returns the hits in that order; the result is an
		/// empty array when none exist.
		/// </summary>
		static ProjectInfo[] FindProjectFiles(string samplePath, string sampleName)
		{
			List<ProjectInfo> projectInfos = new List<ProjectInfo>();

			string[] versions = new[] {"2005", "2008", "2010"};

			foreach (var vs in versions)
			{
				string vsSolution = Path.Combine(samplePath, string.Format("{0}.vs{1}.sln", sampleName, vs));
				if (File.Exists(vsSolution))
				{
					projectInfos.Add(new ProjectInfo(string.Format("Visual Studio {0}", vs), vsSolution));
				}
			}

			// Delphi
			string delphiProject = Path.Combine(samplePath, sampleName + ".dproj");
			if (File.Exists(delphiProject))
			{
				projectInfos.Add(new ProjectInfo("Delphi", delphiProject));
			}

			// Visual Basic 6
			var files = new[] { "Open Visual Basic 6 Project.bat" };
			foreach (var file in files)
			{
				string vb6Project = Path.Combine(samplePath, file);
				if (File.Exists(vb6Project))
				{
					projectInfos.Add(new ProjectInfo("Visual Basic 6", vb6Project));
				}
			}

			return projectInfos.ToArray();
		}
	}
}
