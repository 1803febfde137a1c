namespace Neurotec.Samples.Faces
{
	partial class AddFacesPage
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
			this.splitContainer = new System.Windows.Forms.SplitContainer();
			this.btnRemove = new System.Windows.Forms.Button();
			this.lbFaces = new System.Windows.Forms.ListBox();
			this.btnCapture = new System.Windows.Forms.Button();
			this.gbSource = new System.Windows.Forms.GroupBox();
			this.cbCameras = new System.Windows.Forms.ComboBox();
			this.rbFile = new System.Windows.Forms.RadioButton();
			this.rbCamera = new System.Windows.Forms.RadioButton();
			this.nlView = new Neurotec.Biometrics.Gui.NLView();
			this.zoomSlider = new Neurotec.Samples.Common.HorizontalZoomSlider();
			this.bwCapture = new System.ComponentModel.BackgroundWorker();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.splitContainer.Panel1.SuspendLayout();
			this.splitContainer.Panel2.SuspendLayout();
			this.splitContainer.SuspendLayout();
			this.gbSource.SuspendLayout();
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
			this.splitContainer.Panel1.Controls.Add(this.btnRemove);
			this.splitContainer.Panel1.Controls.Add(this.lbFaces);
			this.splitContainer.Panel1.Controls.Add(this.btnCapture);
			this.splitContainer.Panel1.Controls.Add(this.gbSource);
			// 
			// splitContainer.Panel2
			// 
			this.splitContainer.Panel2.Controls.Add(this.nlView);
			this.splitContainer.Panel2.Controls.Add(this.zoomSlider);
			this.splitContainer.Size = new System.Drawing.Size(786, 406);
			this.splitContainer.SplitterDistance = 250;
			this.splitContainer.TabIndex = 0;
			// 
			// btnRemove
			// 
			this.btnRemove.Enabled = false;
			this.btnRemove.Location = new System.Drawing.Point(154, 69);
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Size = new System.Drawing.Size(91, 23);
			this.btnRemove.TabIndex = 3;
			this.btnRemove.Text = "Remove";
			this.btnRemove.UseVisualStyleBackColor = true;
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// lbFaces
			// 
			this.lbFaces.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.lbFaces.FormattingEnabled = true;
			this.lbFaces.Location = new System.Drawing.Point(3, 98);
			this.lbFaces.Name = "lbFaces";
			this.lbFaces.Size = new System.Drawing.Size(242, 303);
			this.lbFaces.TabIndex = 4;
			this.lbFaces.SelectedIndexChanged += new System.EventHandler(this.lbFaces_SelectedIndexChanged);
			// 
			// btnCapture
			// 
			this.btnCapture.Location = new System.Drawing.Point(3, 69);
			this.btnCapture.Name = "btnCapture";
			this.btnCapture.Size = new System.Drawing.Size(110, 23);
			this.btnCapture.TabIndex = 2;
			this.btnCapture.Text = "Start capturing";
			this.btnCapture.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnCapture.UseVisualStyleBackColor = true;
			this.btnCapture.Click += new System.EventHandler(this.btnCapture_Click);
			// 
			// gbSource
			// 
			this.gbSource.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.gbSource.Controls.Add(this.cbCameras);
			this.gbSource.Controls.Add(this.rbFile);
			this.gbSource.Controls.Add(this.rbCamera);
			this.gbSource.Location = new System.Drawing.Point(3, 3);
			this.gbSource.Name = "gbSource";
			this.gbSource.Size = new System.Drawing.Size(242, 60);
			this.gbSource.TabIndex = 1;
			this.gbSource.TabStop = false;
			this.gbSource.Text = "Source";
			// 
			// cbCameras
			// 
			this.cbCameras.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.cbCameras.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbCameras.FormattingEnabled = true;
			this.cbCameras.Location = new System.Drawing.Point(73, 17);
			this.cbCameras.Name = "cbCameras";
			this.cbCameras.Size = new System.Drawing.Size(163, 21);
			this.cbCameras.TabIndex = 2;
			this.cbCameras.SelectedIndexChanged += new System.EventHandler(this.cbCameras_SelectedIndexChanged);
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
			// rbCamera
			// 
			this.rbCamera.AutoSize = true;
			this.rbCamera.Checked = true;
			this.rbCamera.Location = new System.Drawing.Point(6, 19);
			this.rbCamera.Name = "rbCamera";
			this.rbCamera.Size = new System.Drawing.Size(61, 17);
			this.rbCamera.TabIndex = 0;
			this.rbCamera.TabStop = true;
			this.rbCamera.Text = "Camera";
			this.rbCamera.UseVisualStyleBackColor = true;
			// 
			// nlView
			// 
			this.nlView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.nlView.AutoScroll = true;
			this.nlView.Location = new System.Drawing.Point(0, 0);
			this.nlView.Name = "nlView";
			this.nlView.Size = new System.Drawing.Size(530, 368);
			this.nlView.TabIndex = 0;
			// 
			// zoomSlider
			// 
			this.zoomSlider.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.zoomSlider.Location = new System.Drawing.Point(1, 372);
			this.zoomSlider.Name = "zoomSlider";
			this.zoomSlider.Size = new System.Drawing.Size(182, 30);
			this.zoomSlider.TabIndex = 1;
			this.zoomSlider.ZoomValue = 1F;
			this.zoomSlider.ZoomValueChanged += new System.EventHandler<Neurotec.Samples.Common.ZoomEventArgs>(this.zoomSlider_ZoomValueChanged);
			// 
			// bwCapture
			// 
			this.bwCapture.WorkerSupportsCancellation = true;
			this.bwCapture.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwCapture_DoWork);
			this.bwCapture.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwCapture_RunWorkerCompleted);
			// 
			// AddFacesPage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.Controls.Add(this.splitContainer);
			this.Name = "AddFacesPage";
			this.PageName = "Add faces";
			this.Size = new System.Drawing.Size(786, 409);
			this.Title = "Add faces to template";
			this.PageOpened += new WizardPage.WizardPageOpenEvent(this.AddFacesPage_PageOpened);
			this.PageClosed += new WizardPage.WizardPageCloseEvent(this.AddFacesPage_PageClosed);
			this.splitContainer.Panel1.ResumeLayout(false);
			this.splitContainer.Panel2.ResumeLayout(false);
			this.splitContainer.ResumeLayout(false);
			this.gbSource.ResumeLayout(false);
			this.gbSource.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion

		private Neurotec.Biometrics.NLExtractor _extractor;
		private Neurotec.Devices.NDeviceManager _devMan;
		private Neurotec.Devices.NCamera _selectedCamera;
		private bool _isCapturing;
		private bool _fromFile;

		private System.Windows.Forms.SplitContainer splitContainer;
		private System.Windows.Forms.GroupBox gbSource;
		private System.Windows.Forms.ComboBox cbCameras;
		private System.Windows.Forms.RadioButton rbFile;
		private System.Windows.Forms.RadioButton rbCamera;
		private System.Windows.Forms.Button btnCapture;
		private System.Windows.Forms.ListBox lbFaces;
		private System.Windows.Forms.Button btnRemove;
		private Neurotec.Biometrics.Gui.NLView nlView;
		private Neurotec.Samples.Common.HorizontalZoomSlider zoomSlider;
		private System.ComponentModel.BackgroundWorker bwCapture;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
	}
}
