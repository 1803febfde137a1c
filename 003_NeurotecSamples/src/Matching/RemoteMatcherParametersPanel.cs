/*
 * A user control that edits the remote matching options (query text, task mode and an optional
 * results limit) and copies them to and from the shared Settings.Default store. LoadSettings or
 * LoadDefaultSettings fill the controls, and SaveSettings writes them back and persists them.
 */
namespace Neurotec.Samples.Matching
{
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;

	using Neurotec.Cluster;
	using Neurotec.IO;

	public class RemoteMatcherParametersPanel : UserControl, SettingsPanelInterface
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox tbQueryString;
		private System.Windows.Forms.NumericUpDown nudResultsLimit;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.CheckBox chbResultsLimit;
		private System.Windows.Forms.ComboBox cbTaskMode;

		public RemoteMatcherParametersPanel()
		{
			InitializeComponent();

			// The list must hold its entries before LoadSettings tries to select a task mode.
			this.cbTaskMode.Items.AddRange(taskModes);

			LoadSettings();
		}

		public string DisplayName { get { return "Remote"; } }

		private ClusterTaskMode TaskMode
		{
			get
			{
				// Items are Wrapper objects from taskModes, so the selection is unwrapped to its
				// enum value; an item must be selected.
				Wrapper<ClusterTaskMode> item = (Wrapper<ClusterTaskMode>)cbTaskMode.SelectedItem;
				return item.Value;
			}
			set
			{
				cbTaskMode.SelectedItem = value;
			}
		}

		#region public functions

		public void SaveSettings()
		{
			Settings settings = Settings.Default;

			settings.UseResultsLimit = this.chbResultsLimit.Checked;
			// The control keeps the value between 1 and 10000, so the decimal always fits an int.
			settings.ResultsLimit = Convert.ToInt32(this.nudResultsLimit.Value);

			settings.TaskMode = this.TaskMode;
			settings.Query = this.tbQueryString.Text;

			settings.Save();
		}

		public void LoadSettings()
		{
			Settings settings = Settings.Default;

			// Each read is guarded separately because a Settings read can throw (on Mono a null
			// stored value raises NullReferenceException), so one bad value falls back to its
			// default without losing the others.
			try
			{
				this.chbResultsLimit.Checked = settings.UseResultsLimit;
			}
			catch { this.chbResultsLimit.Checked = false; }

			try
			{
				// A stored value outside 1–10000, such as 0, makes this assignment throw, and the
				// limit reverts to 100.
				this.nudResultsLimit.Value = settings.ResultsLimit;
			}
			catch { this.nudResultsLimit.Value = 100; }

			try
			{
				this.TaskMode = settings.TaskMode;
			}
			catch { this.TaskMode = Neurotec.Cluster.ClusterTaskMode.Normal; }

			try
			{
				this.tbQueryString.Text = settings.Query;
			}
			catch { this.tbQueryString.Text = "SELECT node_id, dbid FROM node_tbl"; }

			// Setting Checked raises CheckedChanged only when the value changes, so this call
			// syncs the limit box even when it stays the same.
			ValidateCheckBoxes();
		}

		public void LoadDefaultSettings()
		{
			this.chbResultsLimit.Checked = false;
			this.nudResultsLimit.Value = 100;

			this.TaskMode = Neurotec.Cluster.ClusterTaskMode.Normal;
			this.tbQueryString.Text = "SELECT node_id, dbid FROM node_tbl";

			ValidateCheckBoxes();
		}

		#endregion

		#region private functions

		private void ValidateCheckBoxes()
		{
			this.nudResultsLimit.Enabled = chbResultsLimit.Checked;
		}

		private void chbResultsLimit_CheckedChanged(object sender, EventArgs e)
		{
			this.nudResultsLimit.Enabled = chbResultsLimit.Checked;
        }

		#endregion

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
			this.label5 = new System.Windows.Forms.Label();
			this.tbQueryString = new System.Windows.Forms.TextBox();
			this.nudResultsLimit = new System.Windows.Forms.NumericUpDown();
			this.label4 = new System.Windows.Forms.Label();
			this.chbResultsLimit = new System.Windows.Forms.CheckBox();
			this.cbTaskMode = new System.Windows.Forms.ComboBox();
			((System.ComponentModel.ISupportInitialize)(this.nudResultsLimit)).BeginInit();
			this.SuspendLayout();
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(4, 6);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(35, 13);
			this.label5.TabIndex = 12;
			this.label5.Text = "Query";
			// 
			// tbQueryString
			// 
			this.tbQueryString.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tbQueryString.Location = new System.Drawing.Point(45, 3);
			this.tbQueryString.Name = "tbQueryString";
			this.tbQueryString.Size = new System.Drawing.Size(207, 20);
			this.tbQueryString.TabIndex = 13;
			this.tbQueryString.Text = "SELECT node_id, dbid FROM node_tbl";
			// 
			// nudResultsLimit
			// 
			this.nudResultsLimit.Location = new System.Drawing.Point(132, 56);
			this.nudResultsLimit.Maximum = new decimal(new int[] {
			10000,
			0,
			0,
			0});
			this.nudResultsLimit.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.nudResultsLimit.Name = "nudResultsLimit";
			this.nudResultsLimit.Size = new System.Drawing.Size(60, 20);
			this.nudResultsLimit.TabIndex = 17;
			this.nudResultsLimit.Value = new decimal(new int[] {
			100,
			0,
			0,
			0});
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(4, 32);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(63, 13);
			this.label4.TabIndex = 14;
			this.label4.Text = "Task mode:";
			// 
			// chbResultsLimit
			// 
			this.chbResultsLimit.AutoSize = true;
			this.chbResultsLimit.Checked = true;
			this.chbResultsLimit.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chbResultsLimit.Location = new System.Drawing.Point(7, 57);
			this.chbResultsLimit.Name = "chbResultsLimit";
			this.chbResultsLimit.Size = new System.Drawing.Size(84, 17);
			this.chbResultsLimit.TabIndex = 16;
			this.chbResultsLimit.Text = "Results limit:";
			this.chbResultsLimit.UseVisualStyleBackColor = true;
			this.chbResultsLimit.CheckedChanged += new System.EventHandler(this.chbResultsLimit_CheckedChanged);
			// 
			// cbTaskMode
			// 
			this.cbTaskMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbTaskMode.FormattingEnabled = true;
			this.cbTaskMode.Location = new System.Drawing.Point(132, 29);
			this.cbTaskMode.Name = "cbTaskMode";
			this.cbTaskMode.Size = new System.Drawing.Size(80, 21);
			this.cbTaskMode.TabIndex = 15;
			// 
			// RemoteMatcherParametersPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.label5);
			this.Controls.Add(this.tbQueryString);
			this.Controls.Add(this.nudResultsLimit);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.chbResultsLimit);
			this.Controls.Add(this.cbTaskMode);
			this.Name = "RemoteIdentificationParametersPanel";
			this.Size = new System.Drawing.Size(255, 92);
			((System.ComponentModel.ISupportInitialize)(this.nudResultsLimit)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

        /// <summary>
        /// Shared by all instances; pairs each ClusterTaskMode with the text shown in the list.
        /// </summary>
        private static readonly Wrapper<ClusterTaskMode>[] taskModes = new Wrapper<ClusterTaskMode>[]
        {
            new Wrapper<ClusterTaskMode>(ClusterTaskMode.Normal, "Normal"),
            new Wrapper<ClusterTaskMode>(ClusterTaskMode.Details, "Details"),
            new Wrapper<ClusterTaskMode>(ClusterTaskMode.First, "First"),
        };
    }
}
