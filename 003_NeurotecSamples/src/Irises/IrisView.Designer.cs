using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Neurotec.Samples.Common;

namespace Neurotec.Samples.Irises
{
	partial class IrisView
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IrisView));
			this.label1 = new System.Windows.Forms.Label();
			this.neView = new Neurotec.Biometrics.Gui.NEView();
			this.horizontalZoomSlider = new Neurotec.Samples.Common.HorizontalZoomSlider();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(186)));
			this.label1.Location = new System.Drawing.Point(12, 7);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(30, 20);
			this.label1.TabIndex = 13;
			this.label1.Text = "Iris";
			// 
			// neView
			// 
			this.neView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.neView.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("neView.BackgroundImage")));
			this.neView.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.neView.Image = null;
			this.neView.Location = new System.Drawing.Point(4, 33);
			this.neView.Name = "neView";
			this.neView.OuterBoundaryColor = System.Drawing.Color.Yellow;
			this.neView.OuterBoundaryWidth = 2;
			this.neView.SegmentationDetails = null;
			this.neView.Size = new System.Drawing.Size(331, 330);
			this.neView.TabIndex = 17;
			this.neView.MouseClick += new System.Windows.Forms.MouseEventHandler(this.neView_MouseClick);
			// 
			// horizontalZoomSlider
			// 
			this.horizontalZoomSlider.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.horizontalZoomSlider.Location = new System.Drawing.Point(151, 7);
			this.horizontalZoomSlider.Name = "horizontalZoomSlider";
			this.horizontalZoomSlider.Size = new System.Drawing.Size(184, 24);
			this.horizontalZoomSlider.TabIndex = 19;
			this.horizontalZoomSlider.ZoomValue = 1F;
			this.horizontalZoomSlider.ZoomValueChanged += new System.EventHandler<Neurotec.Samples.Common.ZoomEventArgs>(this.horizontalZoomSlider_ZoomValueChanged);
			// 
			// IrisView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.neView);
			this.Controls.Add(this.horizontalZoomSlider);
			this.Controls.Add(this.label1);
			this.Name = "IrisView";
			this.Size = new System.Drawing.Size(338, 366);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.IrisView_Paint);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
		private System.Windows.Forms.Label label1;
		private Neurotec.Biometrics.Gui.NEView neView;
		private HorizontalZoomSlider horizontalZoomSlider;
	}
}
