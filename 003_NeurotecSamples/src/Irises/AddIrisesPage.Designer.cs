namespace Neurotec.Samples.Irises
{
	partial class AddIrisesPage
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddIrisesPage));
			this.btnCapture = new System.Windows.Forms.Button();
			this.cbScanners = new System.Windows.Forms.ComboBox();
			this.gbSource = new System.Windows.Forms.GroupBox();
			this.rbFile = new System.Windows.Forms.RadioButton();
			this.rbScanner = new System.Windows.Forms.RadioButton();
			this.myContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.checkUncheckToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.removeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.rightIrisBox = new IrisView();
			this.leftIrisBox = new IrisView();
			this.bwCapture = new System.ComponentModel.BackgroundWorker();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.lblNote = new System.Windows.Forms.Label();
			this.gbSource.SuspendLayout();
			this.myContextMenuStrip.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnCapture
			// 
			this.btnCapture.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCapture.Location = new System.Drawing.Point(644, 19);
			this.btnCapture.Name = "btnCapture";
			this.btnCapture.Size = new System.Drawing.Size(93, 23);
			this.btnCapture.TabIndex = 1;
			this.btnCapture.Text = "Capture";
			this.btnCapture.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnCapture.UseVisualStyleBackColor = true;
			this.btnCapture.Click += new System.EventHandler(this.btnCapture_Click);
			// 
			// cbScanners
			// 
			this.cbScanners.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.cbScanners.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbScanners.FormattingEnabled = true;
			this.cbScanners.Location = new System.Drawing.Point(79, 18);
			this.cbScanners.Name = "cbScanners";
			this.cbScanners.Size = new System.Drawing.Size(547, 21);
			this.cbScanners.TabIndex = 1;
			this.cbScanners.SelectedIndexChanged += new System.EventHandler(this.cbScanners_SelectedIndexChanged);
			// 
			// gbSource
			// 
			this.gbSource.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.gbSource.Controls.Add(this.rbFile);
			this.gbSource.Controls.Add(this.rbScanner);
			this.gbSource.Controls.Add(this.cbScanners);
			this.gbSource.Location = new System.Drawing.Point(6, 3);
			this.gbSource.Name = "gbSource";
			this.gbSource.Size = new System.Drawing.Size(632, 64);
			this.gbSource.TabIndex = 0;
			this.gbSource.TabStop = false;
			this.gbSource.Text = "Source";
			// 
			// rbFile
			// 
			this.rbFile.AutoSize = true;
			this.rbFile.Location = new System.Drawing.Point(9, 42);
			this.rbFile.Name = "rbFile";
			this.rbFile.Size = new System.Drawing.Size(41, 17);
			this.rbFile.TabIndex = 2;
			this.rbFile.Text = "File";
			this.rbFile.UseVisualStyleBackColor = true;
			// 
			// rbScanner
			// 
			this.rbScanner.AutoSize = true;
			this.rbScanner.Checked = true;
			this.rbScanner.Location = new System.Drawing.Point(9, 19);
			this.rbScanner.Name = "rbScanner";
			this.rbScanner.Size = new System.Drawing.Size(65, 17);
			this.rbScanner.TabIndex = 0;
			this.rbScanner.TabStop = true;
			this.rbScanner.Text = "Scanner";
			this.rbScanner.UseVisualStyleBackColor = true;
			this.rbScanner.CheckedChanged += new System.EventHandler(this.rbScanner_CheckedChanged);
			// 
			// myContextMenuStrip
			// 
			this.myContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.checkUncheckToolStripMenuItem,
			this.removeToolStripMenuItem});
			this.myContextMenuStrip.Name = "contextMenuStrip";
			this.myContextMenuStrip.Size = new System.Drawing.Size(159, 48);
			// 
			// checkUncheckToolStripMenuItem
			// 
			this.checkUncheckToolStripMenuItem.Name = "checkUncheckToolStripMenuItem";
			this.checkUncheckToolStripMenuItem.Size = new System.Drawing.Size(158, 22);
			this.checkUncheckToolStripMenuItem.Text = "Check/Uncheck";
			this.checkUncheckToolStripMenuItem.Click += new System.EventHandler(this.checkUncheckToolStripMenuItem_Click);
			// 
			// removeToolStripMenuItem
			// 
			this.removeToolStripMenuItem.Name = "removeToolStripMenuItem";
			this.removeToolStripMenuItem.Size = new System.Drawing.Size(158, 22);
			this.removeToolStripMenuItem.Text = "Remove";
			this.removeToolStripMenuItem.Click += new System.EventHandler(this.removeToolStripMenuItem_Click);
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.tableLayoutPanel1.ColumnCount = 2;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel1.Controls.Add(this.rightIrisBox, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.leftIrisBox, 1, 0);
			this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 106);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 1;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(737, 342);
			this.tableLayoutPanel1.TabIndex = 3;
			// 
			// rightIrisBox
			// 
			this.rightIrisBox.BorderThickness = 3;
			this.rightIrisBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.rightIrisBox.EnrolledColor = System.Drawing.Color.GreenYellow;
			this.rightIrisBox.Highlight = false;
			this.rightIrisBox.HiglightedColor = System.Drawing.Color.LightBlue;
			this.rightIrisBox.Image = null;
			this.rightIrisBox.IrisImage = ((System.Drawing.Image)(resources.GetObject("rightIrisBox.IrisImage")));
			this.rightIrisBox.Location = new System.Drawing.Point(3, 3);
			this.rightIrisBox.Name = "rightIrisBox";
			this.rightIrisBox.Position = Neurotec.Biometrics.NEPosition.Right;
			this.rightIrisBox.Record = null;
			this.rightIrisBox.SegmentationDetails = null;
			this.rightIrisBox.Selected = true;
			this.rightIrisBox.SelectedColor = System.Drawing.SystemColors.ActiveBorder;
			this.rightIrisBox.Size = new System.Drawing.Size(362, 336);
			this.rightIrisBox.TabIndex = 23;
			this.rightIrisBox.Title = "Right Iris";
			this.rightIrisBox.UnselectedColor = System.Drawing.Color.Transparent;
			this.rightIrisBox.MouseClickIris += new System.EventHandler<System.Windows.Forms.MouseEventArgs>(this.IrisBox_MouseClickIris);
			// 
			// leftIrisBox
			// 
			this.leftIrisBox.BorderThickness = 3;
			this.leftIrisBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.leftIrisBox.EnrolledColor = System.Drawing.Color.GreenYellow;
			this.leftIrisBox.Highlight = false;
			this.leftIrisBox.HiglightedColor = System.Drawing.Color.LightBlue;
			this.leftIrisBox.Image = null;
			this.leftIrisBox.IrisImage = ((System.Drawing.Image)(resources.GetObject("leftIrisBox.IrisImage")));
			this.leftIrisBox.Location = new System.Drawing.Point(371, 3);
			this.leftIrisBox.Name = "leftIrisBox";
			this.leftIrisBox.Position = Neurotec.Biometrics.NEPosition.Left;
			this.leftIrisBox.Record = null;
			this.leftIrisBox.SegmentationDetails = null;
			this.leftIrisBox.Selected = true;
			this.leftIrisBox.SelectedColor = System.Drawing.SystemColors.ActiveBorder;
			this.leftIrisBox.Size = new System.Drawing.Size(363, 336);
			this.leftIrisBox.TabIndex = 0;
			this.leftIrisBox.Title = "Left Iris";
			this.leftIrisBox.UnselectedColor = System.Drawing.Color.Transparent;
			this.leftIrisBox.MouseClickIris += new System.EventHandler<System.Windows.Forms.MouseEventArgs>(this.IrisBox_MouseClickIris);
			// 
			// bwCapture
			// 
			this.bwCapture.WorkerSupportsCancellation = true;
			this.bwCapture.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwCapture_DoWork);
			this.bwCapture.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwCapture_RunWorkerCompleted);
			// 
			// lblNote
			// 
			this.lblNote.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.lblNote.Location = new System.Drawing.Point(3, 70);
			this.lblNote.Name = "lblNote";
			this.lblNote.Size = new System.Drawing.Size(734, 33);
			this.lblNote.TabIndex = 4;
			this.lblNote.Text = resources.GetString("lblNote.Text");
			// 
			// AddIrisesPage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.Controls.Add(this.gbSource);
			this.Controls.Add(this.lblNote);
			this.Controls.Add(this.tableLayoutPanel1);
			this.Controls.Add(this.btnCapture);
			this.Name = "AddIrisesPage";
			this.PageName = "Add iris";
			this.Size = new System.Drawing.Size(743, 451);
			this.Title = "Add irises to template";
			this.PageOpened += new WizardPage.WizardPageOpenEvent(this.AddIrisesPage_PageOpened);
			this.PageClosed += new WizardPage.WizardPageCloseEvent(this.AddIrisesPage_PageClosed);
			this.gbSource.ResumeLayout(false);
			this.gbSource.PerformLayout();
			this.myContextMenuStrip.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.Button btnCapture;
		private System.Windows.Forms.ComboBox cbScanners;
		private System.Windows.Forms.GroupBox gbSource;
		private System.Windows.Forms.RadioButton rbFile;
		private System.Windows.Forms.RadioButton rbScanner;
		private System.Windows.Forms.ContextMenuStrip myContextMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem checkUncheckToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem removeToolStripMenuItem;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.ComponentModel.BackgroundWorker bwCapture;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private IrisView leftIrisBox;
		private System.Windows.Forms.Label lblNote;
		private IrisView rightIrisBox;
	}
}
