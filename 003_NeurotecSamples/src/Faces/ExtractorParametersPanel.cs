/*
 * Lets operators view and change the face extraction settings of the shared extractor held by
 * Tools. It also handles template sizes and a detect-all-features flag, which Tools stores
 * separately. The constructor builds the controls, fills both template size lists and then loads
 * current values, so the lists must be filled before LoadSettings runs. Typed private properties
 * sit between the controls and the extractor, converting decimal values and, for some fields,
 * checking ranges; the Validating handlers reuse those checks. SaveSettings writes every value
 * back and reloads, while LoadDefaultSettings only fills the controls from a fresh extractor and
 * saves nothing.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Neurotec.Biometrics;

namespace Neurotec.Samples.Faces
{
	/// <summary>
	/// Implements SettingsPanelInterface so a host can call LoadSettings, SaveSettings and
	/// LoadDefaultSettings and show DisplayName.
	/// </summary>
	public class ExtractorParametersPanel : UserControl, SettingsPanelInterface
	{
		#region Private fields

		/// <summary>
		/// The same four wrapper instances are added to both combos; each pairs a template size
		/// with the text shown in the list.
		/// </summary>
		private static readonly Wrapper<NleTemplateSize>[] templateSizes = new Wrapper<NleTemplateSize>[] { new Wrapper<NleTemplateSize>(NleTemplateSize.Small, "Small"), new Wrapper<NleTemplateSize>(NleTemplateSize.Compact, "Compact"), new Wrapper<NleTemplateSize>(NleTemplateSize.Medium, "Medium"), new Wrapper<NleTemplateSize>(NleTemplateSize.Large, "Large") };

		/// <summary>
		/// Owns errorProvider and toolTip, which are created with it, and is disposed in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.ComboBox cbIdentificationTemplateSize;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.ComboBox cbEnrollTemplateSize;
		private System.Windows.Forms.NumericUpDown nudMaxRollAngleDeviation;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.NumericUpDown nudMaxIOD;
		private System.Windows.Forms.NumericUpDown nudMinIOD;
		private System.Windows.Forms.NumericUpDown nudFaceQualityThreshold;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label3;
		/// <summary>
		/// Shows the exception message of a failed range check beside the control being validated.
		/// </summary>
		private System.Windows.Forms.ErrorProvider errorProvider;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.CheckBox chbFavorLargestFace;
		private System.Windows.Forms.CheckBox chbUseLivenessCheck;
		private System.Windows.Forms.NumericUpDown nudLivenessThreshold;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.NumericUpDown nudLiveEnrollFrameCount;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.NumericUpDown nudFaceConfidenceThreshold;
		private System.Windows.Forms.NumericUpDown nudYaw;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.CheckBox chbDetectAllFeatures;

		#endregion

		#region Public constructors

		public ExtractorParametersPanel()
		{
			InitializeComponent();
			// Filling both lists before LoadSettings gives each combo a selected item, so the
			// template size getters never cast a null selection.
			fillTemplateSizes(cbEnrollTemplateSize);
			fillTemplateSizes(cbIdentificationTemplateSize);
			LoadSettings();
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Selecting index 0 (Small) means SelectedItem is set even before settings load; calling
		/// this twice on one combo adds the four entries again.
		/// </summary>
		public void fillTemplateSizes(ComboBox combo)
		{
			combo.Items.AddRange(templateSizes);
			combo.SelectedIndex = 0;
		}

		#endregion

		#region Properties

		private double FaceConfidenceThreshold
		{
			get
			{
				// The decimal value is converted and checked against 0 to 100; the thrown message
				// is what ShowError displays when SaveSettings reads this property.
				double result = Convert.ToDouble(nudFaceConfidenceThreshold.Value);
				if (result < 0 || result > 100)
				{
					throw new Exception("Invalid value for 'Face confidence threshold', you have to specify a number between 0.0 and 100.0!");
				}
				return result;
			}
			set
			{
				nudFaceConfidenceThreshold.Value = Convert.ToDecimal(value);
			}
		}

		private byte FaceQualityThreshold
		{
			get
			{
				// Convert.ToByte throws for values outside 0 to 255; the control's range is 0 to
				// 255, so values taken from the control fit.
				return Convert.ToByte(nudFaceQualityThreshold.Value);
			}
			set
			{
				nudFaceQualityThreshold.Value = value;
			}
		}

		private int MinimalIOD
		{
			get
			{
				// The 40 to 32768 check matches the control's Minimum and Maximum, so the control
				// itself already keeps values such as 35 out.
				int result = Convert.ToInt32(nudMinIOD.Value);
				if (result < 40 || result > 32768)
				{
					throw new Exception("Invalid value for 'MinimalIOD', you have to specify a number between 40 and 32768!");
				}
				return result;
			}
			set
			{
				// NumericUpDown throws ArgumentOutOfRangeException for a value outside 40 to
				// 32768, which would stop LoadSettings at this step.
				nudMinIOD.Value = value;
			}
		}

		private int MaximalIOD
		{
			get
			{
				int result = Convert.ToInt32(nudMaxIOD.Value);
				if (result < 40 || result > 32768)
				{
					throw new Exception("Invalid value for 'MaximalIOD', you have to specify a number between 40 and 32768!");
				}
				return result;
			}
			set
			{
				nudMaxIOD.Value = value;
			}
		}

		private short MaxRollAngleDeviation
		{
			get
			{
				// The 0 to 180 check matches the control's range of 0 to 180.
				short result = Convert.ToInt16(nudMaxRollAngleDeviation.Value);
				if (result < 0 || result > 180)
				{
					throw new Exception("Invalid value for 'Max roll angle deviation', you have to specify a number between 0 and 180!");
				}
				return result;
			}
			set
			{
				nudMaxRollAngleDeviation.Value = value;
			}
		}

		private NleTemplateSize EnrollTemplateSize
		{
			get
			{
				// SelectedItem holds a wrapper from templateSizes; with no selection the cast
				// yields null and reading Value throws.
				Wrapper<NleTemplateSize> item = (Wrapper<NleTemplateSize>)cbEnrollTemplateSize.SelectedItem;
				return item.Value;
			}
			set
			{
				cbEnrollTemplateSize.SelectedItem = value;
			}
		}

		private NleTemplateSize IdentificationTemplateSize
		{
			get
			{
				Wrapper<NleTemplateSize> item = (Wrapper<NleTemplateSize>)cbIdentificationTemplateSize.SelectedItem;
				return item.Value;
			}
			set
			{
				cbIdentificationTemplateSize.SelectedItem = value;
			}
		}

		private int LiveEnrolFrameCount
		{
			get
			{
				// The control limits this to 1 to 255; there is no further check.
				return Convert.ToInt32(nudLiveEnrollFrameCount.Value);
			}
			set
			{
				nudLiveEnrollFrameCount.Value = value;
			}
		}

		private short MaxYawAngleDeviation
		{
			get
			{
				// The control limits yaw to 0 to 90, and no Validating handler is attached.
				return Convert.ToInt16(nudYaw.Value);
			}
			set
			{
				nudYaw.Value = value;
			}
		}
		#endregion

		#region Private methods

		private void nudMinIOD_Validating(object sender, CancelEventArgs e)
		{
			try
			{
				int minimalIOD = MinimalIOD;
				errorProvider.SetError((Control)sender, "");
			}
			catch (Exception ex)
			{
				errorProvider.SetError((Control)sender, ex.Message);
				e.Cancel = true;
			}
		}

		private void nudMaxIOD_Validating(object sender, CancelEventArgs e)
		{
			try
			{
				int maximalIOD = MaximalIOD;
				errorProvider.SetError((Control)sender, "");
			}
			catch (Exception ex)
			{
				errorProvider.SetError((Control)sender, ex.Message);
				e.Cancel = true;
			}
		}

		private void nudFaceQualityThreshold_Validating(object sender, CancelEventArgs e)
		{
			try
			{
				// Reading the property runs its check. A failure marks the control and cancels,
				// keeping focus there until the value is valid; success clears the mark with an
				// empty message.
				byte faceQualityThreshold = FaceQualityThreshold;
				errorProvider.SetError((Control)sender, "");
			}
			catch (Exception ex)
			{
				errorProvider.SetError((Control)sender, ex.Message);
				e.Cancel = true;
			}
		}

		private void nudMaxRollAngleDeviation_Validating(object sender, CancelEventArgs e)
		{
			try
			{
				// Same pattern as the quality handler, using the 0 to 180 check.
				short maxRollAngleDeviation = MaxRollAngleDeviation;
				errorProvider.SetError((Control)sender, "");
			}
			catch (Exception ex)
			{
				errorProvider.SetError((Control)sender, ex.Message);
				e.Cancel = true;
			}
		}
		#endregion

		#region SettingsPanelInterface Members

		public void SaveSettings()
		{
			// Each value goes in its own try so a rejected one is reported and the rest are still
			// written; for example, a failing MinIod still leaves MaxIod and the later values
			// applied.
			NLExtractor extractor = Tools.Extractor;
			try
			{
				extractor.FaceConfidenceThreshold = this.FaceConfidenceThreshold;
			}
			catch (Exception ex)
			{
				Utilities.ShowError(ex);
			}
			try
			{
				extractor.FaceQualityThreshold = this.FaceQualityThreshold;
			}
			catch (Exception ex)
			{
				Utilities.ShowError(ex);
			}
			try
			{
				extractor.MinIod = this.MinimalIOD;
			}
			catch (Exception ex)
			{
				Utilities.ShowError(ex);
			}
			try
			{
				extractor.MaxIod = this.MaximalIOD;
			}
			catch (Exception ex)
			{
				Utilities.ShowError(ex);
			}
			try
			{
				extractor.MaxRollAngleDeviation = this.MaxRollAngleDeviation;
			}
			catch (Exception ex)
			{
				Utilities.ShowError(ex);
			}
			try
			{
				extractor.FavorLargestFace = this.chbFavorLargestFace.Checked;
			}
			catch (Exception ex)
			{
				Utilities.ShowError(ex);
			}

			try
			{
				// Liveness threshold has no wrapper property and goes straight from the control as
				// a double.
				extractor.LivenessThreshold = Convert.ToDouble(this.nudLivenessThreshold.Value);
			}
			catch (Exception ex)
			{
				Utilities.ShowError(ex);
			}
			try
			{
				extractor.UseLivenessCheck = this.chbUseLivenessCheck.Checked;
			}
			catch (Exception ex)
			{
				Utilities.ShowError(ex);
			}
			try {
				extractor.MaxYawAngleDeviation = this.MaxYawAngleDeviation;
			} catch (Exception e) {
				Utilities.ShowError(e);
			}
			try {
				extractor.MaxStreamDurationInFrames = LiveEnrolFrameCount;
			} catch (Exception e) {
				Utilities.ShowError(e);
			}
			// Template sizes and the detect-all flag are handed to Tools rather than the
			// extractor; this call has no try, so an exception here skips the reload.
			Tools.SaveExtractorSettings(EnrollTemplateSize, IdentificationTemplateSize, chbDetectAllFeatures.Checked);
			// Reloading shows what the extractor and Tools now hold, so a value that failed above
			// reverts in its control to the stored one.
			LoadSettings();
		}

		public string DisplayName
		{
			get { return "Faces"; }
		}

		public void LoadSettings()
		{
			NleTemplateSize enrollTemplateSize, identificationTemplateSize;
			bool detectAllFeatures;
			// Template sizes and the feature flag come from Tools, the rest from the shared
			// extractor; an out-of-range value throws in a setter and stops the remaining
			// assignments.
			Tools.LoadExtractorSettings(out enrollTemplateSize, out identificationTemplateSize, out detectAllFeatures);

			NLExtractor extractor = Tools.Extractor;
			FaceConfidenceThreshold = extractor.FaceConfidenceThreshold;
			this.FaceQualityThreshold = extractor.FaceQualityThreshold;
			this.MinimalIOD = extractor.MinIod;
			this.MaximalIOD = extractor.MaxIod;
			this.MaxRollAngleDeviation = extractor.MaxRollAngleDeviation;
			this.EnrollTemplateSize = enrollTemplateSize;
			this.IdentificationTemplateSize = identificationTemplateSize;
			chbFavorLargestFace.Checked = extractor.FavorLargestFace;
			chbUseLivenessCheck.Checked = extractor.UseLivenessCheck;
			nudLivenessThreshold.Value = Convert.ToDecimal(extractor.LivenessThreshold);
			LiveEnrolFrameCount = extractor.MaxStreamDurationInFrames;
			MaxYawAngleDeviation = extractor.MaxYawAngleDeviation;
			chbDetectAllFeatures.Checked = detectAllFeatures;
		}

		public void LoadDefaultSettings()
		{
			// A new extractor supplies the default values and is disposed at the end of the block;
			// the shared extractor is untouched until SaveSettings.
			using (NLExtractor defaultExtractor = new NLExtractor())
			{
				FaceConfidenceThreshold = defaultExtractor.FaceConfidenceThreshold;
				this.FaceQualityThreshold = defaultExtractor.FaceQualityThreshold;
				this.MinimalIOD = defaultExtractor.MinIod;
				this.MaximalIOD = defaultExtractor.MaxIod;
				this.MaxRollAngleDeviation = defaultExtractor.MaxRollAngleDeviation;
				chbFavorLargestFace.Checked = defaultExtractor.FavorLargestFace;
				chbUseLivenessCheck.Checked = defaultExtractor.UseLivenessCheck;
				nudLivenessThreshold.Value = Convert.ToDecimal(defaultExtractor.LivenessThreshold);
				// Template size defaults come from the mode rather than the extractor: Small in
				// accelerator mode, Large otherwise.
				if (WizardData.AcceleratorMode) {
					EnrollTemplateSize = NleTemplateSize.Small;
					IdentificationTemplateSize = NleTemplateSize.Small;
				} else {
					EnrollTemplateSize = NleTemplateSize.Large;
					IdentificationTemplateSize = NleTemplateSize.Large;
				}
				LiveEnrolFrameCount = defaultExtractor.MaxStreamDurationInFrames;
				MaxYawAngleDeviation = defaultExtractor.MaxYawAngleDeviation;
				chbDetectAllFeatures.Checked = true;
			}
		}
		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Disposing components releases errorProvider and toolTip, which InitializeComponent
		/// created with it.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates the controls, sets the NumericUpDown ranges the properties rely on, and attaches
		/// Validating handlers for minimal and maximal IOD, quality and roll; the liveness, yaw and
		/// frame count controls have none.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.label8 = new System.Windows.Forms.Label();
			this.cbIdentificationTemplateSize = new System.Windows.Forms.ComboBox();
			this.label7 = new System.Windows.Forms.Label();
			this.cbEnrollTemplateSize = new System.Windows.Forms.ComboBox();
			this.nudMaxRollAngleDeviation = new System.Windows.Forms.NumericUpDown();
			this.label6 = new System.Windows.Forms.Label();
			this.nudMaxIOD = new System.Windows.Forms.NumericUpDown();
			this.nudMinIOD = new System.Windows.Forms.NumericUpDown();
			this.nudFaceQualityThreshold = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.chbFavorLargestFace = new System.Windows.Forms.CheckBox();
			this.chbUseLivenessCheck = new System.Windows.Forms.CheckBox();
			this.nudLivenessThreshold = new System.Windows.Forms.NumericUpDown();
			this.label9 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.nudLiveEnrollFrameCount = new System.Windows.Forms.NumericUpDown();
			this.nudFaceConfidenceThreshold = new System.Windows.Forms.NumericUpDown();
			this.nudYaw = new System.Windows.Forms.NumericUpDown();
			this.label11 = new System.Windows.Forms.Label();
			this.chbDetectAllFeatures = new System.Windows.Forms.CheckBox();
			this.label12 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.nudMaxRollAngleDeviation)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMaxIOD)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMinIOD)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudFaceQualityThreshold)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudLivenessThreshold)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudLiveEnrollFrameCount)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudFaceConfidenceThreshold)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudYaw)).BeginInit();
			this.SuspendLayout();
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(14, 212);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(173, 16);
			this.label8.TabIndex = 29;
			this.label8.Text = "Template size (for identification):";
			this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cbIdentificationTemplateSize
			// 
			this.cbIdentificationTemplateSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbIdentificationTemplateSize.FormattingEnabled = true;
			this.cbIdentificationTemplateSize.Location = new System.Drawing.Point(193, 211);
			this.cbIdentificationTemplateSize.Name = "cbIdentificationTemplateSize";
			this.cbIdentificationTemplateSize.Size = new System.Drawing.Size(121, 21);
			this.cbIdentificationTemplateSize.TabIndex = 28;
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(17, 185);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(170, 16);
			this.label7.TabIndex = 27;
			this.label7.Text = "Template size (for enroll):";
			this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cbEnrollTemplateSize
			// 
			this.cbEnrollTemplateSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbEnrollTemplateSize.FormattingEnabled = true;
			this.cbEnrollTemplateSize.Location = new System.Drawing.Point(193, 184);
			this.cbEnrollTemplateSize.Name = "cbEnrollTemplateSize";
			this.cbEnrollTemplateSize.Size = new System.Drawing.Size(121, 21);
			this.cbEnrollTemplateSize.TabIndex = 26;
			// 
			// nudMaxRollAngleDeviation
			// 
			this.nudMaxRollAngleDeviation.Location = new System.Drawing.Point(193, 138);
			this.nudMaxRollAngleDeviation.Maximum = new decimal(new int[] { 180, 0, 0, 0 });
			this.nudMaxRollAngleDeviation.Name = "nudMaxRollAngleDeviation";
			this.nudMaxRollAngleDeviation.Size = new System.Drawing.Size(56, 20);
			this.nudMaxRollAngleDeviation.TabIndex = 25;
			this.nudMaxRollAngleDeviation.Validating += new System.ComponentModel.CancelEventHandler(this.nudMaxRollAngleDeviation_Validating);
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(11, 140);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(176, 16);
			this.label6.TabIndex = 24;
			this.label6.Text = "Max roll angle deviation:";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// nudMaxIOD
			// 
			this.nudMaxIOD.Location = new System.Drawing.Point(193, 60);
			this.nudMaxIOD.Maximum = new decimal(new int[] { 32768, 0, 0, 0 });
			this.nudMaxIOD.Minimum = new decimal(new int[] { 40, 0, 0, 0 });
			this.nudMaxIOD.Name = "nudMaxIOD";
			this.nudMaxIOD.Size = new System.Drawing.Size(56, 20);
			this.nudMaxIOD.TabIndex = 20;
			this.nudMaxIOD.Value = new decimal(new int[] { 40, 0, 0, 0 });
			this.nudMaxIOD.Validating += new System.ComponentModel.CancelEventHandler(this.nudMaxIOD_Validating);
			// 
			// nudMinIOD
			// 
			this.nudMinIOD.Location = new System.Drawing.Point(193, 36);
			this.nudMinIOD.Maximum = new decimal(new int[] { 32768, 0, 0, 0 });
			this.nudMinIOD.Minimum = new decimal(new int[] { 40, 0, 0, 0 });
			this.nudMinIOD.Name = "nudMinIOD";
			this.nudMinIOD.Size = new System.Drawing.Size(56, 20);
			this.nudMinIOD.TabIndex = 18;
			this.nudMinIOD.Value = new decimal(new int[] { 40, 0, 0, 0 });
			this.nudMinIOD.Validating += new System.ComponentModel.CancelEventHandler(this.nudMinIOD_Validating);
			// 
			// nudFaceQualityThreshold
			// 
			this.nudFaceQualityThreshold.Location = new System.Drawing.Point(193, 112);
			this.nudFaceQualityThreshold.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
			this.nudFaceQualityThreshold.Name = "nudFaceQualityThreshold";
			this.nudFaceQualityThreshold.Size = new System.Drawing.Size(56, 20);
			this.nudFaceQualityThreshold.TabIndex = 23;
			this.nudFaceQualityThreshold.Validating += new System.ComponentModel.CancelEventHandler(this.nudFaceQualityThreshold_Validating);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(3, 10);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(184, 16);
			this.label1.TabIndex = 15;
			this.label1.Text = "Face confidence threshold:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(118, 83);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(131, 16);
			this.label5.TabIndex = 21;
			this.label5.Text = "* - Inter ocular distance";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(17, 112);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(170, 16);
			this.label2.TabIndex = 22;
			this.label2.Text = "Face quality threshold:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(3, 60);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(184, 16);
			this.label4.TabIndex = 19;
			this.label4.Text = "Maximal IOD*:";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(3, 38);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(184, 16);
			this.label3.TabIndex = 17;
			this.label3.Text = "Minimal IOD*:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			// 
			// toolTip
			// 
			this.toolTip.IsBalloon = true;
			// 
			// chbFavorLargestFace
			// 
			this.chbFavorLargestFace.AutoSize = true;
			this.chbFavorLargestFace.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.chbFavorLargestFace.Location = new System.Drawing.Point(96, 238);
			this.chbFavorLargestFace.Name = "chbFavorLargestFace";
			this.chbFavorLargestFace.Size = new System.Drawing.Size(111, 17);
			this.chbFavorLargestFace.TabIndex = 30;
			this.chbFavorLargestFace.Text = "Favor largest face";
			this.chbFavorLargestFace.UseVisualStyleBackColor = true;
			// 
			// chbUseLivenessCheck
			// 
			this.chbUseLivenessCheck.AutoSize = true;
			this.chbUseLivenessCheck.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.chbUseLivenessCheck.Location = new System.Drawing.Point(88, 261);
			this.chbUseLivenessCheck.Name = "chbUseLivenessCheck";
			this.chbUseLivenessCheck.Size = new System.Drawing.Size(119, 17);
			this.chbUseLivenessCheck.TabIndex = 31;
			this.chbUseLivenessCheck.Text = "Use liveness check";
			this.chbUseLivenessCheck.UseVisualStyleBackColor = true;
			// 
			// nudLivenessThreshold
			// 
			this.nudLivenessThreshold.Location = new System.Drawing.Point(193, 285);
			this.nudLivenessThreshold.Name = "nudLivenessThreshold";
			this.nudLivenessThreshold.Size = new System.Drawing.Size(120, 20);
			this.nudLivenessThreshold.TabIndex = 32;
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(92, 287);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(95, 13);
			this.label9.TabIndex = 33;
			this.label9.Text = "Liveness threshold";
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(28, 313);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(159, 13);
			this.label10.TabIndex = 34;
			this.label10.Text = "Live enrollment max frame count";
			// 
			// nudLiveEnrollFrameCount
			// 
			this.nudLiveEnrollFrameCount.Location = new System.Drawing.Point(193, 311);
			this.nudLiveEnrollFrameCount.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
			this.nudLiveEnrollFrameCount.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.nudLiveEnrollFrameCount.Name = "nudLiveEnrollFrameCount";
			this.nudLiveEnrollFrameCount.Size = new System.Drawing.Size(120, 20);
			this.nudLiveEnrollFrameCount.TabIndex = 35;
			this.nudLiveEnrollFrameCount.Value = new decimal(new int[] { 1, 0, 0, 0 });
			// 
			// nudFaceConfidenceThreshold
			// 
			this.nudFaceConfidenceThreshold.Location = new System.Drawing.Point(194, 10);
			this.nudFaceConfidenceThreshold.Name = "nudFaceConfidenceThreshold";
			this.nudFaceConfidenceThreshold.Size = new System.Drawing.Size(55, 20);
			this.nudFaceConfidenceThreshold.TabIndex = 36;
			// 
			// nudYaw
			// 
			this.nudYaw.Location = new System.Drawing.Point(193, 163);
			this.nudYaw.Maximum = new decimal(new int[] { 90, 0, 0, 0 });
			this.nudYaw.Name = "nudYaw";
			this.nudYaw.Size = new System.Drawing.Size(56, 20);
			this.nudYaw.TabIndex = 38;
			// 
			// label11
			// 
			this.label11.Location = new System.Drawing.Point(11, 163);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(176, 16);
			this.label11.TabIndex = 37;
			this.label11.Text = "Max yaw angle deviation:";
			this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// chbDetectAllFeatures
			// 
			this.chbDetectAllFeatures.AutoSize = true;
			this.chbDetectAllFeatures.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.chbDetectAllFeatures.Checked = true;
			this.chbDetectAllFeatures.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chbDetectAllFeatures.Location = new System.Drawing.Point(192, 337);
			this.chbDetectAllFeatures.Name = "chbDetectAllFeatures";
			this.chbDetectAllFeatures.Size = new System.Drawing.Size(15, 14);
			this.chbDetectAllFeatures.TabIndex = 39;
			this.chbDetectAllFeatures.UseVisualStyleBackColor = true;
			// 
			// label12
			// 
			this.label12.Location = new System.Drawing.Point(29, 337);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(158, 29);
			this.label12.TabIndex = 40;
			this.label12.Text = "Detect all facial features when extracting from file";
			// 
			// ExtractorParametersPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.label12);
			this.Controls.Add(this.chbDetectAllFeatures);
			this.Controls.Add(this.nudYaw);
			this.Controls.Add(this.label11);
			this.Controls.Add(this.nudFaceConfidenceThreshold);
			this.Controls.Add(this.nudLiveEnrollFrameCount);
			this.Controls.Add(this.label10);
			this.Controls.Add(this.label9);
			this.Controls.Add(this.nudLivenessThreshold);
			this.Controls.Add(this.chbUseLivenessCheck);
			this.Controls.Add(this.chbFavorLargestFace);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.cbIdentificationTemplateSize);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.cbEnrollTemplateSize);
			this.Controls.Add(this.nudMaxRollAngleDeviation);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.nudMaxIOD);
			this.Controls.Add(this.nudMinIOD);
			this.Controls.Add(this.nudFaceQualityThreshold);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Name = "ExtractorParametersPanel";
			this.Size = new System.Drawing.Size(325, 371);
			((System.ComponentModel.ISupportInitialize)(this.nudMaxRollAngleDeviation)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMaxIOD)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMinIOD)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudFaceQualityThreshold)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudLivenessThreshold)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudLiveEnrollFrameCount)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudFaceConfidenceThreshold)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudYaw)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
