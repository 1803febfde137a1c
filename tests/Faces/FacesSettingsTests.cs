using System;
using System.Windows.Forms;
using Neurotec.Biometrics;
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
			try
			{
				using (ExtractorParametersPanel panel = new ExtractorParametersPanel())
				{
					Get<NumericUpDown>(panel, "nudMinIOD").Value = 60;
					Get<ComboBox>(panel, "cbEnrollTemplateSize").SelectedIndex = 1;
					Get<CheckBox>(panel, "chbDetectAllFeatures").Checked = false;
					panel.SaveSettings();
				}
				Assert.Equal(60, Tools.Extractor.MinIod);
				Assert.Equal(NleTemplateSize.Compact, Tools.EnrollTemplateSize);

				Assert.Equal(NleTemplateSize.Compact, new Settings().ExtractorEnrollTemplateSize);
				using (ExtractorParametersPanel panel = new ExtractorParametersPanel())
				{
					Assert.Equal(60, Get<NumericUpDown>(panel, "nudMinIOD").Value);
					Assert.Equal("Compact", Get<ComboBox>(panel, "cbEnrollTemplateSize").SelectedItem.ToString());
					Assert.False(Get<CheckBox>(panel, "chbDetectAllFeatures").Checked);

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

		[Fact]
		public void IodOutsideItsRangeIsRefused()
		{
			try
			{
				using (Form form = new Form())
				using (ExtractorParametersPanel panel = new ExtractorParametersPanel())
				{
					form.Controls.Add(panel);
					form.Show();
					Get<NumericUpDown>(panel, "nudMinIOD").Text = "35";
					Get<NumericUpDown>(panel, "nudMaxIOD").Text = "40000";
					form.ValidateChildren();
					panel.SaveSettings();
					Assert.Equal(40, Tools.Extractor.MinIod);
					Assert.Equal(32768, Tools.Extractor.MaxIod);
				}
			}
			finally
			{
				SaveDefaults();
			}
		}
	}
}
