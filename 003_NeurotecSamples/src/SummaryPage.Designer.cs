namespace Neurotec.Samples
{
	partial class SummaryPage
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SummaryPage));
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.btnSave = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnFingerEditor = new System.Windows.Forms.Button();
            this.listView = new System.Windows.Forms.ListView();
            this.tbTemplateId = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.chbCheckForDuplicates = new System.Windows.Forms.CheckBox();
            this.btnShowDatabase = new System.Windows.Forms.Button();
            this.zoomSlider = new Neurotec.Samples.Common.HorizontalZoomSlider();
            this.panelNView = new System.Windows.Forms.Panel();
            this.btnSaveImage = new System.Windows.Forms.Button();
            this.saveImageDialog = new System.Windows.Forms.SaveFileDialog();
            this.SuspendLayout();
            // 
            // imageList
            // 
            this.imageList.Images.AddRange(new System.Drawing.Image[] { global::Neurotec.Samples.Properties.Resources.fingerprint, global::Neurotec.Samples.Properties.Resources.face, global::Neurotec.Samples.Properties.Resources.iris, global::Neurotec.Samples.Properties.Resources.voice });
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "fingerprint.png");
            this.imageList.Images.SetKeyName(1, "face.png");
            this.imageList.Images.SetKeyName(2, "iris.png");
            this.imageList.Images.SetKeyName(3, "icon_voice_rec_pro.gif");
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Image = global::Neurotec.Samples.Properties.Resources.saveHS;
            this.btnSave.Location = new System.Drawing.Point(655, 149);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 36);
            this.btnSave.TabIndex = 11;
            this.btnSave.Text = "Save Template";
            this.btnSave.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRemove.Enabled = false;
            this.btnRemove.Location = new System.Drawing.Point(655, 58);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(75, 23);
            this.btnRemove.TabIndex = 12;
            this.btnRemove.Text = "Remove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.FileName = "template";
            this.saveFileDialog.Filter = "Template files (*.dat)|*.dat|All files (*.*)|*.*";
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAdd.Location = new System.Drawing.Point(655, 29);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(75, 23);
            this.btnAdd.TabIndex = 13;
            this.btnAdd.Text = "Add";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnFingerEditor
            // 
            this.btnFingerEditor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnFingerEditor.Enabled = false;
            this.btnFingerEditor.Location = new System.Drawing.Point(655, 87);
            this.btnFingerEditor.Name = "btnFingerEditor";
            this.btnFingerEditor.Size = new System.Drawing.Size(75, 56);
            this.btnFingerEditor.TabIndex = 14;
            this.btnFingerEditor.Text = "Latent fingerprint editor";
            this.btnFingerEditor.UseVisualStyleBackColor = true;
            this.btnFingerEditor.Click += new System.EventHandler(this.btnFingerEditor_Click);
            // 
            // listView
            // 
            this.listView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.listView.FullRowSelect = true;
            this.listView.HideSelection = false;
            this.listView.Location = new System.Drawing.Point(2, 29);
            this.listView.MultiSelect = false;
            this.listView.Name = "listView";
            this.listView.Size = new System.Drawing.Size(187, 385);
            this.listView.SmallImageList = this.imageList;
            this.listView.TabIndex = 15;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.SmallIcon;
            this.listView.SelectedIndexChanged += new System.EventHandler(this.listView_SelectedIndexChanged);
            // 
            // tbTemplateId
            // 
            this.tbTemplateId.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbTemplateId.Location = new System.Drawing.Point(74, 3);
            this.tbTemplateId.Name = "tbTemplateId";
            this.tbTemplateId.Size = new System.Drawing.Size(575, 20);
            this.tbTemplateId.TabIndex = 17;
            this.tbTemplateId.TextChanged += new System.EventHandler(this.tbTemplateId_TextChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 13);
            this.label1.TabIndex = 18;
            this.label1.Text = "Template ID";
            // 
            // chbCheckForDuplicates
            // 
            this.chbCheckForDuplicates.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chbCheckForDuplicates.AutoSize = true;
            this.chbCheckForDuplicates.Location = new System.Drawing.Point(3, 420);
            this.chbCheckForDuplicates.Name = "chbCheckForDuplicates";
            this.chbCheckForDuplicates.Size = new System.Drawing.Size(265, 17);
            this.chbCheckForDuplicates.TabIndex = 19;
            this.chbCheckForDuplicates.Text = "Check for duplicates in database before enrollment";
            this.chbCheckForDuplicates.UseVisualStyleBackColor = true;
            this.chbCheckForDuplicates.CheckedChanged += new System.EventHandler(this.chbCheckForDuplicates_CheckedChanged);
            // 
            // btnShowDatabase
            // 
            this.btnShowDatabase.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnShowDatabase.Location = new System.Drawing.Point(655, 1);
            this.btnShowDatabase.Name = "btnShowDatabase";
            this.btnShowDatabase.Size = new System.Drawing.Size(75, 23);
            this.btnShowDatabase.TabIndex = 20;
            this.btnShowDatabase.Text = "...";
            this.btnShowDatabase.UseVisualStyleBackColor = true;
            this.btnShowDatabase.Click += new System.EventHandler(this.btnShowDatabase_Click);
            // 
            // zoomSlider
            // 
            this.zoomSlider.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.zoomSlider.Location = new System.Drawing.Point(195, 387);
            this.zoomSlider.Name = "zoomSlider";
            this.zoomSlider.Size = new System.Drawing.Size(236, 27);
            this.zoomSlider.TabIndex = 21;
            this.zoomSlider.ZoomValue = 1F;
            this.zoomSlider.ZoomValueChanged += new System.EventHandler<Neurotec.Samples.Common.ZoomEventArgs>(this.zoomSlider_ZoomValueChanged);
            // 
            // panelNView
            // 
            this.panelNView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelNView.Location = new System.Drawing.Point(192, 29);
            this.panelNView.Name = "panelNView";
            this.panelNView.Size = new System.Drawing.Size(457, 352);
            this.panelNView.TabIndex = 22;
            // 
            // btnSaveImage
            // 
            this.btnSaveImage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSaveImage.Enabled = false;
            this.btnSaveImage.Image = global::Neurotec.Samples.Properties.Resources.saveHS;
            this.btnSaveImage.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSaveImage.Location = new System.Drawing.Point(655, 191);
            this.btnSaveImage.Name = "btnSaveImage";
            this.btnSaveImage.Size = new System.Drawing.Size(75, 36);
            this.btnSaveImage.TabIndex = 23;
            this.btnSaveImage.Text = "Save Image";
            this.btnSaveImage.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnSaveImage.UseVisualStyleBackColor = true;
            this.btnSaveImage.Click += new System.EventHandler(this.btnSaveImage_Click);
            // 
            // SummaryPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.btnSaveImage);
            this.Controls.Add(this.panelNView);
            this.Controls.Add(this.zoomSlider);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.listView);
            this.Controls.Add(this.tbTemplateId);
            this.Controls.Add(this.btnShowDatabase);
            this.Controls.Add(this.chbCheckForDuplicates);
            this.Controls.Add(this.btnFingerEditor);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnSave);
            this.Name = "SummaryPage";
            this.PageName = "Summary";
            this.Size = new System.Drawing.Size(734, 440);
            this.Title = "Summary";
            this.PageOpened += new Neurotec.Samples.WizardPage.WizardPageOpenEvent(this.SummaryPage_PageOpened);
            this.PageClosed += new Neurotec.Samples.WizardPage.WizardPageCloseEvent(this.SummaryPage_PageClosed);
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.Button btnRemove;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Button btnFingerEditor;
		private System.Windows.Forms.ListView listView;
		private System.Windows.Forms.TextBox tbTemplateId;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox chbCheckForDuplicates;
		private System.Windows.Forms.Button btnShowDatabase;
		private Common.HorizontalZoomSlider zoomSlider;
		private System.Windows.Forms.Panel panelNView;
        private System.Windows.Forms.Button btnSaveImage;
        private System.Windows.Forms.SaveFileDialog saveImageDialog;
    }
}
