namespace Neurotec.Samples.Irises
{
	partial class MatcherParametersPanel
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

		private void InitializeComponent()
		{
			this.cbThreshold = new System.Windows.Forms.ComboBox();
			this.cbSpeed = new System.Windows.Forms.ComboBox();
			this.nudMaxRotation = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.nudMinMatchedIrisCount = new System.Windows.Forms.NumericUpDown();
			this.cbMinMatchedIrisCountThreshold = new System.Windows.Forms.ComboBox();
			((System.ComponentModel.ISupportInitialize)(this.nudMaxRotation)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMinMatchedIrisCount)).BeginInit();
			this.SuspendLayout();
			// 
			// cbThreshold
			// 
			this.cbThreshold.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbThreshold.FormattingEnabled = true;
			this.cbThreshold.Location = new System.Drawing.Point(182, 30);
			this.cbThreshold.Name = "cbThreshold";
			this.cbThreshold.Size = new System.Drawing.Size(100, 21);
			this.cbThreshold.TabIndex = 7;
			// 
			// cbSpeed
			// 
			this.cbSpeed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbSpeed.FormattingEnabled = true;
			this.cbSpeed.Location = new System.Drawing.Point(182, 3);
			this.cbSpeed.Name = "cbSpeed";
			this.cbSpeed.Size = new System.Drawing.Size(100, 21);
			this.cbSpeed.TabIndex = 5;
			// 
			// nudMaxRotation
			// 
			this.nudMaxRotation.Location = new System.Drawing.Point(182, 57);
			this.nudMaxRotation.Maximum = new decimal(new int[] {
			180,
			0,
			0,
			0});
			this.nudMaxRotation.Name = "nudMaxRotation";
			this.nudMaxRotation.Size = new System.Drawing.Size(100, 20);
			this.nudMaxRotation.TabIndex = 9;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(3, 6);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(38, 13);
			this.label1.TabIndex = 10;
			this.label1.Text = "Speed";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(3, 33);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(54, 13);
			this.label2.TabIndex = 11;
			this.label2.Text = "Threshold";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(3, 59);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(83, 13);
			this.label3.TabIndex = 12;
			this.label3.Text = "Maximal rotation";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(3, 85);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(142, 13);
			this.label4.TabIndex = 13;
			this.label4.Text = "Minimal matched irises count";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(3, 112);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(173, 13);
			this.label5.TabIndex = 14;
			this.label5.Text = "Min. matched irises count threshold";
			// 
			// nudMinMatchedIrisCount
			// 
			this.nudMinMatchedIrisCount.Location = new System.Drawing.Point(182, 83);
			this.nudMinMatchedIrisCount.Maximum = new decimal(new int[] {
			255,
			0,
			0,
			0});
			this.nudMinMatchedIrisCount.Name = "nudMinMatchedIrisCount";
			this.nudMinMatchedIrisCount.Size = new System.Drawing.Size(100, 20);
			this.nudMinMatchedIrisCount.TabIndex = 15;
			// 
			// cbMinMatchedIrisCountThreshold
			// 
			this.cbMinMatchedIrisCountThreshold.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbMinMatchedIrisCountThreshold.FormattingEnabled = true;
			this.cbMinMatchedIrisCountThreshold.Location = new System.Drawing.Point(182, 109);
			this.cbMinMatchedIrisCountThreshold.Name = "cbMinMatchedIrisCountThreshold";
			this.cbMinMatchedIrisCountThreshold.Size = new System.Drawing.Size(100, 21);
			this.cbMinMatchedIrisCountThreshold.TabIndex = 16;
			// 
			// MatcherParametersPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.cbMinMatchedIrisCountThreshold);
			this.Controls.Add(this.nudMinMatchedIrisCount);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.nudMaxRotation);
			this.Controls.Add(this.cbThreshold);
			this.Controls.Add(this.cbSpeed);
			this.Name = "MatcherParametersPanel";
			this.Size = new System.Drawing.Size(293, 148);
			((System.ComponentModel.ISupportInitialize)(this.nudMaxRotation)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMinMatchedIrisCount)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.ComboBox cbThreshold;
		private System.Windows.Forms.ComboBox cbSpeed;
		private System.Windows.Forms.NumericUpDown nudMaxRotation;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.NumericUpDown nudMinMatchedIrisCount;
		private System.Windows.Forms.ComboBox cbMinMatchedIrisCountThreshold;
	}
}
