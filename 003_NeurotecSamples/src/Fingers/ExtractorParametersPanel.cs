/*
 * Lets the user edit the fingerprint extractor settings held by Tools and save them back. The
 * constructor fills four drop-down lists from static tables of value and label pairs. LoadSettings
 * then asks Tools to load the stored settings and copies Tools.Extractor into the controls through
 * private properties that each read or write one control. SaveSettings runs the other way: it
 * writes each property to the extractor, stores the duplicate-check flag on Tools, saves, and
 * reloads, so the panel shows what was kept. LoadDefaultSettings fills the controls from a fresh
 * extractor without saving, the two check boxes enable or disable their number boxes, and the
 * quality box is validated before focus can leave it.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

using Neurotec.Biometrics;

namespace Neurotec.Samples.Fingers
{
	public partial class ExtractorParametersPanel : UserControl, SettingsPanelInterface
	{
		#region Static variables

		/// <summary>
		/// Array of extractor types.
		/// </summary>
		static readonly Wrapper<uint>[] extractorModes = new Wrapper<uint>[]
		                                                      {
		                                                          new Wrapper<uint>(0, "General"),
		                                                          new Wrapper<uint>(900, "Atmel Finger Chip"),
		                                                          new Wrapper<uint>(811, "Authentec Aes2501B"),
		                                                          new Wrapper<uint>(810, "Authentec Aes4000"),
		                                                          new Wrapper<uint>(800, "Authentec AFS2"),
		                                                          new Wrapper<uint>(200, "BiometriKa FX2000"),
		                                                          new Wrapper<uint>(201, "BiometriKa FX3000"),
		                                                          new Wrapper<uint>(1000, "BMF BLP100"),
		                                                          new Wrapper<uint>(1300, "CrossMatch Verifier 300"),
		                                                          new Wrapper<uint>(100, "DigitalPersona U.are.U"),
		                                                          new Wrapper<uint>(1600, "Digent Izzix"),
		                                                          new Wrapper<uint>(1200, "Ethentica"),
		                                                          new Wrapper<uint>(1800, "Fujitsu MBF200"),
		                                                          new Wrapper<uint>(1900, "Futronic FS80"),
		                                                          new Wrapper<uint>(400, "Identix TouchView"),
		                                                          new Wrapper<uint>(700, "IdenticatorTechnology DF90"),
																  new Wrapper<uint>(401, "Identix DFR2090"),
		                                                          new Wrapper<uint>(300, "Keytronic SecureDesktop"),
		                                                          new Wrapper<uint>(2000, "LighTuning LTT-C500"),
		                                                          new Wrapper<uint>(1400, "Nitgen Fingkey Hamster"),
		                                                          new Wrapper<uint>(500, "PreciseBiometrics 100CS"),
		                                                          new Wrapper<uint>(1100, "Secugen Hamster"),
		                                                          new Wrapper<uint>(1700, "Startek FM200"),
		                                                          new Wrapper<uint>(1500, "Testech Bio-i"),
		                                                          new Wrapper<uint>(2100, "Tacoma CMOS"),
		                                                          new Wrapper<uint>(600, "Upek TouchChip")
		                                                      };

		/// <summary>
		/// Array of template sizes.
		/// </summary>
		static readonly Wrapper<NfeTemplateSize>[] extractorTemplateSizes = new Wrapper<NfeTemplateSize>[]
		                                                      {
		                                                          new Wrapper<NfeTemplateSize>(NfeTemplateSize.Small, "Small"),
		                                                          new Wrapper<NfeTemplateSize>(NfeTemplateSize.Large, "Large")
		                                                      };

		/// <summary>
		/// Array of extractor returned images.
		/// </summary>
		static readonly Wrapper<NfeReturnedImage>[] extractorReturnedImages = new Wrapper<NfeReturnedImage>[]
		                                                      {
		                                                          new Wrapper<NfeReturnedImage>(NfeReturnedImage.None, "None"),
		                                                          new Wrapper<NfeReturnedImage>(NfeReturnedImage.Binarized, "Binarized"),
		                                                          new Wrapper<NfeReturnedImage>(NfeReturnedImage.Skeletonized, "Skeletonized")
		                                                      };

		/// <summary>
		/// Ridge-count choices for cbRidgeCounts; as in the other tables, each entry pairs the
		/// value handed to the extractor with the text shown, and array order is the order of the
		/// drop-down list.
		/// </summary>
		static readonly Wrapper<NFRidgeCountsType>[] extractorRidgeCounts = new Wrapper<NFRidgeCountsType>[]
		                                                      {
		                                                          new Wrapper<NFRidgeCountsType>(NFRidgeCountsType.None, "None"),
																  new Wrapper<NFRidgeCountsType>(NFRidgeCountsType.FourNeighbors, "Four neighbors"),
		                                                          new Wrapper<NFRidgeCountsType>(NFRidgeCountsType.FourNeighborsWithIndexes, "Four neighbors with indexes"),
		                                                          new Wrapper<NFRidgeCountsType>(NFRidgeCountsType.EightNeighbors, "Eight neighbors"),
		                                                          new Wrapper<NFRidgeCountsType>(NFRidgeCountsType.EightNeighborsWithIndexes, "Eight neighbors with indexes")
		                                                      };

		#endregion

		/// <summary>
		/// InitializeComponent must run first so the combo boxes exist, and LoadSettings must run
		/// last, after every list is filled, because it selects items in those lists.
		/// </summary>
		public ExtractorParametersPanel()
		{
			InitializeComponent();

			// BeginUpdate and EndUpdate keep the list from redrawing after each Add while it is
			// being filled.
			cbMode.BeginUpdate();
			foreach (Wrapper<uint> item in extractorModes)
			{
				cbMode.Items.Add(item);
			}
			cbMode.EndUpdate();

			cbTemplateSize.BeginUpdate();
			foreach (Wrapper<NfeTemplateSize> item in extractorTemplateSizes)
			{
				cbTemplateSize.Items.Add(item);
			}
			cbTemplateSize.EndUpdate();

			cbReturnedImage.BeginUpdate();
			foreach (Wrapper<NfeReturnedImage> item in extractorReturnedImages)
			{
				cbReturnedImage.Items.Add(item);
			}
			cbReturnedImage.EndUpdate();

			cbRidgeCounts.BeginUpdate();
			foreach (Wrapper<NFRidgeCountsType> item in extractorRidgeCounts)
			{
				cbRidgeCounts.Items.Add(item);
			}
			cbRidgeCounts.EndUpdate();

			LoadSettings();
		}

		#region Private properties

		/// <summary>
		/// The getter casts the selected item to a Wrapper and returns its Value, so it needs an
		/// item to be selected; the setter assigns the bare value to SelectedItem. TemplateSize,
		/// ReturnedImage and RidgeCounts follow the same pattern.
		/// </summary>
		private uint TemplateExtractionMode
		{
			get
			{
				Wrapper<uint> wrapper = (Wrapper<uint>)cbMode.SelectedItem;
				return wrapper.Value;
			}
			set
			{
				cbMode.SelectedItem = value;
			}
		}

		private NfeTemplateSize TemplateSize
		{
			get
			{
				Wrapper<NfeTemplateSize> wrapper = (Wrapper<NfeTemplateSize>)cbTemplateSize.SelectedItem;
				return wrapper.Value;
			}
			set
			{
				cbTemplateSize.SelectedItem = value;
			}
		}

		private NfeReturnedImage ReturnedImage
		{
			get
			{
				Wrapper<NfeReturnedImage> wrapper = (Wrapper<NfeReturnedImage>)cbReturnedImage.SelectedItem;
				return wrapper.Value;
			}
			set
			{
				cbReturnedImage.SelectedItem = value;
			}
		}

		private bool UseMinimalMinutiaeCount
		{
			get
			{
				return chbMinimalMinutiaCount.Checked;
			}
			set
			{
				chbMinimalMinutiaCount.Checked = value;
			}
		}

		/// <summary>
		/// NumericUpDown works in decimal, so the getter converts to int; the designer sets the
		/// range to 0–255, and the setter throws if given a value outside that range.
		/// </summary>
		private int MinimalMinutiaeCount
		{
			get
			{
				return Convert.ToInt32(nudMinimalMinutiaCount.Value);
			}
			set
			{
				nudMinimalMinutiaCount.Value = value;
			}
		}

		/// <summary>
		/// Gets or sets whether the quality threshold should be used.
		/// </summary>
		private bool UseExtractorQualityThreshold
		{
			get
			{
				return chbUseQuality.Checked;
			}
			set
			{
				chbUseQuality.Checked = value;
			}
		}

		/// <summary>
		/// Gets or sets quality threshold.
		/// </summary>
		private byte ExtractorQualityThreshold
		{
			// Convert.ToByte rounds the decimal box value; the designer sets no limits on this
			// box, so it keeps the NumericUpDown default range of 0–100. Any exception thrown here
			// is what nudQualityThreshold_Validating turns into an error message.
			get
			{
				byte qualityThreshold = Convert.ToByte(nudQualityThreshold.Value);
				if ((qualityThreshold < 0) || (qualityThreshold > 100))
				{
					throw new Exception("Quality threshold should be between 0 and 100 %");
				}

				return qualityThreshold;
			}
			set
			{
				nudQualityThreshold.Value = value;
			}
		}

		private NFRidgeCountsType RidgeCounts
		{
			get
			{
				Wrapper<NFRidgeCountsType> wrapper = (Wrapper<NFRidgeCountsType>)cbRidgeCounts.SelectedItem;
				return wrapper.Value;
			}
			set
			{
				cbRidgeCounts.SelectedItem = value;
			}
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Keeps the count box usable only while the check box is ticked; this also runs when
		/// UpdateSettingsUsingExtractor changes the check state.
		/// </summary>
		private void chbMinimalMinutiaCount_CheckedChanged(object sender, EventArgs e)
		{
			nudMinimalMinutiaCount.Enabled = chbMinimalMinutiaCount.Checked;
		}

		/// <summary>
		/// Reads ExtractorQualityThreshold only to run its conversion and range check. On success
		/// the error icon is cleared; on failure the message is shown beside the control and
		/// e.Cancel keeps focus in the box.
		/// </summary>
		private void nudQualityThreshold_Validating(object sender, CancelEventArgs e)
		{
			try
			{
				byte threshold = ExtractorQualityThreshold;
				errorProvider.SetError((Control)sender, "");
			}
			catch (Exception ex)
			{
				errorProvider.SetError((Control)sender, ex.Message);
				e.Cancel = true;
			}
		}

		private void chbUseQuality_CheckedChanged(object sender, EventArgs e)
		{
			nudQualityThreshold.Enabled = chbUseQuality.Checked;
		}

		#endregion

		#region SettingsPanelInterface members

		/// <summary>
		/// Each setting is written in its own try block, so a value the extractor rejects shows an
		/// error and the remaining settings are still written. UseQuality is written before
		/// QualityThreshold.
		/// </summary>
		public void SaveSettings()
		{
			NFExtractor extractorSettings = Tools.Extractor;
			try
			{
				extractorSettings.UseQuality = UseExtractorQualityThreshold;
			}
			catch (Exception e)
			{
				Utilities.ShowError(e);
			}
			try
			{
				extractorSettings.QualityThreshold = ExtractorQualityThreshold;
			}
			catch (Exception e)
			{
				Utilities.ShowError(e);
			}

			try
			{
				extractorSettings.Mode = TemplateExtractionMode;
			}
			catch (Exception e)
			{
				Utilities.ShowError(e);
			}
			try
			{
				extractorSettings.TemplateSize = TemplateSize;
			}
			catch (Exception e)
			{
				Utilities.ShowError(e);
			}
			try
			{
				extractorSettings.ReturnedImage = ReturnedImage;
			}
			catch (Exception e)
			{
				Utilities.ShowError(e);
			}

			try
			{
				extractorSettings.ExtractedRidgeCounts = RidgeCounts;
			}
			catch (Exception e)
			{
				Utilities.ShowError(e);
			}

			// The extractor has no separate switch for the minimum count, so an unticked box is
			// saved as 0. For example, unticked with 10 in the box saves 0, and the reload at the
			// end then shows 0 with the box unticked.
			try
			{
				if (chbMinimalMinutiaCount.Checked)
				{
					extractorSettings.MinMinutiaCount = MinimalMinutiaeCount;
				}
				else
				{
					extractorSettings.MinMinutiaCount = 0;
				}
			}
			catch (Exception e)
			{
				Utilities.ShowError(e);
			}

			// The duplicate-check flag is kept on Tools, not on the extractor, and is set outside
			// the try blocks.
			Tools.CheckForDuplicatedFingerprintsDuringEnrollment = chbCheckForDuplicates.Checked;
			
			// After saving, LoadSettings reloads the stored settings so the controls show the
			// values that were kept, not only what the user entered.
			Tools.SaveExtractorSettings();
			LoadSettings();
		}

		public string DisplayName
		{
			get
			{
				return "Fingerprints";
			}
		}

		/// <summary>
		/// Copies every extractor value into the controls. The minimum-count check box is derived:
		/// it is ticked only when MinMinutiaCount is above 0, which matches SaveSettings storing an
		/// unticked box as 0.
		/// </summary>
		private void UpdateSettingsUsingExtractor(NFExtractor extractor)
		{
			TemplateSize = extractor.TemplateSize;
			ReturnedImage = extractor.ReturnedImage;
			TemplateExtractionMode = extractor.Mode;
			ExtractorQualityThreshold = extractor.QualityThreshold;
			UseExtractorQualityThreshold = extractor.UseQuality;
			MinimalMinutiaeCount = extractor.MinMinutiaCount;
			UseMinimalMinutiaeCount = extractor.MinMinutiaCount > 0;
			RidgeCounts = extractor.ExtractedRidgeCounts;
		}

		/// <summary>
		/// Tools.LoadExtractorSettings runs before Tools.Extractor is read, so the controls reflect
		/// the stored settings.
		/// </summary>
		public void LoadSettings()
		{
			Tools.LoadExtractorSettings();
			chbCheckForDuplicates.Checked = Tools.CheckForDuplicatedFingerprintsDuringEnrollment;
			NFExtractor extractor = Tools.Extractor;
			UpdateSettingsUsingExtractor(extractor);
		}

		/// <summary>
		/// A new NFExtractor supplies the built-in defaults and is disposed as soon as its values
		/// are copied. Tools.Extractor stays unchanged until SaveSettings runs, and duplicate
		/// checking defaults to on.
		/// </summary>
		public void LoadDefaultSettings()
		{
			using (NFExtractor extractor = new NFExtractor())
			{
				UpdateSettingsUsingExtractor(extractor);
			}
			chbCheckForDuplicates.Checked = true;
		}

		#endregion
	}
}
