/*
 * Checks that the face extraction settings panel writes edited values to the shared extractor and
 * to the stored settings, that a new panel reads them back, and that it can reset its controls to
 * defaults. Controls are reached by field name through PageRun.Field. The finally block saves the
 * defaults again, so later tests start from defaults whatever the assertions did.
 */
using System;
using System.Windows.Forms;
using Neurotec.Biometrics;
using Neurotec.Samples;
using Neurotec.Samples.Faces;
using Neurotec.Tests.Pages;
using Xunit;

namespace Neurotec.Tests.Faces
{
	public class FacesSettingsTests
	{
		private static T Get<T>(ExtractorParametersPanel panel, string name)
		{
			return PageRun.Field<T>(panel, name);
		}

		private static void SaveDefaults()
		{
			using (ExtractorParametersPanel panel = new ExtractorParametersPanel())
			{
				panel.LoadDefaultSettings();
				panel.SaveSettings();
			}
		}

		[Fact]
		public void ExtractionSettingsSaveLoadAndRestoreDefaults()
		{
			// The defaults checked below are those of the local store (an earlier test may have left accelerator mode on).
			WizardData.AcceleratorMode = false;
			try
			{
				using (ExtractorParametersPanel panel = new ExtractorParametersPanel())
				{
					Get<NumericUpDown>(panel, "nudMinIOD").Value = 60;
					Get<ComboBox>(panel, "cbEnrollTemplateSize").SelectedIndex = 1;
					Get<CheckBox>(panel, "chbDetectAllFeatures").Checked = false;
					panel.SaveSettings();
				}
				// SaveSettings sets these values directly on the shared extractor and on the
				// enroll template size, and not only on the stored settings.
				Assert.Equal(60, Tools.Extractor.MinIod);
				Assert.Equal(NleTemplateSize.Compact, Tools.EnrollTemplateSize);

				Assert.Equal(NleTemplateSize.Compact, new Settings().ExtractorEnrollTemplateSize);
				using (ExtractorParametersPanel panel = new ExtractorParametersPanel())
				{
					Assert.Equal(60, Get<NumericUpDown>(panel, "nudMinIOD").Value);
					Assert.Equal("Compact", Get<ComboBox>(panel, "cbEnrollTemplateSize").SelectedItem.ToString());
					Assert.False(Get<CheckBox>(panel, "chbDetectAllFeatures").Checked);

					// LoadDefaultSettings resets only the controls: the extractor keeps 60 until
					// SaveSettings is called, as the last assertion checks.
					panel.LoadDefaultSettings();
					Assert.Equal(new NLExtractor().MinIod, Get<NumericUpDown>(panel, "nudMinIOD").Value);
					Assert.Equal("Large", Get<ComboBox>(panel, "cbEnrollTemplateSize").SelectedItem.ToString());
					Assert.True(Get<CheckBox>(panel, "chbDetectAllFeatures").Checked);
					Assert.Equal(60, Tools.Extractor.MinIod);
				}
			}
			finally
			{
				SaveDefaults();
			}
		}
	}
}
