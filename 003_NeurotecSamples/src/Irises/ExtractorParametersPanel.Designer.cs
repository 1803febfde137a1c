using System.ComponentModel;
namespace Neurotec.Samples.Irises
{
	partial class ExtractorParametersPanel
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
			this.chbDeinterlance = new System.Windows.Forms.CheckBox();
			this.nudInnerFrom = new System.Windows.Forms.NumericUpDown();
			this.nudInnerTo = new System.Windows.Forms.NumericUpDown();
			this.nudOuterFrom = new System.Windows.Forms.NumericUpDown();
			this.nudOuterTo = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.nudInnerFrom)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudInnerTo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudOuterFrom)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudOuterTo)).BeginInit();
			this.SuspendLayout();
			// 
			// chbDeinterlance
			// 
			this.chbDeinterlance.AutoSize = true;
			this.chbDeinterlance.Checked = true;
			this.chbDeinterlance.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chbDeinterlance.Location = new System.Drawing.Point(6, 3);
			this.chbDeinterlance.Name = "chbDeinterlance";
			this.chbDeinterlance.Size = new System.Drawing.Size(86, 17);
			this.chbDeinterlance.TabIndex = 1;
			this.chbDeinterlance.Text = "Deinterlance";
			this.chbDeinterlance.UseVisualStyleBackColor = true;
			// 
			// nudInnerFrom
			// 
			this.nudInnerFrom.Location = new System.Drawing.Point(114, 21);
			this.nudInnerFrom.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.nudInnerFrom.Name = "nudInnerFrom";
			this.nudInnerFrom.Size = new System.Drawing.Size(60, 20);
			this.nudInnerFrom.TabIndex = 2;
			this.nudInnerFrom.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
			// 
			// nudInnerTo
			// 
			this.nudInnerTo.Location = new System.Drawing.Point(114, 47);
			this.nudInnerTo.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.nudInnerTo.Name = "nudInnerTo";
			this.nudInnerTo.Size = new System.Drawing.Size(60, 20);
			this.nudInnerTo.TabIndex = 3;
			this.nudInnerTo.Value = new decimal(new int[] {
            80,
            0,
            0,
            0});
			// 
			// nudOuterFrom
			// 
			this.nudOuterFrom.Location = new System.Drawing.Point(114, 73);
			this.nudOuterFrom.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.nudOuterFrom.Name = "nudOuterFrom";
			this.nudOuterFrom.Size = new System.Drawing.Size(60, 20);
			this.nudOuterFrom.TabIndex = 4;
			this.nudOuterFrom.Value = new decimal(new int[] {
            70,
            0,
            0,
            0});
			// 
			// nudOuterTo
			// 
			this.nudOuterTo.Location = new System.Drawing.Point(114, 99);
			this.nudOuterTo.Maximum = new decimal(new int[] {
            200,
            0,
            0,
            0});
			this.nudOuterTo.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.nudOuterTo.Name = "nudOuterTo";
			this.nudOuterTo.Size = new System.Drawing.Size(60, 20);
			this.nudOuterTo.TabIndex = 5;
			this.nudOuterTo.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(3, 23);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(95, 13);
			this.label1.TabIndex = 6;
			this.label1.Text = "Inner boundry from";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(3, 49);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(84, 13);
			this.label2.TabIndex = 7;
			this.label2.Text = "Inner boundry to";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(3, 101);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(86, 13);
			this.label3.TabIndex = 8;
			this.label3.Text = "Outer boundry to";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(3, 75);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(97, 13);
			this.label4.TabIndex = 9;
			this.label4.Text = "Outer boundry from";
			// 
			// ExtractorParametersPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.nudOuterTo);
			this.Controls.Add(this.nudOuterFrom);
			this.Controls.Add(this.nudInnerTo);
			this.Controls.Add(this.nudInnerFrom);
			this.Controls.Add(this.chbDeinterlance);
			this.Name = "ExtractorParametersPanel";
			this.Size = new System.Drawing.Size(190, 133);
			((System.ComponentModel.ISupportInitialize)(this.nudInnerFrom)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudInnerTo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudOuterFrom)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudOuterTo)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
        private System.Windows.Forms.CheckBox chbDeinterlance;
        private System.Windows.Forms.NumericUpDown nudInnerFrom;
        private System.Windows.Forms.NumericUpDown nudInnerTo;
        private System.Windows.Forms.NumericUpDown nudOuterFrom;
        private System.Windows.Forms.NumericUpDown nudOuterTo;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;

        #endregion
    }
}
