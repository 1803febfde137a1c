using System.Collections.Generic;
using Neurotec.Biometrics;
using Neurotec.IO;
using Neurotec.Samples.Fingers;

namespace Neurotec.Samples
{
	/// <summary>
	/// The matcher of the local store, shared by the pages and the settings panels. It is created
	/// with the saved matching settings applied.
	/// </summary>
	public class LocalMatcher
	{
		private static readonly LocalMatcher _instance = new LocalMatcher();
		private readonly object _lock = new object();
		private NMatcher _matcher;
		private volatile bool _cancel;

		private LocalMatcher()
		{
		}

		public static LocalMatcher Instance
		{
			get { return _instance; }
		}

		public event IdentificationProgressDelegate IdentificationProgressChanged;

		public NMatcher Matcher
		{
			get
			{
				lock (_lock)
				{
					if (_matcher == null)
					{
						_matcher = new NMatcher();
						Matching.Tools.LoadMatcherSettings(_matcher);
						Fingers.Tools.LoadMatcherSettings(_matcher);
						Irises.Tools.LoadMatcherSettings(_matcher);
						Palms.Tools.LoadMatcherSettings(_matcher);
					}
					return _matcher;
				}
			}
		}

		/// <summary>Matches the template with every record of the database; the hits are those that score above the matching threshold.</summary>
		public MatchingResult[] Identify(NTemplate template, Database database)
		{
			_cancel = false;
			List<MatchingResult> results = new List<MatchingResult>();
			NBuffer probe = template.Save();
			int done = 0, count = database.Records.Count;
			foreach (Record record in database.Records)
			{
				if (_cancel)
				{
					throw new SampleException("Identification was canceled.");
				}
				NMatchingDetails details;
				int score = Verify(probe, record.Template.Save(), out details);
				if (score > 0)
				{
					results.Add(new MatchingResult(record.Id, score, details));
				}
				OnProgress(++done * 100 / count, results.Count);
			}
			results.Sort((a, b) => b.Score.CompareTo(a.Score));
			return results.ToArray();
		}

		private void OnProgress(int donePercents, int templatesFound)
		{
			IdentificationProgressDelegate handler = IdentificationProgressChanged;
			if (handler != null) handler(donePercents, templatesFound);
		}

		public void Cancel()
		{
			_cancel = true;
		}

		/// <summary>Returns the score, 0 when the two do not match.</summary>
		public int Verify(NBuffer probe, NBuffer gallery, out NMatchingDetails details)
		{
			NMatcher matcher = Matcher;
			lock (_lock)
			{
				return matcher.Verify(probe, gallery, out details);
			}
		}

		public int Verify(NTemplate probe, NTemplate gallery, out NMatchingDetails details)
		{
			return Verify(probe.Save(), gallery.Save(), out details);
		}

		/// <summary>Whether one of the records holds the same finger as the template.</summary>
		public bool RecordsContainsFingerprint(FingerRecord[] records, NFRecord template)
		{
			NBuffer probe = template.Save();
			foreach (FingerRecord record in records)
			{
				NMatchingDetails details;
				if (record != null && record.Template != null && Verify(record.Template.Save(), probe, out details) > 0)
				{
					return true;
				}
			}
			return false;
		}
	}
}
