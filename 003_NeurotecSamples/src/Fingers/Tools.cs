/*
 * Keeps one shared fingerprint extractor and a duplicate-check flag, and moves extractor and
 * matcher options between live objects and the persisted user settings in Settings.Default. The
 * Save methods copy values from an extractor or matcher into the settings and persist them. The
 * Load methods copy the stored values back, wrapping each assignment so one bad or missing value
 * does not stop the rest. AddRemoteMatcherParametersFromApplicationSettings sends the same five
 * matcher settings as numeric parameters instead of applying them to a local NMatcher. The
 * remaining methods turn impression-type and position enums into display text and pair each value
 * with that text.
 */
using Neurotec.Cluster;
using Neurotec.Biometrics;
using Neurotec.Images;

namespace Neurotec.Samples.Fingers
{
    public class Tools
    {
        /// <summary>
        /// Created on the first read of Extractor and then reused by every method here, so settings
        /// loaded into it stay in effect for later callers.
        /// </summary>
        private static NFExtractor _extractor = null;
        /// <summary>
        /// Constructs the extractor lazily on first access; every later call returns the same
        /// instance.
        /// </summary>
        public static NFExtractor Extractor
        {
            get
            {
                if (_extractor == null)
                {
                    _extractor = new NFExtractor();
                }
                return _extractor;
            }
        }

        /// <summary>
        /// Starts true and changes only through the setter or LoadExtractorSettings.
        /// SaveExtractorSettings writes it to the settings together with the extractor options.
        /// </summary>
        private static bool _checkForDuplicatedFingerprintsDuringEnrollment = true;
        public static bool CheckForDuplicatedFingerprintsDuringEnrollment
        {
            get { return _checkForDuplicatedFingerprintsDuringEnrollment; }
            set { _checkForDuplicatedFingerprintsDuringEnrollment = value; }
        }

        /// <summary>
        /// Reads the current options off the shared extractor, creating it if needed, and stores
        /// them plus the duplicate-check flag into the user settings. Nothing here catches errors.
        /// A failing property read or Save therefore reaches the caller, and the settings may be
        /// left partly updated in memory.
        /// </summary>
        public static void SaveExtractorSettings()
        {
            NFExtractor extractor = Extractor;
            Settings settings = Settings.Default;
            settings.ExtractorMinimalMinutiaeCount = extractor.MinMinutiaCount;
            settings.ExtractorMode = extractor.Mode;
            settings.ExtractorQualityThreshold = extractor.QualityThreshold;
            settings.ExtractorReturnedImage = extractor.ReturnedImage;
            settings.ExtractorTemplateSize = extractor.TemplateSize;
            settings.ExtractorUseQuality = extractor.UseQuality;
            settings.ExtractorRidgeCounts = extractor.ExtractedRidgeCounts;
            settings.CheckForDuplicatedFingerprintsDuringEnrollment = _checkForDuplicatedFingerprintsDuringEnrollment;
            // Save persists every user-scoped value held by Settings.Default, including any
            // matcher values changed earlier but not yet saved.
            settings.Save();
        }

        /// <summary>
        /// Resets the shared extractor, then applies each stored option in its own try block. A
        /// setting with no stored value and no default can throw in two ways: a
        /// NullReferenceException from the Settings indexer on Mono, or an unboxing failure when
        /// null is cast to the value type. The extractor may also reject a value. In every such
        /// case that option is skipped and keeps whatever the extractor holds after Reset.
        /// </summary>
        public static void LoadExtractorSettings()
        {
            NFExtractor extractor = Extractor;
            Settings settings = Settings.Default;

            //extractor settings
            extractor.Reset();
            try { extractor.UseQuality = settings.ExtractorUseQuality; }
            catch { }
            try { extractor.QualityThreshold = settings.ExtractorQualityThreshold; }
            catch { }
            try { extractor.Mode = settings.ExtractorMode; }
            catch { }
            try { extractor.TemplateSize = settings.ExtractorTemplateSize; }
            catch { }
            try { extractor.ReturnedImage = settings.ExtractorReturnedImage; }
            catch { }
            try { extractor.UseQuality = settings.ExtractorUseQuality; }
            catch { }
            try { extractor.QualityThreshold = settings.ExtractorQualityThreshold; }
            catch { }
            try { extractor.MinMinutiaCount = settings.ExtractorMinimalMinutiaeCount; }
            catch { }
            try { extractor.ExtractedRidgeCounts = settings.ExtractorRidgeCounts; }
            catch { }
            // Settings gives this flag a default of True, and the catch falls back to the same
            // value. The flag therefore ends up true unless a stored false is read successfully.
            try
            {
                _checkForDuplicatedFingerprintsDuringEnrollment = settings.CheckForDuplicatedFingerprintsDuringEnrollment;
            }
            catch { _checkForDuplicatedFingerprintsDuringEnrollment = true; }
        }

        /// <summary>
        /// Adds the five stored matcher settings to the given parameters as numeric id pairs with
        /// values; useCompatibilitySettings picks which id set is used. Each AddParameter call is
        /// wrapped, so a missing setting or a rejected parameter is dropped silently and the
        /// remaining ones are still added.
        /// </summary>
        public static void AddRemoteMatcherParametersFromApplicationSettings(MatchingParameters parameters, bool useCompatibilitySettings)
        {
            Settings settings = Settings.Default;

            if (useCompatibilitySettings)
            {
                // MatcherSpeed is an enum and is cast to uint before being passed; the other four
                // values are passed in their stored types.
                try { parameters.AddParameter(11u, 220u, (uint)settings.MatcherSpeed); }
                catch { }
                try { parameters.AddParameter(11u, 1000u, settings.MatcherMode); }
                catch { }
                try { parameters.AddParameter(11u, 201u, settings.MatcherMaximalRotation); }
                catch { }
                try { parameters.AddParameter(10u, 201u, settings.MatcherMinimalMatchedFingerCount); }
                catch { }
                try { parameters.AddParameter(10u, 202u, settings.MatcherMinimalMatchedFingerThreshold); }
                catch { }
            }
            else
            {
                // Sends the same five settings in the same order as the compatibility branch. Here
                // every id pair uses 0 as its first number, with a distinct second number per
                // setting.
                try { parameters.AddParameter(0u, 3756u, (uint)settings.MatcherSpeed); }
                catch { }
                try { parameters.AddParameter(0u, 4536u, settings.MatcherMode); }
                catch { }
                try { parameters.AddParameter(0u, 3737u, settings.MatcherMaximalRotation); }
                catch { }
                try { parameters.AddParameter(0u, 4737u, settings.MatcherMinimalMatchedFingerCount); }
                catch { }
                try { parameters.AddParameter(0u, 4738u, settings.MatcherMinimalMatchedFingerThreshold); }
                catch { }
            }
        }

        /// <summary>
        /// Applies the stored matcher settings to the caller's matcher, one try block per property.
        /// A missing or rejected value leaves that matcher property unchanged while the others are
        /// still set. Unlike the extractor path, the matcher is not reset first.
        /// </summary>
        public static void LoadMatcherSettings(NMatcher matcher)
        {
            Settings settings = Settings.Default;
            try { matcher.FingersMatchingSpeed = settings.MatcherSpeed; }
            catch { }
            try { matcher.FingersMode = settings.MatcherMode; }
            catch { }
            try { matcher.FingersMaximalRotation = settings.MatcherMaximalRotation; }
            catch { }
            try { matcher.FingersMinMatchedCount = settings.MatcherMinimalMatchedFingerCount; }
            catch { }
            try { matcher.FingersMinMatchedCountThreshold = settings.MatcherMinimalMatchedFingerThreshold; }
            catch { }
        }

        /// <summary>
        /// Mirrors LoadMatcherSettings: copies the same five matcher properties into the settings
        /// and persists them. No errors are caught here.
        /// </summary>
        public static void SaveMatcherSettings(NMatcher matcher)
        {
            Settings settings = Settings.Default;
            settings.MatcherMaximalRotation = matcher.FingersMaximalRotation;
            settings.MatcherMinimalMatchedFingerCount = matcher.FingersMinMatchedCount;
            settings.MatcherMinimalMatchedFingerThreshold = matcher.FingersMinMatchedCountThreshold;
            settings.MatcherMode = matcher.FingersMode;
            settings.MatcherSpeed = matcher.FingersMatchingSpeed;
            // Also persists any pending extractor values in Settings.Default, since all settings
            // share the one instance.
            settings.Save();
        }

        /// <summary>
        /// Maps each listed impression type to fixed readable text, which is the enum member name
        /// split into words.
        /// </summary>
        public static string NFImpressionTypeToString(NFImpressionType impression)
        {
            switch (impression)
            {
                case NFImpressionType.LatentImpression:
                    return "Latent impression";
                case NFImpressionType.LatentLift:
                    return "Latent lift";
                case NFImpressionType.LatentPalmImpression:
                    return "Latent palm impression";
                case NFImpressionType.LatentPalmLift:
                    return "Latent palm lift";
                case NFImpressionType.LatentPalmPhoto:
                    return "Latent palm photo";
                case NFImpressionType.LatentPalmTracing:
                    return "Latent palm tracing";
                case NFImpressionType.LatentPhoto:
                    return "Latent photo";
                case NFImpressionType.LatentTracing:
                    return "Latent tracing";
                case NFImpressionType.LiveScanContactless:
                    return "Live scan contactless";
                case NFImpressionType.LiveScanNonOpticalContactlessPlain:
                    return "Live scan non optical contactless plain";
                case NFImpressionType.LiveScanNonOpticalContactlessRolled:
                    return "Live scan non optical contactless rolled";
                case NFImpressionType.LiveScanNonOpticalContactPlain:
                    return "Live scan non optical contact plain";
                case NFImpressionType.LiveScanNonOpticalContactRolled:
                    return "Live scan non optical contact rolled";
                case NFImpressionType.LiveScanOpticalContactlessPlain:
                    return "Live scan optical contactless plain";
                case NFImpressionType.LiveScanOpticalContactlessRolled:
                    return "Live scan optical contactless rolled";
                case NFImpressionType.LiveScanOpticalContactPlain:
                    return "Live scan optical contact plain";
                case NFImpressionType.LiveScanOpticalContactRolled:
                    return "Live scan optical contact rolled";
                case NFImpressionType.LiveScanPalm:
                    return "Live scan palm";
                case NFImpressionType.LiveScanPlain:
                    return "Live scan plain";
                case NFImpressionType.LiveScanRolled:
                    return "Live scan rolled";
                case NFImpressionType.LiveScanVerticalSwipe:
                    return "Live scan vertical swipe";
                case NFImpressionType.NonliveScanPalm:
                    return "Nonlive scan palm";
                case NFImpressionType.NonliveScanPlain:
                    return "Nonlive scan plain";
                case NFImpressionType.NonliveScanRolled:
                    return "Nonlive scan rolled";
                case NFImpressionType.Other:
                    return "Other";
                case NFImpressionType.Unknown:
                    return "Unknown";
                // Any unlisted value falls back to the enum's own ToString. That includes a number
                // matching no named member, which yields the raw number instead of a member name.
                default:
                    return impression.ToString();
            }
        }

        /// <summary>
        /// Pairs the value with its display text from NFImpressionTypeToString, e.g. LatentLift
        /// with "Latent lift".
        /// </summary>
        public static Wrapper<NFImpressionType> WrapNFImpressionType(NFImpressionType val)
        {
            return new Wrapper<NFImpressionType>(val, NFImpressionTypeToString(val));
        }

        /// <summary>
        /// Follows the same pattern as NFImpressionTypeToString, for finger and palm positions.
        /// </summary>
        public static string NFPositionToString(NFPosition position)
        {
            switch (position)
            {
                case NFPosition.LeftFullPalm:
                    return "Left full palm";
                case NFPosition.LeftHypothenar:
                    return "Left hypothenar";
                case NFPosition.LeftIndexFinger:
                    return "Left index finger";
                case NFPosition.LeftIndexMiddleFingers:
                    return "Left index middle fingers";
                case NFPosition.LeftIndexMiddleRingFingers:
                    return "Left index middle ring fingers";
                case NFPosition.LeftInterdigital:
                    return "Left interdigital";
                case NFPosition.LeftLittleFinger:
                    return "Left little finger";
                case NFPosition.LeftLowerPalm:
                    return "Left lower palm";
                case NFPosition.LeftMiddleFinger:
                    return "Left middle finger";
                case NFPosition.LeftMiddleRingFingers:
                    return "Left middle ring fingers";
                case NFPosition.LeftMiddleRingLittleFingers:
                    return "Left middle ring little fingers";
                case NFPosition.LeftOther:
                    return "Left other";
                case NFPosition.LeftRingFinger:
                    return "Left ring finger";
                case NFPosition.LeftRingLittleFingers:
                    return "Left ring little fingers";
                case NFPosition.LeftThenar:
                    return "Left thenar";
                case NFPosition.LeftThumb:
                    return "Left thumb";
                case NFPosition.LeftUpperPalm:
                    return "Left upper palm";
                case NFPosition.LeftWritersPalm:
                    return "Left writers palm";
                case NFPosition.PlainLeftFourFingers:
                    return "Plain left four fingers";
                case NFPosition.PlainLeftThumb:
                    return "Plain left thumb";
                case NFPosition.PlainRightFourFingers:
                    return "Plain right four fingers";
                case NFPosition.PlainRightThumb:
                    return "Plain right thumb";
                case NFPosition.PlainThumbs:
                    return "Plain thumbs";
                case NFPosition.RightFullPalm:
                    return "Right full palm";
                case NFPosition.RightHypothenar:
                    return "Right hypothenar";
                case NFPosition.RightIndexFinger:
                    return "Right index finger";
                case NFPosition.RightIndexMiddleFingers:
                    return "Right index middle fingers";
                case NFPosition.RightIndexMiddleRingFingers:
                    return "Right index middle ring fingers";
                case NFPosition.RightInterdigital:
                    return "Right interdigital";
                case NFPosition.RightLittleFinger:
                    return "Right little finger";
                case NFPosition.RightLowerPalm:
                    return "Right lower palm";
                case NFPosition.RightMiddleFinger:
                    return "Right middle finger";
                case NFPosition.RightMiddleRingFingers:
                    return "Right middle ring fingers";
                case NFPosition.RightMiddleRingLittleFingers:
                    return "Right middle ring little fingers";
                case NFPosition.RightOther:
                    return "Right other";
                case NFPosition.RightRingFinger:
                    return "Right ring finger";
                case NFPosition.RightRingLittleFingers:
                    return "Right ring little fingers";
                case NFPosition.RightThenar:
                    return "Right thenar";
                case NFPosition.RightThumb:
                    return "Right thumb";
                case NFPosition.RightUpperPalm:
                    return "Right upper palm";
                case NFPosition.RightWritersPalm:
                    return "Right writers palm";
                case NFPosition.Unknown:
                    return "Unknown";
                // These three cases take their values from NFFingerPosition cast to NFPosition.
                // They must stay distinct from every other case label, or the switch will not
                // compile.
                case (NFPosition)NFFingerPosition.UnknownFourFingers:
                    return "Unknown four fingers";
                case NFPosition.UnknownPalm:
                    return "Unknown palm";
                case (NFPosition)NFFingerPosition.UnknownThreeFingers:
                    return "Unknown three fingers";
                case (NFPosition)NFFingerPosition.UnknownTwoFingers:
                    return "Unknown two fingers";
                // Falls back to ToString for unlisted positions, as NFImpressionTypeToString does
                // for impression types.
                default:
                    return position.ToString();
            }
        }

        /// <summary>
        /// Pairs the position with its display text from NFPositionToString, e.g. RightThumb with
        /// "Right thumb".
        /// </summary>
        public static Wrapper<NFPosition> WrapNFPosition(NFPosition val)
        {
            return new Wrapper<NFPosition>(val, NFPositionToString(val));
        }
    }
}
