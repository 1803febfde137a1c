namespace Neurotec.Samples.TenPrintCards
{
	partial class TenPrintCardForm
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

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pbCard = new System.Windows.Forms.PictureBox();
			this.panelRight = new System.Windows.Forms.Panel();
			this.btnSelectScanner = new System.Windows.Forms.Button();
			this.btnScan = new System.Windows.Forms.Button();
			this.lbFingers = new System.Windows.Forms.ListBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.pbCard)).BeginInit();
			this.panelRight.SuspendLayout();
			this.SuspendLayout();
			// 
			// pbCard
			// 
			this.pbCard.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pbCard.Location = new System.Drawing.Point(0, 0);
			this.pbCard.Name = "pbCard";
			this.pbCard.Size = new System.Drawing.Size(464, 461);
			this.pbCard.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.pbCard.TabIndex = 0;
			this.pbCard.TabStop = false;
			// 
			// panelRight
			// 
			this.panelRight.Controls.Add(this.btnSelectScanner);
			this.panelRight.Controls.Add(this.btnScan);
			this.panelRight.Controls.Add(this.lbFingers);
			this.panelRight.Controls.Add(this.btnOK);
			this.panelRight.Controls.Add(this.btnCancel);
			this.panelRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.panelRight.Location = new System.Drawing.Point(464, 0);
			this.panelRight.Name = "panelRight";
			this.panelRight.Size = new System.Drawing.Size(220, 461);
			this.panelRight.TabIndex = 1;
			// 
			// btnSelectScanner
			// 
			this.btnSelectScanner.Location = new System.Drawing.Point(6, 6);
			this.btnSelectScanner.Name = "btnSelectScanner";
			this.btnSelectScanner.Size = new System.Drawing.Size(208, 25);
			this.btnSelectScanner.TabIndex = 0;
			this.btnSelectScanner.Text = "Select scanner...";
			this.btnSelectScanner.UseVisualStyleBackColor = true;
			this.btnSelectScanner.Click += new System.EventHandler(this.btnSelectScanner_Click);
			// 
			// btnScan
			// 
			this.btnScan.Location = new System.Drawing.Point(6, 37);
			this.btnScan.Name = "btnScan";
			this.btnScan.Size = new System.Drawing.Size(208, 25);
			this.btnScan.TabIndex = 1;
			this.btnScan.Text = "Scan card";
			this.btnScan.UseVisualStyleBackColor = true;
			this.btnScan.Click += new System.EventHandler(this.btnScan_Click);
			// 
			// lbFingers
			// 
			this.lbFingers.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.lbFingers.FormattingEnabled = true;
			this.lbFingers.Location = new System.Drawing.Point(6, 68);
			this.lbFingers.Name = "lbFingers";
			this.lbFingers.Size = new System.Drawing.Size(208, 342);
			this.lbFingers.TabIndex = 2;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Enabled = false;
			this.btnOK.Location = new System.Drawing.Point(6, 427);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(100, 25);
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(114, 427);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(100, 25);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// TenPrintCardForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(684, 461);
			this.Controls.Add(this.pbCard);
			this.Controls.Add(this.panelRight);
			this.Name = "TenPrintCardForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Ten-print card";
			this.Shown += new System.EventHandler(this.TenPrintCardForm_Shown);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.TenPrintCardForm_FormClosed);
			((System.ComponentModel.ISupportInitialize)(this.pbCard)).EndInit();
			this.panelRight.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.PictureBox pbCard;
		private System.Windows.Forms.Panel panelRight;
		private System.Windows.Forms.Button btnSelectScanner;
		private System.Windows.Forms.Button btnScan;
		private System.Windows.Forms.ListBox lbFingers;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
	}
}
