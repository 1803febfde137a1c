namespace Neurotec.Samples
{
	partial class SelectModalityPage
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.gbBiometrics = new System.Windows.Forms.GroupBox();
			this.rbStandards = new System.Windows.Forms.RadioButton();
			this.gbTemplateType = new System.Windows.Forms.GroupBox();
			this.rbFCRecordIso = new System.Windows.Forms.RadioButton();
			this.rbIIRecordIso = new System.Windows.Forms.RadioButton();
			this.rbFIRecordIso = new System.Windows.Forms.RadioButton();
			this.rbFMRecordIso = new System.Windows.Forms.RadioButton();
			this.rbANTemplate = new System.Windows.Forms.RadioButton();
			this.rbIIRecordAnsi = new System.Windows.Forms.RadioButton();
			this.rbFMRecordAnsi = new System.Windows.Forms.RadioButton();
			this.rbFCRecordAnsi = new System.Windows.Forms.RadioButton();
			this.rbFIRecordAnsi = new System.Windows.Forms.RadioButton();
			this.chbVoice = new System.Windows.Forms.CheckBox();
			this.chbPalms = new System.Windows.Forms.CheckBox();
			this.chbIrises = new System.Windows.Forms.CheckBox();
			this.chbFaces = new System.Windows.Forms.CheckBox();
			this.chbFingerprints = new System.Windows.Forms.CheckBox();
			this.rBtnLoad = new System.Windows.Forms.RadioButton();
			this.rBtnEnrollNew = new System.Windows.Forms.RadioButton();
			this.openTemplateDialog = new System.Windows.Forms.OpenFileDialog();
			this.gbBiometrics.SuspendLayout();
			this.gbTemplateType.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbBiometrics
			// 
			this.gbBiometrics.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.gbBiometrics.Controls.Add(this.rbStandards);
			this.gbBiometrics.Controls.Add(this.gbTemplateType);
			this.gbBiometrics.Controls.Add(this.chbVoice);
			this.gbBiometrics.Controls.Add(this.chbPalms);
			this.gbBiometrics.Controls.Add(this.chbIrises);
			this.gbBiometrics.Controls.Add(this.chbFaces);
			this.gbBiometrics.Controls.Add(this.chbFingerprints);
			this.gbBiometrics.Controls.Add(this.rBtnLoad);
			this.gbBiometrics.Controls.Add(this.rBtnEnrollNew);
			this.gbBiometrics.Location = new System.Drawing.Point(3, 3);
			this.gbBiometrics.Name = "gbBiometrics";
			this.gbBiometrics.Size = new System.Drawing.Size(372, 419);
			this.gbBiometrics.TabIndex = 11;
			this.gbBiometrics.TabStop = false;
			this.gbBiometrics.Text = "Biometrics types";
			// 
			// rbStandards
			// 
			this.rbStandards.AutoSize = true;
			this.rbStandards.Location = new System.Drawing.Point(6, 181);
			this.rbStandards.Name = "rbStandards";
			this.rbStandards.Size = new System.Drawing.Size(225, 17);
			this.rbStandards.TabIndex = 13;
			this.rbStandards.TabStop = true;
			this.rbStandards.Text = "Load biometric standards template from file";
			this.rbStandards.UseVisualStyleBackColor = true;
			this.rbStandards.CheckedChanged += new System.EventHandler(this.RadioButtonCheckedChanged);
			// 
			// gbTemplateType
			// 
			this.gbTemplateType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.gbTemplateType.Controls.Add(this.rbFCRecordIso);
			this.gbTemplateType.Controls.Add(this.rbIIRecordIso);
			this.gbTemplateType.Controls.Add(this.rbFIRecordIso);
			this.gbTemplateType.Controls.Add(this.rbFMRecordIso);
			this.gbTemplateType.Controls.Add(this.rbANTemplate);
			this.gbTemplateType.Controls.Add(this.rbIIRecordAnsi);
			this.gbTemplateType.Controls.Add(this.rbFMRecordAnsi);
			this.gbTemplateType.Controls.Add(this.rbFCRecordAnsi);
			this.gbTemplateType.Controls.Add(this.rbFIRecordAnsi);
			this.gbTemplateType.Enabled = false;
			this.gbTemplateType.Location = new System.Drawing.Point(17, 194);
			this.gbTemplateType.Name = "gbTemplateType";
			this.gbTemplateType.Size = new System.Drawing.Size(350, 219);
			this.gbTemplateType.TabIndex = 13;
			this.gbTemplateType.TabStop = false;
			// 
			// rbFCRecordIso
			// 
			this.rbFCRecordIso.AutoSize = true;
			this.rbFCRecordIso.Location = new System.Drawing.Point(5, 147);
			this.rbFCRecordIso.Name = "rbFCRecordIso";
			this.rbFCRecordIso.Size = new System.Drawing.Size(191, 17);
			this.rbFCRecordIso.TabIndex = 16;
			this.rbFCRecordIso.Text = "ISO/IEC 19794-5:2005 (FCRecord)";
			this.rbFCRecordIso.UseVisualStyleBackColor = true;
			// 
			// rbIIRecordIso
			// 
			this.rbIIRecordIso.AutoSize = true;
			this.rbIIRecordIso.Location = new System.Drawing.Point(5, 193);
			this.rbIIRecordIso.Name = "rbIIRecordIso";
			this.rbIIRecordIso.Size = new System.Drawing.Size(184, 17);
			this.rbIIRecordIso.TabIndex = 15;
			this.rbIIRecordIso.Text = "ISO/IEC 19794-6:2005 (IIRecord)";
			this.rbIIRecordIso.UseVisualStyleBackColor = true;
			// 
			// rbFIRecordIso
			// 
			this.rbFIRecordIso.AutoSize = true;
			this.rbFIRecordIso.Location = new System.Drawing.Point(5, 101);
			this.rbFIRecordIso.Name = "rbFIRecordIso";
			this.rbFIRecordIso.Size = new System.Drawing.Size(187, 17);
			this.rbFIRecordIso.TabIndex = 14;
			this.rbFIRecordIso.Text = "ISO/IEC 19794-4:2005 (FIRecord)";
			this.rbFIRecordIso.UseVisualStyleBackColor = true;
			// 
			// rbFMRecordIso
			// 
			this.rbFMRecordIso.AutoSize = true;
			this.rbFMRecordIso.Location = new System.Drawing.Point(5, 55);
			this.rbFMRecordIso.Name = "rbFMRecordIso";
			this.rbFMRecordIso.Size = new System.Drawing.Size(193, 17);
			this.rbFMRecordIso.TabIndex = 13;
			this.rbFMRecordIso.Text = "ISO/IEC 19794-2:2005 (FMRecord)";
			this.rbFMRecordIso.UseVisualStyleBackColor = true;
			// 
			// rbANTemplate
			// 
			this.rbANTemplate.AutoSize = true;
			this.rbANTemplate.Checked = true;
			this.rbANTemplate.Location = new System.Drawing.Point(5, 9);
			this.rbANTemplate.Name = "rbANTemplate";
			this.rbANTemplate.Size = new System.Drawing.Size(203, 17);
			this.rbANTemplate.TabIndex = 8;
			this.rbANTemplate.TabStop = true;
			this.rbANTemplate.Text = "ANSI/NIST-ITL 1-2000 (ANTemplate)";
			this.rbANTemplate.UseVisualStyleBackColor = true;
			// 
			// rbIIRecordAnsi
			// 
			this.rbIIRecordAnsi.AutoSize = true;
			this.rbIIRecordAnsi.Location = new System.Drawing.Point(5, 170);
			this.rbIIRecordAnsi.Name = "rbIIRecordAnsi";
			this.rbIIRecordAnsi.Size = new System.Drawing.Size(188, 17);
			this.rbIIRecordAnsi.TabIndex = 12;
			this.rbIIRecordAnsi.Text = "ANSI/INCITS 379-2004 (IIRecord)";
			this.rbIIRecordAnsi.UseVisualStyleBackColor = true;
			// 
			// rbFMRecordAnsi
			// 
			this.rbFMRecordAnsi.AutoSize = true;
			this.rbFMRecordAnsi.Location = new System.Drawing.Point(5, 32);
			this.rbFMRecordAnsi.Name = "rbFMRecordAnsi";
			this.rbFMRecordAnsi.Size = new System.Drawing.Size(195, 17);
			this.rbFMRecordAnsi.TabIndex = 9;
			this.rbFMRecordAnsi.Text = "ANSI INCITS 378-2004 (FMRecord)";
			this.rbFMRecordAnsi.UseVisualStyleBackColor = true;
			// 
			// rbFCRecordAnsi
			// 
			this.rbFCRecordAnsi.AutoSize = true;
			this.rbFCRecordAnsi.Location = new System.Drawing.Point(5, 124);
			this.rbFCRecordAnsi.Name = "rbFCRecordAnsi";
			this.rbFCRecordAnsi.Size = new System.Drawing.Size(193, 17);
			this.rbFCRecordAnsi.TabIndex = 11;
			this.rbFCRecordAnsi.Text = "ANSI INCITS 385-2004 (FCRecord)";
			this.rbFCRecordAnsi.UseVisualStyleBackColor = true;
			// 
			// rbFIRecordAnsi
			// 
			this.rbFIRecordAnsi.AutoSize = true;
			this.rbFIRecordAnsi.Location = new System.Drawing.Point(5, 78);
			this.rbFIRecordAnsi.Name = "rbFIRecordAnsi";
			this.rbFIRecordAnsi.Size = new System.Drawing.Size(191, 17);
			this.rbFIRecordAnsi.TabIndex = 10;
			this.rbFIRecordAnsi.Text = "ANSI/INCITS 381-2004 (FIRecord)";
			this.rbFIRecordAnsi.UseVisualStyleBackColor = true;
			// 
			// chbVoice
			// 
			this.chbVoice.AutoSize = true;
			this.chbVoice.Location = new System.Drawing.Point(39, 134);
			this.chbVoice.Name = "chbVoice";
			this.chbVoice.Size = new System.Drawing.Size(53, 17);
			this.chbVoice.TabIndex = 7;
			this.chbVoice.Text = "Voice";
			this.chbVoice.UseVisualStyleBackColor = true;
			// 
			// chbPalms
			// 
			this.chbPalms.AutoSize = true;
			this.chbPalms.Location = new System.Drawing.Point(39, 111);
			this.chbPalms.Name = "chbPalms";
			this.chbPalms.Size = new System.Drawing.Size(54, 17);
			this.chbPalms.TabIndex = 6;
			this.chbPalms.Text = "Palms";
			this.chbPalms.UseVisualStyleBackColor = true;
			// 
			// chbIrises
			// 
			this.chbIrises.AutoSize = true;
			this.chbIrises.Location = new System.Drawing.Point(39, 88);
			this.chbIrises.Name = "chbIrises";
			this.chbIrises.Size = new System.Drawing.Size(50, 17);
			this.chbIrises.TabIndex = 5;
			this.chbIrises.Text = "Irises";
			this.chbIrises.UseVisualStyleBackColor = true;
			// 
			// chbFaces
			// 
			this.chbFaces.AutoSize = true;
			this.chbFaces.Location = new System.Drawing.Point(39, 65);
			this.chbFaces.Name = "chbFaces";
			this.chbFaces.Size = new System.Drawing.Size(55, 17);
			this.chbFaces.TabIndex = 4;
			this.chbFaces.Text = "Faces";
			this.chbFaces.UseVisualStyleBackColor = true;
			// 
			// chbFingerprints
			// 
			this.chbFingerprints.AutoSize = true;
			this.chbFingerprints.Location = new System.Drawing.Point(39, 42);
			this.chbFingerprints.Name = "chbFingerprints";
			this.chbFingerprints.Size = new System.Drawing.Size(80, 17);
			this.chbFingerprints.TabIndex = 3;
			this.chbFingerprints.Text = "Fingerprints";
			this.chbFingerprints.UseVisualStyleBackColor = true;
			// 
			// rBtnLoad
			// 
			this.rBtnLoad.AutoSize = true;
			this.rBtnLoad.Location = new System.Drawing.Point(6, 157);
			this.rBtnLoad.Name = "rBtnLoad";
			this.rBtnLoad.Size = new System.Drawing.Size(215, 17);
			this.rBtnLoad.TabIndex = 1;
			this.rBtnLoad.Text = "Load Briradex template from file";
			this.rBtnLoad.UseVisualStyleBackColor = true;
			this.rBtnLoad.CheckedChanged += new System.EventHandler(this.RadioButtonCheckedChanged);
			// 
			// rBtnEnrollNew
			// 
			this.rBtnEnrollNew.AutoSize = true;
			this.rBtnEnrollNew.Checked = true;
			this.rBtnEnrollNew.Location = new System.Drawing.Point(6, 19);
			this.rBtnEnrollNew.Name = "rBtnEnrollNew";
			this.rBtnEnrollNew.Size = new System.Drawing.Size(128, 17);
			this.rBtnEnrollNew.TabIndex = 0;
			this.rBtnEnrollNew.TabStop = true;
			this.rBtnEnrollNew.Text = "Prepare new template";
			this.rBtnEnrollNew.UseVisualStyleBackColor = true;
			this.rBtnEnrollNew.CheckedChanged += new System.EventHandler(this.RadioButtonCheckedChanged);
			// 
			// SelectModalityPage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.Controls.Add(this.gbBiometrics);
			this.Name = "SelectModalityPage";
			this.PageName = "Select modality";
			this.Size = new System.Drawing.Size(378, 425);
			this.Title = "Enrollment type selection";
			this.PageOpened += new WizardPage.WizardPageOpenEvent(this.SelectModalityPage_PageOpened);
			this.PageClosed += new WizardPage.WizardPageCloseEvent(this.SelectModalityPage_PageClosed);
			this.gbBiometrics.ResumeLayout(false);
			this.gbBiometrics.PerformLayout();
			this.gbTemplateType.ResumeLayout(false);
			this.gbTemplateType.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.GroupBox gbBiometrics;
		private System.Windows.Forms.RadioButton rBtnLoad;
		private System.Windows.Forms.RadioButton rBtnEnrollNew;
		private System.Windows.Forms.OpenFileDialog openTemplateDialog;
		private System.Windows.Forms.CheckBox chbPalms;
		private System.Windows.Forms.CheckBox chbIrises;
		private System.Windows.Forms.CheckBox chbFaces;
		private System.Windows.Forms.CheckBox chbFingerprints;
		private System.Windows.Forms.CheckBox chbVoice;
		private System.Windows.Forms.RadioButton rbIIRecordAnsi;
		private System.Windows.Forms.RadioButton rbFCRecordAnsi;
		private System.Windows.Forms.RadioButton rbFIRecordAnsi;
		private System.Windows.Forms.RadioButton rbFMRecordAnsi;
		private System.Windows.Forms.RadioButton rbANTemplate;
		private System.Windows.Forms.GroupBox gbTemplateType;
		private System.Windows.Forms.RadioButton rbStandards;
		private System.Windows.Forms.RadioButton rbFMRecordIso;
		private System.Windows.Forms.RadioButton rbFIRecordIso;
		private System.Windows.Forms.RadioButton rbIIRecordIso;
		private System.Windows.Forms.RadioButton rbFCRecordIso;
	}
}
