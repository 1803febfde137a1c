/*
 * Copies the matching threshold and fusion type between Settings.Default and a given NMatcher, in
 * either direction; saving persists both at once.
 */
namespace Neurotec.Samples.Matching {
    using Neurotec.Biometrics;

    using System.Windows.Forms;

    class Tools {
        public static void LoadMatcherSettings(NMatcher matcher) {
            Settings settings = Settings.Default;

            // Each assignment is guarded separately, so a failed read keeps the matcher's current
            // value and the next setting is still tried.
            try {
                matcher.MatchingThreshold = settings.MatchingThreshold;
            }
            catch {
            }

            try {
                matcher.FusionType = settings.FusionType;
            }
            catch {
            }
        }

        public static void SaveMatcherSettings(NMatcher matcher) {
            Settings settings = Settings.Default;

            settings.MatchingThreshold = matcher.MatchingThreshold;
            settings.FusionType = matcher.FusionType;

            settings.Save();
        }
    }
}
