/*
 * Moves iris extractor and matcher options between Settings.Default and the biometric objects that
 * use them. One NEExtractor is created on first use of Extractor and shared afterward. The Load
 * methods copy stored values into an extractor or matcher, each in its own try, so a value that
 * fails to read or is rejected is skipped. The Save methods copy the objects' current values into
 * Settings and persist them. AddRemoteMatcherParametersFromApplicationSettings instead turns the
 * stored matcher values into MatchingParameters entries.
 */
using Neurotec.Biometrics;
using Neurotec.Cluster;

namespace Neurotec.Samples.Irises
{
	class Tools
	{
		/// <summary>
		/// These identifiers are used when compatibility settings are requested, and the first one
		/// is the first argument of all three calls.
		/// </summary>
		const uint CompatibilityIrisesModality = 31;
		const uint CompatibilityMatchingThreshold = 10000;
		const uint CompatibilityMatchingSpeed = 10001;
		const uint CompatibilityMaximalRotation = 10002;

		/// <summary>
		/// These identifiers are used on the default path, where MatchingStep is the first argument
		/// of every call.
		/// </summary>
		const uint MatchingStep = 0;
		const uint MatchingThresholdParameter = 220;
		const uint IrisesMatchingSpeedParameter = 19537;
		const uint IrisesMaximalRotationParameter = 19538;
		const uint IrisesMinMatchedCountParameter = 20737;
		const uint IrisesMinMatchedCountThresholdParameter = 20738;

        static NEExtractor _extractor;
	    public static NEExtractor Extractor
	    {
	        get
	        {
                // The extractor is created on first access and reused by later calls, so loading
                // and saving extractor settings act on the same object.
                if (_extractor == null)
                {
                    _extractor = new NEExtractor();
                }
	            return _extractor;
	        }
	    }

		public static void LoadExtractorSettings()
		{
			Settings settings = Settings.Default;
			NEExtractor extractor = Extractor;
			try { extractor.Deinterlace = settings.ExtractorDeinterlace; }
			catch { }
			try { extractor.InnerBoundaryFrom = settings.ExtractorInnerBoundaryFrom; }
			catch { }
			try { extractor.InnerBoundaryTo = settings.ExtractorInnerBoundaryTo; }
			catch { }
			try { extractor.OuterBoundaryFrom = settings.ExtractorOuterBoundaryFrom; }
			catch { }
			try { extractor.OuterBoundaryTo = settings.ExtractorOuterBoundaryTo; }
			catch { }
		}

		public static void SaveExtractorSettings()
		{
			Settings settings = Settings.Default;
			NEExtractor extractor = Extractor;
			settings.ExtractorDeinterlace = extractor.Deinterlace;
			settings.ExtractorInnerBoundaryFrom = extractor.InnerBoundaryFrom;
			settings.ExtractorInnerBoundaryTo = extractor.InnerBoundaryTo;
			settings.ExtractorOuterBoundaryFrom = extractor.OuterBoundaryFrom;
			settings.ExtractorOuterBoundaryTo = extractor.OuterBoundaryTo;
			settings.Save();
		}

		/// <summary>
		/// The compatibility path sends three values, each cast to uint, and leaves out both
		/// minimal matched count options, while the other path sends all five. A value that fails
		/// to read or add is skipped without affecting the rest.
		/// </summary>
		public static void AddRemoteMatcherParametersFromApplicationSettings(MatchingParameters parameters, bool useCompatibilitySettings)
		{
			Settings settings = Settings.Default;
			if (useCompatibilitySettings)
			{
				// Matching speed
				try { parameters.AddParameter(CompatibilityIrisesModality, CompatibilityMatchingSpeed, (uint)settings.MatcherSpeed); }
				catch { }
				// Matching threshold
				try { parameters.AddParameter(CompatibilityIrisesModality, CompatibilityMatchingThreshold, (uint)settings.MatcherThreshold); }
				catch { }
				// Maximal rotation
				try { parameters.AddParameter(CompatibilityIrisesModality, CompatibilityMaximalRotation, (uint)settings.MatcherMaxRotation); }
				catch { }
			}
			else
			{
				// Matching speed
				try { parameters.AddParameter(MatchingStep, IrisesMatchingSpeedParameter, (uint)settings.MatcherSpeed); }
				catch { }
				// Matching threshold
				try { parameters.AddParameter(MatchingStep, MatchingThresholdParameter, settings.MatcherThreshold); }
				catch {	}
				// Maximal rotation
				try { parameters.AddParameter(MatchingStep, IrisesMaximalRotationParameter, settings.MatcherMaxRotation); }
				catch { }
				//Minimal Matched Iris Count
				try { parameters.AddParameter(MatchingStep, IrisesMinMatchedCountParameter, settings.MatcherMinMatchedIrisCount); }
				catch { }
				//Minimal Matched Iris Count Threshold
				try { parameters.AddParameter(MatchingStep, IrisesMinMatchedCountThresholdParameter, settings.MatcherMinMatchedIrisCountThreshold); }
				catch { }
			}
		}

		/// <summary>
		/// Each property is tried on its own, so one the matcher rejects keeps its previous value
		/// while the others still load.
		/// </summary>
		public static void LoadMatcherSettings(NMatcher matcher)
		{
			Settings settings = Settings.Default;
			try { matcher.IrisesMatchingSpeed = settings.MatcherSpeed; }
			catch { }
			try { matcher.IrisesMatchingThreshold = settings.MatcherThreshold; }
			catch { }
			try { matcher.IrisesMaximalRotation = settings.MatcherMaxRotation; }
			catch { }
			try { matcher.IrisesMinMatchedCount = settings.MatcherMinMatchedIrisCount; }
			catch { }
            try { matcher.IrisesMinMatchedCountThreshold = settings.MatcherMinMatchedIrisCountThreshold; }
            catch { }
		}

		/// <summary>
		/// Values are copied without checks, so whatever the matcher currently holds becomes the
		/// stored value.
		/// </summary>
		public static void SaveMatcherSettings(NMatcher matcher)
		{
			Settings settings = Settings.Default;
			settings.MatcherSpeed = matcher.IrisesMatchingSpeed;
			settings.MatcherThreshold = matcher.IrisesMatchingThreshold;
			settings.MatcherMaxRotation = matcher.IrisesMaximalRotation;
			settings.MatcherMinMatchedIrisCount = matcher.IrisesMinMatchedCount;
            settings.MatcherMinMatchedIrisCountThreshold = matcher.IrisesMinMatchedCountThreshold;
			settings.Save();
		}
	}
}
