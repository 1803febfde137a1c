namespace Neurotec.SampleExplorer
{
	partial class MainForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
			this.tagCloud = new Neurotec.SampleExplorer.TagCloud();
			this.webBrowser = new System.Windows.Forms.WebBrowser();
			this.SuspendLayout();
			// 
			// tagCloud
			// 
			this.tagCloud.Dock = System.Windows.Forms.DockStyle.Top;
			this.tagCloud.Location = new System.Drawing.Point(0, 0);
			this.tagCloud.Name = "tagCloud";
			this.tagCloud.Size = new System.Drawing.Size(784, 20);
			this.tagCloud.TabIndex = 0;
			this.tagCloud.TagSelected += new Neurotec.SampleExplorer.TagCloud.TagSelectedHandler(this.TagCloudTagSelected);
			// 
			// webBrowser
			// 
			this.webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
			this.webBrowser.Location = new System.Drawing.Point(0, 20);
			this.webBrowser.Name = "webBrowser";
			this.webBrowser.Size = new System.Drawing.Size(784, 542);
			this.webBrowser.TabIndex = 1;
			this.webBrowser.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler(this.WebBrowserNavigating);
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(784, 562);
			this.Controls.Add(this.webBrowser);
			this.Controls.Add(this.tagCloud);
			this.Name = "MainForm";
			this.Text = "Briradex Sample Explorer";
			this.Load += new System.EventHandler(this.MainFormLoad);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainFormFormClosed);
			this.ResumeLayout(false);

		}

		#endregion

		private TagCloud tagCloud;
		private System.Windows.Forms.WebBrowser webBrowser;
	}
}
