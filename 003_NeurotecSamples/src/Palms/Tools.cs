/*
 * Keeps the one extractor shared by the palm panels and copies extractor and matcher parameters
 * between those engine objects and the stored Settings. The load methods set each parameter in its
 * own try block that swallows errors, so one bad stored value affects only that parameter. The
 * save methods read from the engine object, so what gets stored is what the engine accepted. The
 * last method turns the stored matcher settings into cluster matching parameters for remote
 * matching.
 */
using System.Windows.Forms;
using Neurotec.Biometrics;

namespace Neurotec.Samples.Palms
{
	internal class Tools
	{
		#region Extractor settings

		private static NFExtractor _extractor;

		/// <summary>
		/// The extractor is created on first access and kept in a static field, so every caller
		/// shares the same instance and its state.
		/// </summary>
		public static NFExtractor Extractor
		{
			get
			{
				if (_extractor == null)
				{
					_extractor = new NFExtractor(true);
				}
				return _extractor;
			}
		}

		public static void SaveExtractorSettings()
		{
			NFExtractor extractor = Extractor;
			Settings settings = Settings.Default;

			settings.ExtractorMinimalMinutiaeCount = extractor.MinMinutiaCount;
			settings.ExtractorReturnedImage = extractor.ReturnedImage;
			settings.ExtractorRidgeCounts = extractor.ExtractedRidgeCounts;

			settings.Save();
		}

		public static void LoadExtractorSettings()
		{
			NFExtractor extractor = Extractor;
			Settings settings = Settings.Default;
			// The extractor is reset first, so a stored value it rejects leaves the default rather
			// than an earlier value.
			extractor.Reset();
			try
			{
				extractor.ReturnedImage = settings.ExtractorReturnedImage;
			}
			catch { }
			try
			{
				extractor.MinMinutiaCount = settings.ExtractorMinimalMinutiaeCount;
			}
			catch { }
			try
			{
				extractor.ExtractedRidgeCounts = settings.ExtractorRidgeCounts;
			}
			catch { }
		}

		#endregion

		#region Matcher settings

		/// <summary>
		/// There is no reset here, so a rejected value leaves whatever the given matcher already
		/// had.
		/// </summary>
		public static void LoadMatcherSettings(NMatcher matcher)
		{
			Settings settings = Settings.Default;

			try
			{
				matcher.PalmsMatchingSpeed = settings.MatcherSpeed;
			}
			catch { }

			try
			{
				matcher.PalmsMaximalRotation = settings.MatcherMaximalRotation;
			}
			catch { }

			try
			{
				matcher.PalmsMinMatchedCount = settings.MatcherMinimalMatchedPalmsCount;
			}
			catch { }

			try
			{
				matcher.PalmsMinMatchedCountThreshold = settings.MatcherMinimalMatchedPalmsThreshold;
			}
			catch { }
		}

		public static void SaveMatcherSettings(NMatcher matcher)
		{
			Settings settings = Settings.Default;

			settings.MatcherMaximalRotation = matcher.PalmsMaximalRotation;
			settings.MatcherMinimalMatchedPalmsCount = matcher.PalmsMinMatchedCount;
			settings.MatcherMinimalMatchedPalmsThreshold = matcher.PalmsMinMatchedCountThreshold;
			settings.MatcherSpeed = matcher.PalmsMatchingSpeed;

			settings.Save();
		}
		#endregion

		/// <summary>
		/// The flag picks one of two parameter id schemes. Both carry the same four settings, with
		/// speed cast to uint.
		/// </summary>
		public static void AddRemoteMatcherParametersFromApplicationSettings(Neurotec.Cluster.MatchingParameters parameters, bool useCompatibilitySettings)
		{
			Settings settings = Settings.Default;
			if (useCompatibilitySettings)
			{
				// Each add is tried separately, so one failure does not drop the others.
				try { parameters.AddParameter(41u, 220u, (uint)settings.MatcherSpeed); } catch { }
				try { parameters.AddParameter(41u, 201u, settings.MatcherMaximalRotation); } catch { }
				try { parameters.AddParameter(40u, 201u, settings.MatcherMinimalMatchedPalmsCount); } catch { }
				try { parameters.AddParameter(40u, 202u, settings.MatcherMinimalMatchedPalmsThreshold); } catch { }
			}
			else
			{
				try { parameters.AddParameter(0u, 27756u, (uint)settings.MatcherSpeed); } catch { }
				try { parameters.AddParameter(0u, 27737u, settings.MatcherMaximalRotation); } catch { }
				try { parameters.AddParameter(0u, 28737u, settings.MatcherMinimalMatchedPalmsCount); } catch { }
				try { parameters.AddParameter(0u, 28738u, settings.MatcherMinimalMatchedPalmsThreshold); } catch { }
			}
		}
	}
}
