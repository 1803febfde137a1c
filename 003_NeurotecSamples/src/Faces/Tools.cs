/*
 * Holds the face extractor shared by the sample and moves its settings between it and the saved
 * user settings. The Extractor getter creates the instance and then loads the saved values into
 * it. SaveExtractorSettings copies the extractor's current values, plus the template sizes and
 * feature flag passed in, back to the settings and saves them. Template sizes and the feature flag
 * fall back to defaults when the saved value can't be read.
 */
using Neurotec.Biometrics;
using Neurotec.Cluster;

namespace Neurotec.Samples.Faces
{
	class Tools
	{
		static NLExtractor _extractor;

		// The shared extractor, made on first use with the saved settings applied.
		public static NLExtractor Extractor
		{
			get
			{
				// The field is assigned before LoadExtractorSettings runs, because that method
				// reads Extractor again; the second read then returns this instance instead of
				// creating another one.
				if (_extractor == null)
				{
					_extractor = new NLExtractor();
					NleTemplateSize enrollTemplateSize, identificationTemplateSize;
					bool detectAllFeatures;
					LoadExtractorSettings(out enrollTemplateSize, out identificationTemplateSize, out detectAllFeatures);
				}
				return _extractor;
			}
		}

		// Unset template sizes are Small in accelerator mode and Large otherwise, as the settings panel's defaults.
		public static NleTemplateSize EnrollTemplateSize
		{
			get
			{
				try { return Settings.Default.ExtractorEnrollTemplateSize; }
				catch { return WizardData.AcceleratorMode ? NleTemplateSize.Small : NleTemplateSize.Large; }
			}
		}

		public static NleTemplateSize IdentificationTemplateSize
		{
			get
			{
				try { return Settings.Default.ExtractorIdentificationTemplateSize; }
				catch { return WizardData.AcceleratorMode ? NleTemplateSize.Small : NleTemplateSize.Large; }
			}
		}

		/// <summary>
		/// Falls back to true when the saved value can't be read.
		/// </summary>
		public static bool DetectAllFeatures
		{
			get
			{
				try { return Settings.Default.ExtractorDetectAllFeatures; }
				catch { return true; }
			}
		}

		public static void LoadExtractorSettings(out NleTemplateSize enrollTemplateSize, out NleTemplateSize identificationTemplateSize, out bool detectAllFeatures)
		{
			Settings settings = Settings.Default;
			NLExtractor extractor = Extractor;
			// Each value is applied in its own try. A setting that fails to read or to apply
			// leaves that extractor property as it was, and the rest still load.
			try { extractor.FaceConfidenceThreshold = settings.ExtractorFaceConfidenceThreshold; }
			catch { }
			try { extractor.FaceQualityThreshold = settings.ExtractorFaceQualityThreshold; }
			catch { }
			try { extractor.MinIod = settings.ExtractorMinIod; }
			catch { }
			try { extractor.MaxIod = settings.ExtractorMaxIod; }
			catch { }
			try { extractor.MaxRollAngleDeviation = settings.ExtractorMaxRollAngleDeviation; }
			catch { }
			try { extractor.MaxYawAngleDeviation = settings.ExtractorMaxYawAngleDeviation; }
			catch { }
			try { extractor.FavorLargestFace = settings.ExtractorFavorLargestFace; }
			catch { }
			try { extractor.UseLivenessCheck = settings.ExtractorUseLivenessCheck; }
			catch { }
			try { extractor.LivenessThreshold = settings.ExtractorLivenessThreshold; }
			catch { }
			try { extractor.MaxStreamDurationInFrames = settings.ExtractorMaxStreamDurationInFrames; }
			catch { }
			enrollTemplateSize = EnrollTemplateSize;
			identificationTemplateSize = IdentificationTemplateSize;
			detectAllFeatures = DetectAllFeatures;
		}

		/// <summary>
		/// Values are read from the extractor itself, so any changes must be applied to the
		/// extractor before this is called.
		/// </summary>
		public static void SaveExtractorSettings(NleTemplateSize enrollTemplateSize, NleTemplateSize identificationTemplateSize, bool detectAllFeatures)
		{
			Settings settings = Settings.Default;
			NLExtractor extractor = Extractor;
			settings.ExtractorFaceConfidenceThreshold = extractor.FaceConfidenceThreshold;
			settings.ExtractorFaceQualityThreshold = extractor.FaceQualityThreshold;
			settings.ExtractorMinIod = extractor.MinIod;
			settings.ExtractorMaxIod = extractor.MaxIod;
			settings.ExtractorMaxRollAngleDeviation = extractor.MaxRollAngleDeviation;
			settings.ExtractorMaxYawAngleDeviation = extractor.MaxYawAngleDeviation;
			settings.ExtractorFavorLargestFace = extractor.FavorLargestFace;
			settings.ExtractorUseLivenessCheck = extractor.UseLivenessCheck;
			settings.ExtractorLivenessThreshold = extractor.LivenessThreshold;
			settings.ExtractorMaxStreamDurationInFrames = extractor.MaxStreamDurationInFrames;
			settings.ExtractorEnrollTemplateSize = enrollTemplateSize;
			settings.ExtractorIdentificationTemplateSize = identificationTemplateSize;
			settings.ExtractorDetectAllFeatures = detectAllFeatures;
			settings.Save();
		}

		// The kit keeps no face matching settings (there is no faces matcher panel), so faces add no parameters of
		// their own to the general ones the caller has added.
		public static void AddRemoteMatcherParametersFromApplicationSettings(MatchingParameters parameters, bool useCompatibilitySettings)
		{
		}
	}
}
