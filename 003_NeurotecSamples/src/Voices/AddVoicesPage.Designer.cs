namespace Neurotec.Samples.Voices
{
	partial class AddVoicesPage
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
			this.gbSource = new System.Windows.Forms.GroupBox();
			this.cbMicrophones = new System.Windows.Forms.ComboBox();
			this.rbFile = new System.Windows.Forms.RadioButton();
			this.rbMicrophone = new System.Windows.Forms.RadioButton();
			this.btnCapture = new System.Windows.Forms.Button();
			this.lbVoices = new System.Windows.Forms.ListBox();
			this.bwCapture = new System.ComponentModel.BackgroundWorker();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.gbSource.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbSource
			// 
			this.gbSource.Controls.Add(this.cbMicrophones);
			this.gbSource.Controls.Add(this.rbFile);
			this.gbSource.Controls.Add(this.rbMicrophone);
			this.gbSource.Location = new System.Drawing.Point(3, 3);
			this.gbSource.Name = "gbSource";
			this.gbSource.Size = new System.Drawing.Size(242, 60);
			this.gbSource.TabIndex = 0;
			this.gbSource.TabStop = false;
			this.gbSource.Text = "Source";
			// 
			// cbMicrophones
			// 
			this.cbMicrophones.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbMicrophones.FormattingEnabled = true;
			this.cbMicrophones.Location = new System.Drawing.Point(89, 17);
			this.cbMicrophones.Name = "cbMicrophones";
			this.cbMicrophones.Size = new System.Drawing.Size(147, 21);
			this.cbMicrophones.TabIndex = 2;
			this.cbMicrophones.SelectedIndexChanged += new System.EventHandler(this.cbMicrophones_SelectedIndexChanged);
			// 
			// rbFile
			// 
			this.rbFile.AutoSize = true;
			this.rbFile.Location = new System.Drawing.Point(6, 38);
			this.rbFile.Name = "rbFile";
			this.rbFile.Size = new System.Drawing.Size(41, 17);
			this.rbFile.TabIndex = 1;
			this.rbFile.Text = "File";
			this.rbFile.UseVisualStyleBackColor = true;
			this.rbFile.CheckedChanged += new System.EventHandler(this.rbFile_CheckedChanged);
			// 
			// rbMicrophone
			// 
			this.rbMicrophone.AutoSize = true;
			this.rbMicrophone.Checked = true;
			this.rbMicrophone.Location = new System.Drawing.Point(6, 19);
			this.rbMicrophone.Name = "rbMicrophone";
			this.rbMicrophone.Size = new System.Drawing.Size(81, 17);
			this.rbMicrophone.TabIndex = 0;
			this.rbMicrophone.TabStop = true;
			this.rbMicrophone.Text = "Microphone";
			this.rbMicrophone.UseVisualStyleBackColor = true;
			// 
			// btnCapture
			// 
			this.btnCapture.Location = new System.Drawing.Point(3, 69);
			this.btnCapture.Name = "btnCapture";
			this.btnCapture.Size = new System.Drawing.Size(110, 23);
			this.btnCapture.TabIndex = 1;
			this.btnCapture.Text = "Record";
			this.btnCapture.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnCapture.UseVisualStyleBackColor = true;
			this.btnCapture.Click += new System.EventHandler(this.btnCapture_Click);
			// 
			// lbVoices
			// 
			this.lbVoices.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)));
			this.lbVoices.FormattingEnabled = true;
			this.lbVoices.Location = new System.Drawing.Point(3, 98);
			this.lbVoices.Name = "lbVoices";
			this.lbVoices.Size = new System.Drawing.Size(242, 303);
			this.lbVoices.TabIndex = 2;
			// 
			// bwCapture
			// 
			this.bwCapture.WorkerSupportsCancellation = true;
			this.bwCapture.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwCapture_DoWork);
			this.bwCapture.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwCapture_RunWorkerCompleted);
			// 
			// openFileDialog
			// 
			this.openFileDialog.Filter = "WAV files (*.wav)|*.wav|All files (*.*)|*.*";
			// 
			// AddVoicesPage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.Controls.Add(this.lbVoices);
			this.Controls.Add(this.btnCapture);
			this.Controls.Add(this.gbSource);
			this.Name = "AddVoicesPage";
			this.PageName = "Add voices";
			this.Size = new System.Drawing.Size(786, 409);
			this.Title = "Add voices to template";
			this.PageOpened += new WizardPage.WizardPageOpenEvent(this.AddVoicesPage_PageOpened);
			this.PageClosed += new WizardPage.WizardPageCloseEvent(this.AddVoicesPage_PageClosed);
			this.gbSource.ResumeLayout(false);
			this.gbSource.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion

		private Neurotec.Biometrics.NSExtractor _extractor;
		private Neurotec.Devices.NDeviceManager _devMan;
		private Neurotec.Devices.NMicrophone _selectedMicrophone;
		private bool _isCapturing;
		private bool _fromFile;

		private System.Windows.Forms.GroupBox gbSource;
		private System.Windows.Forms.ComboBox cbMicrophones;
		private System.Windows.Forms.RadioButton rbFile;
		private System.Windows.Forms.RadioButton rbMicrophone;
		private System.Windows.Forms.Button btnCapture;
		private System.Windows.Forms.ListBox lbVoices;
		private System.ComponentModel.BackgroundWorker bwCapture;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
	}
}
