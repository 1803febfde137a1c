namespace Neurotec.Samples.Palms
{
	partial class AddPalmsPage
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
			this.splitContainer = new System.Windows.Forms.SplitContainer();
			this.cbRightHand = new System.Windows.Forms.ComboBox();
			this.cbLeftHand = new System.Windows.Forms.ComboBox();
			this.palmSelector = new Neurotec.Samples.Fingers.FingerSelector();
			this.btnCapture = new System.Windows.Forms.Button();
			this.gbOptions = new System.Windows.Forms.GroupBox();
			this.label2 = new System.Windows.Forms.Label();
			this.cbImpression = new System.Windows.Forms.ComboBox();
			this.palmList = new Neurotec.Samples.Fingers.FingerRecordList();
			this.gbSource = new System.Windows.Forms.GroupBox();
			this.cbScanners = new System.Windows.Forms.ComboBox();
			this.rbFiles = new System.Windows.Forms.RadioButton();
			this.rbScanner = new System.Windows.Forms.RadioButton();
			this.panelFView = new System.Windows.Forms.Panel();
			this.nfView = new Neurotec.Biometrics.Gui.NFView();
			this.zoomSlider = new Neurotec.Samples.Common.HorizontalZoomSlider();
			this.panelScanning = new System.Windows.Forms.Panel();
			this.labelStatus = new System.Windows.Forms.Label();
			this.pbImage = new System.Windows.Forms.PictureBox();
			this.bwCapture = new System.ComponentModel.BackgroundWorker();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.splitContainer.Panel1.SuspendLayout();
			this.splitContainer.Panel2.SuspendLayout();
			this.splitContainer.SuspendLayout();
			this.gbOptions.SuspendLayout();
			this.gbSource.SuspendLayout();
			this.panelFView.SuspendLayout();
			this.panelScanning.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbImage)).BeginInit();
			this.SuspendLayout();
			// 
			// splitContainer
			// 
			this.splitContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.splitContainer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainer.IsSplitterFixed = true;
			this.splitContainer.Location = new System.Drawing.Point(0, 3);
			this.splitContainer.Name = "splitContainer";
			// 
			// splitContainer.Panel1
			// 
			this.splitContainer.Panel1.Controls.Add(this.cbRightHand);
			this.splitContainer.Panel1.Controls.Add(this.cbLeftHand);
			this.splitContainer.Panel1.Controls.Add(this.palmSelector);
			this.splitContainer.Panel1.Controls.Add(this.btnCapture);
			this.splitContainer.Panel1.Controls.Add(this.gbOptions);
			this.splitContainer.Panel1.Controls.Add(this.palmList);
			this.splitContainer.Panel1.Controls.Add(this.gbSource);
			// 
			// splitContainer.Panel2
			// 
			this.splitContainer.Panel2.Controls.Add(this.panelFView);
			this.splitContainer.Panel2.Controls.Add(this.panelScanning);
			this.splitContainer.Size = new System.Drawing.Size(786, 406);
			this.splitContainer.SplitterDistance = 250;
			this.splitContainer.TabIndex = 10;
			// 
			// cbRightHand
			// 
			this.cbRightHand.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbRightHand.FormattingEnabled = true;
			this.cbRightHand.Location = new System.Drawing.Point(133, 237);
			this.cbRightHand.Name = "cbRightHand";
			this.cbRightHand.Size = new System.Drawing.Size(115, 21);
			this.cbRightHand.TabIndex = 17;
			this.cbRightHand.SelectedIndexChanged += new System.EventHandler(this.ComboBoxHand_SelectedIndexChanged);
			// 
			// cbLeftHand
			// 
			this.cbLeftHand.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbLeftHand.FormattingEnabled = true;
			this.cbLeftHand.Location = new System.Drawing.Point(2, 237);
			this.cbLeftHand.Name = "cbLeftHand";
			this.cbLeftHand.Size = new System.Drawing.Size(116, 21);
			this.cbLeftHand.TabIndex = 16;
			this.cbLeftHand.SelectedIndexChanged += new System.EventHandler(this.ComboBoxHand_SelectedIndexChanged);
			// 
			// palmSelector
			// 
			this.palmSelector.AmputatedFingerColor = System.Drawing.Color.DarkRed;
			this.palmSelector.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
			this.palmSelector.BackColor = System.Drawing.SystemColors.Control;
			this.palmSelector.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.palmSelector.DefaultMouseClicks = true;
			this.palmSelector.DefaultMouseEnterLeave = true;
			this.palmSelector.DrawCreases = true;
			this.palmSelector.DrawFingernails = false;
			this.palmSelector.EnrolledFingerColor = System.Drawing.Color.DarkGreen;
			this.palmSelector.HighlightedFingerColor = System.Drawing.Color.LightBlue;
			this.palmSelector.Location = new System.Drawing.Point(2, 112);
			this.palmSelector.MinimumSize = new System.Drawing.Size(55, 55);
			this.palmSelector.Mode = Neurotec.Samples.Fingers.SelectorCtrlMode.Fingers;
			this.palmSelector.Name = "palmSelector";
			this.palmSelector.SelectedFingerColor = System.Drawing.SystemColors.ControlDarkDark;
			this.palmSelector.Size = new System.Drawing.Size(246, 119);
			this.palmSelector.TabIndex = 15;
			this.palmSelector.PositionMouseClick += new System.EventHandler<Neurotec.Samples.Fingers.FingerEvent>(this.palmSelector_PositionMouseClick);
			// 
			// btnCapture
			// 
			this.btnCapture.Location = new System.Drawing.Point(2, 264);
			this.btnCapture.Name = "btnCapture";
			this.btnCapture.Size = new System.Drawing.Size(91, 23);
			this.btnCapture.TabIndex = 4;
			this.btnCapture.Text = "Start capturing";
			this.btnCapture.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnCapture.UseVisualStyleBackColor = true;
			this.btnCapture.Click += new System.EventHandler(this.btnCapture_Click);
			// 
			// gbOptions
			// 
			this.gbOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.gbOptions.Controls.Add(this.label2);
			this.gbOptions.Controls.Add(this.cbImpression);
			this.gbOptions.Location = new System.Drawing.Point(3, 64);
			this.gbOptions.Name = "gbOptions";
			this.gbOptions.Size = new System.Drawing.Size(243, 42);
			this.gbOptions.TabIndex = 14;
			this.gbOptions.TabStop = false;
			this.gbOptions.Text = "Options";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(6, 16);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(57, 13);
			this.label2.TabIndex = 4;
			this.label2.Text = "Impression";
			// 
			// cbImpression
			// 
			this.cbImpression.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.cbImpression.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbImpression.Enabled = false;
			this.cbImpression.FormattingEnabled = true;
			this.cbImpression.Location = new System.Drawing.Point(69, 13);
			this.cbImpression.MaxDropDownItems = 20;
			this.cbImpression.Name = "cbImpression";
			this.cbImpression.Size = new System.Drawing.Size(168, 21);
			this.cbImpression.TabIndex = 3;
			this.cbImpression.SelectedIndexChanged += new System.EventHandler(this.cbImpression_SelectedIndexChanged);
			// 
			// palmList
			// 
			this.palmList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.palmList.Location = new System.Drawing.Point(-1, 293);
			this.palmList.Name = "palmList";
			this.palmList.SelectedIndex = -1;
			this.palmList.Size = new System.Drawing.Size(249, 113);
			this.palmList.TabIndex = 13;
			this.palmList.SelectedRecordChanged += new System.EventHandler(this.palmList_SelectedRecordChanged);
			// 
			// gbSource
			// 
			this.gbSource.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.gbSource.Controls.Add(this.cbScanners);
			this.gbSource.Controls.Add(this.rbFiles);
			this.gbSource.Controls.Add(this.rbScanner);
			this.gbSource.Location = new System.Drawing.Point(3, 3);
			this.gbSource.Name = "gbSource";
			this.gbSource.Size = new System.Drawing.Size(242, 60);
			this.gbSource.TabIndex = 12;
			this.gbSource.TabStop = false;
			this.gbSource.Text = "Source";
			// 
			// cbScanners
			// 
			this.cbScanners.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.cbScanners.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbScanners.FormattingEnabled = true;
			this.cbScanners.Location = new System.Drawing.Point(73, 17);
			this.cbScanners.Name = "cbScanners";
			this.cbScanners.Size = new System.Drawing.Size(163, 21);
			this.cbScanners.TabIndex = 2;
			this.cbScanners.SelectedIndexChanged += new System.EventHandler(this.cbScanners_SelectedIndexChanged);
			// 
			// rbFiles
			// 
			this.rbFiles.AutoSize = true;
			this.rbFiles.Location = new System.Drawing.Point(6, 38);
			this.rbFiles.Name = "rbFiles";
			this.rbFiles.Size = new System.Drawing.Size(41, 17);
			this.rbFiles.TabIndex = 1;
			this.rbFiles.Text = "File";
			this.rbFiles.UseVisualStyleBackColor = true;
			this.rbFiles.CheckedChanged += new System.EventHandler(this.rbFiles_CheckedChanged);
			// 
			// rbScanner
			// 
			this.rbScanner.AutoSize = true;
			this.rbScanner.Checked = true;
			this.rbScanner.Location = new System.Drawing.Point(6, 19);
			this.rbScanner.Name = "rbScanner";
			this.rbScanner.Size = new System.Drawing.Size(65, 17);
			this.rbScanner.TabIndex = 0;
			this.rbScanner.TabStop = true;
			this.rbScanner.Text = "Scanner";
			this.rbScanner.UseVisualStyleBackColor = true;
			// 
			// panelFView
			// 
			this.panelFView.Controls.Add(this.nfView);
			this.panelFView.Controls.Add(this.zoomSlider);
			this.panelFView.Location = new System.Drawing.Point(272, 7);
			this.panelFView.Name = "panelFView";
			this.panelFView.Size = new System.Drawing.Size(257, 395);
			this.panelFView.TabIndex = 9;
			// 
			// nfView
			// 
			this.nfView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.nfView.AutoScroll = true;
			this.nfView.BackColor = System.Drawing.SystemColors.Control;
			this.nfView.Location = new System.Drawing.Point(0, 0);
			this.nfView.MinutiaColor = System.Drawing.Color.Red;
			this.nfView.Name = "nfView";
			this.nfView.NeighborMinutiaColor = System.Drawing.Color.Orange;
			this.nfView.SelectedMinutiaColor = System.Drawing.Color.Magenta;
			this.nfView.SelectedSingularPointColor = System.Drawing.Color.Magenta;
			this.nfView.SingularPointColor = System.Drawing.Color.Red;
			this.nfView.Size = new System.Drawing.Size(257, 360);
			this.nfView.TabIndex = 1;
			this.nfView.TreeColor = System.Drawing.Color.Crimson;
			this.nfView.TreeMinutiaNumberDiplayFormat = Neurotec.Biometrics.Gui.MinutiaNumberDiplayFormat.NumberOnly;
			this.nfView.TreeMinutiaNumberFont = new System.Drawing.Font("Arial", 10F);
			this.nfView.TreeWidth = 2D;
			// 
			// zoomSlider
			// 
			this.zoomSlider.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.zoomSlider.Location = new System.Drawing.Point(1, 366);
			this.zoomSlider.Name = "zoomSlider";
			this.zoomSlider.Size = new System.Drawing.Size(182, 30);
			this.zoomSlider.TabIndex = 0;
			this.zoomSlider.ZoomValue = 1F;
			this.zoomSlider.ZoomValueChanged += new System.EventHandler<Neurotec.Samples.Common.ZoomEventArgs>(this.zoomSlider_ZoomValueChanged);
			// 
			// panelScanning
			// 
			this.panelScanning.Controls.Add(this.labelStatus);
			this.panelScanning.Controls.Add(this.pbImage);
			this.panelScanning.Location = new System.Drawing.Point(0, 0);
			this.panelScanning.Name = "panelScanning";
			this.panelScanning.Size = new System.Drawing.Size(266, 406);
			this.panelScanning.TabIndex = 3;
			// 
			// labelStatus
			// 
			this.labelStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.labelStatus.AutoSize = true;
			this.labelStatus.Location = new System.Drawing.Point(3, 390);
			this.labelStatus.Name = "labelStatus";
			this.labelStatus.Size = new System.Drawing.Size(59, 13);
			this.labelStatus.TabIndex = 1;
			this.labelStatus.Text = "labelStatus";
			// 
			// pbImage
			// 
			this.pbImage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.pbImage.Location = new System.Drawing.Point(0, 0);
			this.pbImage.Name = "pbImage";
			this.pbImage.Size = new System.Drawing.Size(266, 387);
			this.pbImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.pbImage.TabIndex = 0;
			this.pbImage.TabStop = false;
			// 
			// bwCapture
			// 
			this.bwCapture.WorkerSupportsCancellation = true;
			this.bwCapture.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwCapture_DoWork);
			this.bwCapture.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwCapture_RunWorkerCompleted);
			// 
			// toolTip
			// 
			this.toolTip.ToolTipTitle = "Palm not selected";
			// 
			// AddPalmsPage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.Controls.Add(this.splitContainer);
			this.Name = "AddPalmsPage";
			this.PageName = "Add palms";
			this.Size = new System.Drawing.Size(786, 409);
			this.Title = "Add palms to template";
			this.PageOpened += new WizardPage.WizardPageOpenEvent(this.AddPalmsPage_PageOpened);
			this.PageClosed += new WizardPage.WizardPageCloseEvent(this.AddPalmsPage_PageClosed);
			this.splitContainer.Panel1.ResumeLayout(false);
			this.splitContainer.Panel2.ResumeLayout(false);
			this.splitContainer.ResumeLayout(false);
			this.gbOptions.ResumeLayout(false);
			this.gbOptions.PerformLayout();
			this.gbSource.ResumeLayout(false);
			this.gbSource.PerformLayout();
			this.panelFView.ResumeLayout(false);
			this.panelScanning.ResumeLayout(false);
			this.panelScanning.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbImage)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		private Neurotec.Biometrics.NFExtractor _extractor;
		private Neurotec.Devices.NDeviceManager _devMan;
		private Neurotec.Devices.NFScanner _selectedScanner;
		private bool _isCapturing;
		private bool _fromFile;
		private Neurotec.Biometrics.NFImpressionType _impression = Neurotec.Biometrics.NFImpressionType.Unknown;

		private System.Windows.Forms.SplitContainer splitContainer;
		private System.Windows.Forms.GroupBox gbSource;
		private System.Windows.Forms.ComboBox cbScanners;
		private System.Windows.Forms.RadioButton rbFiles;
		private System.Windows.Forms.RadioButton rbScanner;
		private Neurotec.Samples.Fingers.FingerRecordList palmList;
		private System.Windows.Forms.Button btnCapture;
		private System.Windows.Forms.GroupBox gbOptions;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox cbImpression;
		private System.ComponentModel.BackgroundWorker bwCapture;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.PictureBox pbImage;
		private System.Windows.Forms.Label labelStatus;
		private System.Windows.Forms.Panel panelScanning;
		private System.Windows.Forms.Panel panelFView;
		private Neurotec.Biometrics.Gui.NFView nfView;
		private Neurotec.Samples.Common.HorizontalZoomSlider zoomSlider;
		private Neurotec.Samples.Fingers.FingerSelector palmSelector;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.ComboBox cbRightHand;
		private System.Windows.Forms.ComboBox cbLeftHand;
	}
}
