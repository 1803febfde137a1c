namespace Neurotec.Samples.Fingers
{
	partial class ExtractorParametersPanel
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.cbMode = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.cbReturnedImage = new System.Windows.Forms.ComboBox();
			this.cbTemplateSize = new System.Windows.Forms.ComboBox();
			this.vfeReturnedImageLabel = new System.Windows.Forms.Label();
			this.vfeTemplateSizeLabel = new System.Windows.Forms.Label();
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.nudMinimalMinutiaCount = new System.Windows.Forms.NumericUpDown();
			this.chbMinimalMinutiaCount = new System.Windows.Forms.CheckBox();
			this.vfeQualityThresholdPercentLabel = new System.Windows.Forms.Label();
			this.nudQualityThreshold = new System.Windows.Forms.NumericUpDown();
			this.chbUseQuality = new System.Windows.Forms.CheckBox();
			this.label2 = new System.Windows.Forms.Label();
			this.cbRidgeCounts = new System.Windows.Forms.ComboBox();
			this.chbCheckForDuplicates = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMinimalMinutiaCount)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudQualityThreshold)).BeginInit();
			this.SuspendLayout();
			// 
			// cbMode
			// 
			this.cbMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbMode.FormattingEnabled = true;
			this.cbMode.Location = new System.Drawing.Point(137, 3);
			this.cbMode.Name = "cbMode";
			this.cbMode.Size = new System.Drawing.Size(147, 21);
			this.cbMode.TabIndex = 14;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(4, 6);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(127, 13);
			this.label1.TabIndex = 15;
			this.label1.Text = "Template extractor mode:";
			// 
			// cbReturnedImage
			// 
			this.cbReturnedImage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbReturnedImage.FormattingEnabled = true;
			this.cbReturnedImage.Location = new System.Drawing.Point(137, 57);
			this.cbReturnedImage.Name = "cbReturnedImage";
			this.cbReturnedImage.Size = new System.Drawing.Size(147, 21);
			this.cbReturnedImage.TabIndex = 20;
			// 
			// cbTemplateSize
			// 
			this.cbTemplateSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbTemplateSize.FormattingEnabled = true;
			this.cbTemplateSize.Location = new System.Drawing.Point(137, 30);
			this.cbTemplateSize.Name = "cbTemplateSize";
			this.cbTemplateSize.Size = new System.Drawing.Size(147, 21);
			this.cbTemplateSize.TabIndex = 19;
			// 
			// vfeReturnedImageLabel
			// 
			this.vfeReturnedImageLabel.AutoSize = true;
			this.vfeReturnedImageLabel.Location = new System.Drawing.Point(4, 60);
			this.vfeReturnedImageLabel.Name = "vfeReturnedImageLabel";
			this.vfeReturnedImageLabel.Size = new System.Drawing.Size(85, 13);
			this.vfeReturnedImageLabel.TabIndex = 22;
			this.vfeReturnedImageLabel.Text = "Returned &image:";
			// 
			// vfeTemplateSizeLabel
			// 
			this.vfeTemplateSizeLabel.AutoSize = true;
			this.vfeTemplateSizeLabel.Location = new System.Drawing.Point(4, 33);
			this.vfeTemplateSizeLabel.Name = "vfeTemplateSizeLabel";
			this.vfeTemplateSizeLabel.Size = new System.Drawing.Size(75, 13);
			this.vfeTemplateSizeLabel.TabIndex = 21;
			this.vfeTemplateSizeLabel.Text = "&Template size:";
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			// 
			// nudMinimalMinutiaCount
			// 
			this.nudMinimalMinutiaCount.Location = new System.Drawing.Point(137, 111);
			this.nudMinimalMinutiaCount.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
			this.nudMinimalMinutiaCount.Name = "nudMinimalMinutiaCount";
			this.nudMinimalMinutiaCount.Size = new System.Drawing.Size(58, 20);
			this.nudMinimalMinutiaCount.TabIndex = 24;
			this.nudMinimalMinutiaCount.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
			// 
			// chbMinimalMinutiaCount
			// 
			this.chbMinimalMinutiaCount.AutoSize = true;
			this.chbMinimalMinutiaCount.Checked = true;
			this.chbMinimalMinutiaCount.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chbMinimalMinutiaCount.Location = new System.Drawing.Point(7, 112);
			this.chbMinimalMinutiaCount.Name = "chbMinimalMinutiaCount";
			this.chbMinimalMinutiaCount.Size = new System.Drawing.Size(127, 17);
			this.chbMinimalMinutiaCount.TabIndex = 23;
			this.chbMinimalMinutiaCount.Text = "Mi&nimal minutia count";
			this.chbMinimalMinutiaCount.UseVisualStyleBackColor = true;
			this.chbMinimalMinutiaCount.CheckedChanged += new System.EventHandler(this.chbMinimalMinutiaCount_CheckedChanged);
			// 
			// vfeQualityThresholdPercentLabel
			// 
			this.vfeQualityThresholdPercentLabel.AutoSize = true;
			this.vfeQualityThresholdPercentLabel.Location = new System.Drawing.Point(201, 139);
			this.vfeQualityThresholdPercentLabel.Name = "vfeQualityThresholdPercentLabel";
			this.vfeQualityThresholdPercentLabel.Size = new System.Drawing.Size(15, 13);
			this.vfeQualityThresholdPercentLabel.TabIndex = 28;
			this.vfeQualityThresholdPercentLabel.Text = "%";
			// 
			// nudQualityThreshold
			// 
			this.nudQualityThreshold.Location = new System.Drawing.Point(137, 137);
			this.nudQualityThreshold.Name = "nudQualityThreshold";
			this.nudQualityThreshold.Size = new System.Drawing.Size(58, 20);
			this.nudQualityThreshold.TabIndex = 27;
			this.nudQualityThreshold.Validating += new System.ComponentModel.CancelEventHandler(this.nudQualityThreshold_Validating);
			// 
			// chbUseQuality
			// 
			this.chbUseQuality.AutoSize = true;
			this.chbUseQuality.Location = new System.Drawing.Point(7, 138);
			this.chbUseQuality.Name = "chbUseQuality";
			this.chbUseQuality.Size = new System.Drawing.Size(127, 17);
			this.chbUseQuality.TabIndex = 25;
			this.chbUseQuality.Text = "Use quality threshold:";
			this.chbUseQuality.UseVisualStyleBackColor = true;
			this.chbUseQuality.CheckedChanged += new System.EventHandler(this.chbUseQuality_CheckedChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(4, 87);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(73, 13);
			this.label2.TabIndex = 29;
			this.label2.Text = "Ridge counts:";
			// 
			// cbRidgeCounts
			// 
			this.cbRidgeCounts.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbRidgeCounts.FormattingEnabled = true;
			this.cbRidgeCounts.Location = new System.Drawing.Point(137, 84);
			this.cbRidgeCounts.Name = "cbRidgeCounts";
			this.cbRidgeCounts.Size = new System.Drawing.Size(147, 21);
			this.cbRidgeCounts.TabIndex = 30;
			// 
			// chbCheckForDuplicates
			// 
			this.chbCheckForDuplicates.AutoSize = true;
			this.chbCheckForDuplicates.Location = new System.Drawing.Point(7, 162);
			this.chbCheckForDuplicates.Name = "chbCheckForDuplicates";
			this.chbCheckForDuplicates.Size = new System.Drawing.Size(261, 17);
			this.chbCheckForDuplicates.TabIndex = 31;
			this.chbCheckForDuplicates.Text = "Check for duplicated fingerprints during enrollment";
			this.chbCheckForDuplicates.UseVisualStyleBackColor = true;
			// 
			// ExtractorParametersPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.chbCheckForDuplicates);
			this.Controls.Add(this.cbRidgeCounts);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.vfeQualityThresholdPercentLabel);
			this.Controls.Add(this.nudQualityThreshold);
			this.Controls.Add(this.chbUseQuality);
			this.Controls.Add(this.nudMinimalMinutiaCount);
			this.Controls.Add(this.chbMinimalMinutiaCount);
			this.Controls.Add(this.vfeReturnedImageLabel);
			this.Controls.Add(this.vfeTemplateSizeLabel);
			this.Controls.Add(this.cbReturnedImage);
			this.Controls.Add(this.cbTemplateSize);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.cbMode);
			this.Name = "ExtractorParametersPanel";
			this.Size = new System.Drawing.Size(297, 192);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMinimalMinutiaCount)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudQualityThreshold)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.ComboBox cbMode;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox cbReturnedImage;
		private System.Windows.Forms.ComboBox cbTemplateSize;
		private System.Windows.Forms.Label vfeReturnedImageLabel;
		private System.Windows.Forms.Label vfeTemplateSizeLabel;
		private System.Windows.Forms.ErrorProvider errorProvider;
		private System.Windows.Forms.NumericUpDown nudMinimalMinutiaCount;
		private System.Windows.Forms.CheckBox chbMinimalMinutiaCount;
		private System.Windows.Forms.Label vfeQualityThresholdPercentLabel;
		private System.Windows.Forms.NumericUpDown nudQualityThreshold;
		private System.Windows.Forms.CheckBox chbUseQuality;
		private System.Windows.Forms.ComboBox cbRidgeCounts;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.CheckBox chbCheckForDuplicates;
	}
}
