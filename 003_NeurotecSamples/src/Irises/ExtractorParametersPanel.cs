/*
 * Edits the shared iris extractor settings in Tools.Extractor through a checkbox and four numeric
 * boxes. Construction and every save copy the extractor values into the controls. SaveSettings
 * writes the control values back, persists them through Tools, then reloads, so the controls show
 * what the extractor actually kept. LoadDefaultSettings fills the controls from a new extractor
 * and leaves the shared one unchanged.
 */
using System;
using System.Windows.Forms;
using Neurotec.Biometrics;

namespace Neurotec.Samples.Irises
{
	public partial class ExtractorParametersPanel : UserControl, SettingsPanelInterface
	{
		public ExtractorParametersPanel()
		{
			InitializeComponent();
			// Replaces the designer's initial values. Each extractor value must fit its control's
			// range (10–100, or 10–200 for the outer-to box), or the assignment throws.
			LoadSettings();
		}
		#region SettingsPanelInterface Members

		public void SaveSettings()
		{
			var Extractor = Tools.Extractor;
			// Each property is set in its own try, so one rejected value shows an error and the
			// remaining values are still applied.
			try
			{
				Extractor.Deinterlace = chbDeinterlance.Checked;
			}
			catch (Exception ex)
			{
				Utilities.ShowError(ex);
			}
			try
			{
				Extractor.InnerBoundaryFrom = Convert.ToInt32(nudInnerFrom.Value);
			}
			catch (Exception ex)
			{
				Utilities.ShowError(ex);
			}
			try
			{
				Extractor.InnerBoundaryTo = Convert.ToInt32(nudInnerTo.Value);
			}
			catch (Exception ex)
			{
				Utilities.ShowError(ex);
			}
			try
			{
				Extractor.OuterBoundaryFrom = Convert.ToInt32(nudOuterFrom.Value);
			}
			catch (Exception ex)
			{
				Utilities.ShowError(ex);
			}
			try
			{
				Extractor.OuterBoundaryTo = Convert.ToInt32(nudOuterTo.Value);
			}
			catch (Exception ex)
			{
				Utilities.ShowError(ex);
			}

			Tools.SaveExtractorSettings();
			LoadSettings();
		}

		public string DisplayName
		{
			get { return "Irises"; }
		}

		public void LoadSettings()
		{
			Tools.LoadExtractorSettings();
			var Extractor = Tools.Extractor;
			chbDeinterlance.Checked = Extractor.Deinterlace;
			nudInnerFrom.Value = Extractor.InnerBoundaryFrom;
			nudInnerTo.Value =  Extractor.InnerBoundaryTo;
			nudOuterFrom.Value = Extractor.OuterBoundaryFrom;
			nudOuterTo.Value = Extractor.OuterBoundaryTo;
		}

		public void LoadDefaultSettings()
		{
			// The defaults are only displayed here; they reach Tools.Extractor only when
			// SaveSettings runs.
			using (NEExtractor Extractor = new NEExtractor())
			{
				chbDeinterlance.Checked = Extractor.Deinterlace;
				nudInnerFrom.Value = Extractor.InnerBoundaryFrom;
				nudInnerTo.Value = Extractor.InnerBoundaryTo;
				nudOuterFrom.Value = Extractor.OuterBoundaryFrom;
				nudOuterTo.Value = Extractor.OuterBoundaryTo;
			}
		}

		#endregion
	}
}
