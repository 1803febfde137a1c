/*
 * Builds each modality's extraction or matching panel on its own, sets one numeric control through
 * reflection, and follows that value from the panel into the engine, through a settings reload and
 * back out to the engine's defaults. The extractors are the static ones on each modality's Tools
 * class. The matching panels all write to the one shared local matcher, so the three checks in
 * that test run in sequence against the same object.
 */
using System.Windows.Forms;
using Neurotec.Biometrics;
using Neurotec.Samples;
using Xunit;
using FingerTools = Neurotec.Samples.Fingers.Tools;
using IrisTools = Neurotec.Samples.Irises.Tools;
using PalmTools = Neurotec.Samples.Palms.Tools;

namespace Neurotec.Tests.Pages
{
	// The extraction and matching panels of the fingerprint, palm and iris pages: a saved value reaches the
	// extractor or the local matcher and comes back from the settings; Defaults shows the engine's defaults.
	public class SettingsPanelsTests
	{
		/// <summary>
		/// The order of steps matters. The first check proves that SaveSettings reached the engine.
		/// The check after reload proves the value was stored where the Load method reads it, not
		/// only set on the engine. The last two checks prove that LoadDefaultSettings fills the
		/// control and that saving pushes it back. For example, 7 is saved and read back as 7
		/// twice, then the control shows the new extractor's default.
		/// </summary>
		private static void SaveLoadDefault(Control panel, string nud, decimal value, System.Func<decimal> engine, System.Action reload, decimal defaultValue)
		{
			SettingsPanelInterface settings = (SettingsPanelInterface)panel;
			NumericUpDown control = PageRun.Field<NumericUpDown>(panel, nud);
			control.Value = value;
			settings.SaveSettings();
			Assert.Equal(value, engine());
			reload();
			Assert.Equal(value, engine());
			settings.LoadDefaultSettings();
			Assert.Equal(defaultValue, control.Value);
			settings.SaveSettings();
			Assert.Equal(defaultValue, engine());
		}

		[Fact]
		public void ExtractionPanelsSaveToTheExtractorsAndRestoreDefaults()
		{
			Neurotec.Samples.Fingers.ExtractorParametersPanel fingers = new Neurotec.Samples.Fingers.ExtractorParametersPanel();
			PageRun.Field<CheckBox>(fingers, "chbMinimalMinutiaCount").Checked = true;
			SaveLoadDefault(fingers, "nudMinimalMinutiaCount", 7, () => FingerTools.Extractor.MinMinutiaCount,
				FingerTools.LoadExtractorSettings, new NFExtractor().MinMinutiaCount);

			Neurotec.Samples.Palms.ExtractorParametersPanel palms = new Neurotec.Samples.Palms.ExtractorParametersPanel();
			PageRun.Field<CheckBox>(palms, "chbMinimalMinutiaCount").Checked = true;
			// Palm defaults come from NFExtractor(true) and finger defaults from NFExtractor(), so
			// each panel is compared with its own constructor form.
			SaveLoadDefault(palms, "nudMinimalMinutiaCount", 9, () => PalmTools.Extractor.MinMinutiaCount,
				PalmTools.LoadExtractorSettings, new NFExtractor(true).MinMinutiaCount);

			SaveLoadDefault(new Neurotec.Samples.Irises.ExtractorParametersPanel(), "nudInnerFrom", 15, () => IrisTools.Extractor.InnerBoundaryFrom,
				IrisTools.LoadExtractorSettings, new NEExtractor().InnerBoundaryFrom);
		}

		[Fact]
		public void MatchingPanelsSaveToTheLocalMatcherAndRestoreDefaults()
		{
			// This is set before LocalMatcher.Instance is read, because the panels are expected to
			// save to that local matcher.
			WizardData.UseLocalDb = true;
			NMatcher matcher = LocalMatcher.Instance.Matcher;
			// A fresh matcher supplies the defaults, because the shared one is changed by each
			// save.
			NMatcher defaults = new NMatcher();
			// Rotation is compared in degrees. The control holds degrees such as 90, so the
			// matcher's value goes through MaximalRotationToDegrees before the comparison.
			SaveLoadDefault(new Neurotec.Samples.Fingers.MatcherParametersPanel(), "nudMaxRotation", 90,
				() => Utilities.MaximalRotationToDegrees(matcher.FingersMaximalRotation), () => FingerTools.LoadMatcherSettings(matcher),
				Utilities.MaximalRotationToDegrees(defaults.FingersMaximalRotation));
			SaveLoadDefault(new Neurotec.Samples.Palms.MatcherParametersPanel(), "nudMinMatchedPalmsCount", 2,
				() => matcher.PalmsMinMatchedCount, () => PalmTools.LoadMatcherSettings(matcher), defaults.PalmsMinMatchedCount);
			SaveLoadDefault(new Neurotec.Samples.Irises.MatcherParametersPanel(), "nudMaxRotation", 45,
				() => Utilities.MaximalRotationToDegrees(matcher.IrisesMaximalRotation), () => IrisTools.LoadMatcherSettings(matcher),
				Utilities.MaximalRotationToDegrees(defaults.IrisesMaximalRotation));
		}
	}
}
