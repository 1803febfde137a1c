namespace Neurotec.Samples.LatentFingerprints
{
	partial class LatentFingerprintEditorForm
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
			this.nfView = new Neurotec.Biometrics.Gui.NFView();
			this.panelRight = new System.Windows.Forms.Panel();
			this.lbMinutiae = new System.Windows.Forms.ListBox();
			this.labelHint = new System.Windows.Forms.Label();
			this.btnDelete = new System.Windows.Forms.Button();
			this.btnExtract = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.panelRight.SuspendLayout();
			this.SuspendLayout();
			// 
			// nfView
			// 
			this.nfView.AutoScroll = true;
			this.nfView.BackColor = System.Drawing.SystemColors.Control;
			this.nfView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.nfView.Location = new System.Drawing.Point(0, 0);
			this.nfView.Name = "nfView";
			this.nfView.Size = new System.Drawing.Size(464, 461);
			this.nfView.TabIndex = 0;
			this.nfView.MouseClick += new System.Windows.Forms.MouseEventHandler(this.nfView_MouseClick);
			// 
			// panelRight
			// 
			this.panelRight.Controls.Add(this.lbMinutiae);
			this.panelRight.Controls.Add(this.labelHint);
			this.panelRight.Controls.Add(this.btnDelete);
			this.panelRight.Controls.Add(this.btnExtract);
			this.panelRight.Controls.Add(this.btnOK);
			this.panelRight.Controls.Add(this.btnCancel);
			this.panelRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.panelRight.Location = new System.Drawing.Point(464, 0);
			this.panelRight.Name = "panelRight";
			this.panelRight.Size = new System.Drawing.Size(180, 461);
			this.panelRight.TabIndex = 1;
			// 
			// lbMinutiae
			// 
			this.lbMinutiae.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.lbMinutiae.FormattingEnabled = true;
			this.lbMinutiae.Location = new System.Drawing.Point(6, 44);
			this.lbMinutiae.Name = "lbMinutiae";
			this.lbMinutiae.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.lbMinutiae.Size = new System.Drawing.Size(168, 264);
			this.lbMinutiae.TabIndex = 0;
			this.lbMinutiae.SelectedIndexChanged += new System.EventHandler(this.lbMinutiae_SelectedIndexChanged);
			// 
			// labelHint
			// 
			this.labelHint.Location = new System.Drawing.Point(6, 6);
			this.labelHint.Name = "labelHint";
			this.labelHint.Size = new System.Drawing.Size(168, 35);
			this.labelHint.TabIndex = 1;
			this.labelHint.Text = "Minutiae (click on the image to add one):";
			// 
			// btnDelete
			// 
			this.btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnDelete.Enabled = false;
			this.btnDelete.Location = new System.Drawing.Point(6, 316);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(168, 25);
			this.btnDelete.TabIndex = 2;
			this.btnDelete.Text = "Delete selected";
			this.btnDelete.UseVisualStyleBackColor = true;
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// btnExtract
			// 
			this.btnExtract.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnExtract.Location = new System.Drawing.Point(6, 347);
			this.btnExtract.Name = "btnExtract";
			this.btnExtract.Size = new System.Drawing.Size(168, 25);
			this.btnExtract.TabIndex = 3;
			this.btnExtract.Text = "Extract again";
			this.btnExtract.UseVisualStyleBackColor = true;
			this.btnExtract.Click += new System.EventHandler(this.btnExtract_Click);
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(6, 427);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(80, 25);
			this.btnOK.TabIndex = 4;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(94, 427);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 25);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// LatentFingerprintEditorForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(644, 461);
			this.Controls.Add(this.nfView);
			this.Controls.Add(this.panelRight);
			this.Name = "LatentFingerprintEditorForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Fingerprint editor";
			this.Load += new System.EventHandler(this.LatentFingerprintEditorForm_Load);
			this.panelRight.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private Neurotec.Biometrics.Gui.NFView nfView;
		private System.Windows.Forms.Panel panelRight;
		private System.Windows.Forms.ListBox lbMinutiae;
		private System.Windows.Forms.Label labelHint;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.Button btnExtract;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
	}
}
