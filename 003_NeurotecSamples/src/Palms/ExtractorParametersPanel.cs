/*
 * A settings panel that shows the palm extractor's returned image, ridge count and minimum minutia
 * count options, and moves them between its controls and the shared extractor in Tools. Loading
 * always calls Tools.LoadExtractorSettings first, so the controls show the stored settings as
 * applied to that extractor. Saving writes the controls into the extractor, persists the
 * extractor's own values through Tools, then reloads. As a result the controls end up showing what
 * the extractor actually kept. Defaults come from a throwaway extractor and reach the shared one
 * only on a later save.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Neurotec.Biometrics;
using Neurotec.Samples.Dialogs;
using Convert = System.Convert;

namespace Neurotec.Samples.Palms
{
	public class ExtractorParametersPanel: System.Windows.Forms.UserControl, SettingsPanelInterface
	{
		#region Returned image options

		/// <summary>
		/// Choices for the returned image combo box. Each pairs an engine value with its display
		/// text, and the property getter reads the value back from the selected item.
		/// </summary>
		private static readonly Wrapper<NfeReturnedImage>[] extractorReturnedImages = new Wrapper<NfeReturnedImage>[]
			{
				new Wrapper<NfeReturnedImage>(NfeReturnedImage.None, "None"),
				new Wrapper<NfeReturnedImage>(NfeReturnedImage.Binarized, "Binarized"),
				new Wrapper<NfeReturnedImage>(NfeReturnedImage.Skeletonized, "Skeletonized")
			};

		#endregion

		#region Ridge count options

		private static readonly Wrapper<NFRidgeCountsType>[] extractorRidgeCounts = new Wrapper<NFRidgeCountsType>[]
			{
				new Wrapper<NFRidgeCountsType>(NFRidgeCountsType.None, "None"),
				new Wrapper<NFRidgeCountsType>(NFRidgeCountsType.FourNeighbors, "Four neighbors"),
				new Wrapper<NFRidgeCountsType>(NFRidgeCountsType.FourNeighborsWithIndices, "Four neighbors with indexes"),
				new Wrapper<NFRidgeCountsType>(NFRidgeCountsType.EightNeighbors, "Eight neighbors"),
				new Wrapper<NFRidgeCountsType>(NFRidgeCountsType.EightNeighborsWithIndices, "Eight neighbors with indexes")
			};

		#endregion

		#region Construction

		public ExtractorParametersPanel()
		{
			InitializeComponent();
			// Items must be in the combo boxes before LoadSettings runs, because the property
			// setters select among them.
			cbReturnedImage.Items.AddRange(extractorReturnedImages);
			cbRidgeCounts.Items.AddRange(extractorRidgeCounts);

			LoadSettings();
		}

		#endregion

		#region Private methods

		private NfeReturnedImage ReturnedImage
		{
			get { return ((Wrapper<NfeReturnedImage>) cbReturnedImage.SelectedItem).Value; }
			set { cbReturnedImage.SelectedItem = value; }
		}

		private bool UseMinimalMinutiaeCount
		{
			get { return chbMinimalMinutiaCount.Checked; }
			set { chbMinimalMinutiaCount.Checked = value; }
		}

		private int MinimalMinutiaeCount
		{
			get { return Convert.ToInt32(nudMinimalMinutiaCount.Value); }
			set { nudMinimalMinutiaCount.Value = value; }
		}

		private NFRidgeCountsType RidgeCounts
		{
			get { return ((Wrapper<NFRidgeCountsType>) cbRidgeCounts.SelectedItem).Value; }
			set { cbRidgeCounts.SelectedItem = value; }
		}

		#endregion

		/// <summary>
		/// The count box is editable only while the check box is ticked. SaveSettings stores an
		/// unticked box as a minimum of 0.
		/// </summary>
		private void chbMinimalMinutiaCount_CheckedChanged(object sender, System.EventArgs e)
		{
			nudMinimalMinutiaCount.Enabled = chbMinimalMinutiaCount.Checked;
		}

		#region SettingsPanelInterface Members

		public string DisplayName
		{
			get { return "Palms"; }
		}

		public void SaveSettings()
		{
			NFExtractor extractor = Tools.Extractor;
			// Each property is set in its own try block, so one rejected value is reported without
			// skipping the rest.
			try
			{
				extractor.ExtractedRidgeCounts = RidgeCounts;
			}
			catch (Exception ex)
			{
				Utilities.ShowError(ex);
			}
			try
			{
				extractor.ReturnedImage = ReturnedImage;
			}
			catch (Exception ex)
			{
				Utilities.ShowError(ex);
			}
			try
			{
				if (chbMinimalMinutiaCount.Checked)
				{
					extractor.MinMinutiaCount = MinimalMinutiaeCount;
				}
				else
				{
					extractor.MinMinutiaCount = 0;
				}
			}
			catch (Exception ex)
			{
				Utilities.ShowError(ex);
			}
			Tools.SaveExtractorSettings();
			// The saved settings are reloaded through a reset extractor. A value the extractor
			// refused therefore shows as the value it kept, not as the rejected choice.
			LoadSettings();
		}

		/// <summary>
		/// MinimalMinutiaeCount is set before the check box is ticked or cleared, so the count box
		/// already holds the value when its enabled state changes.
		/// </summary>
		private void UpdateSettingsUsingExtractor(NFExtractor extractor)
		{
			ReturnedImage = extractor.ReturnedImage;
			MinimalMinutiaeCount = extractor.MinMinutiaCount;
			// A minimum of 0 means the option is off. For example, 10 ticks the box and shows 10,
			// while 0 clears it and leaves 0 in the box.
			UseMinimalMinutiaeCount = extractor.MinMinutiaCount > 0;
			RidgeCounts = extractor.ExtractedRidgeCounts;
		}

		public void LoadSettings()
		{
			Tools.LoadExtractorSettings();
			NFExtractor extractor = Tools.Extractor;
			UpdateSettingsUsingExtractor(extractor);
		}

		public void LoadDefaultSettings()
		{
			// The temporary extractor is built the same way as Tools.Extractor and is disposed
			// right away. Only the controls change here.
			using (NFExtractor extractor = new NFExtractor(true))
			{
				UpdateSettingsUsingExtractor(extractor);
			}
		}

		#endregion

		#region Designer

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
			this.cbRidgeCounts = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.nudMinimalMinutiaCount = new System.Windows.Forms.NumericUpDown();
			this.chbMinimalMinutiaCount = new System.Windows.Forms.CheckBox();
			this.vfeReturnedImageLabel = new System.Windows.Forms.Label();
			this.cbReturnedImage = new System.Windows.Forms.ComboBox();
			((System.ComponentModel.ISupportInitialize)(this.nudMinimalMinutiaCount)).BeginInit();
			this.SuspendLayout();
			// 
			// cbRidgeCounts
			// 
			this.cbRidgeCounts.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbRidgeCounts.FormattingEnabled = true;
			this.cbRidgeCounts.Location = new System.Drawing.Point(137, 30);
			this.cbRidgeCounts.Name = "cbRidgeCounts";
			this.cbRidgeCounts.Size = new System.Drawing.Size(147, 21);
			this.cbRidgeCounts.TabIndex = 39;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(4, 33);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(73, 13);
			this.label2.TabIndex = 38;
			this.label2.Text = "Ridge counts:";
			// 
			// nudMinimalMinutiaCount
			// 
			this.nudMinimalMinutiaCount.Location = new System.Drawing.Point(137, 57);
			this.nudMinimalMinutiaCount.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
			this.nudMinimalMinutiaCount.Name = "nudMinimalMinutiaCount";
			this.nudMinimalMinutiaCount.Size = new System.Drawing.Size(58, 20);
			this.nudMinimalMinutiaCount.TabIndex = 34;
			this.nudMinimalMinutiaCount.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
			// 
			// chbMinimalMinutiaCount
			// 
			this.chbMinimalMinutiaCount.AutoSize = true;
			this.chbMinimalMinutiaCount.Checked = true;
			this.chbMinimalMinutiaCount.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chbMinimalMinutiaCount.Location = new System.Drawing.Point(7, 58);
			this.chbMinimalMinutiaCount.Name = "chbMinimalMinutiaCount";
			this.chbMinimalMinutiaCount.Size = new System.Drawing.Size(127, 17);
			this.chbMinimalMinutiaCount.TabIndex = 33;
			this.chbMinimalMinutiaCount.Text = "Mi&nimal minutia count";
			this.chbMinimalMinutiaCount.UseVisualStyleBackColor = true;
			this.chbMinimalMinutiaCount.CheckedChanged += new System.EventHandler(this.chbMinimalMinutiaCount_CheckedChanged);
			// 
			// vfeReturnedImageLabel
			// 
			this.vfeReturnedImageLabel.AutoSize = true;
			this.vfeReturnedImageLabel.Location = new System.Drawing.Point(4, 6);
			this.vfeReturnedImageLabel.Name = "vfeReturnedImageLabel";
			this.vfeReturnedImageLabel.Size = new System.Drawing.Size(85, 13);
			this.vfeReturnedImageLabel.TabIndex = 32;
			this.vfeReturnedImageLabel.Text = "Returned &image:";
			// 
			// cbReturnedImage
			// 
			this.cbReturnedImage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbReturnedImage.FormattingEnabled = true;
			this.cbReturnedImage.Location = new System.Drawing.Point(137, 3);
			this.cbReturnedImage.Name = "cbReturnedImage";
			this.cbReturnedImage.Size = new System.Drawing.Size(147, 21);
			this.cbReturnedImage.TabIndex = 31;
			// 
			// ExtractorParametersPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.cbRidgeCounts);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.nudMinimalMinutiaCount);
			this.Controls.Add(this.chbMinimalMinutiaCount);
			this.Controls.Add(this.vfeReturnedImageLabel);
			this.Controls.Add(this.cbReturnedImage);
			this.Name = "ExtractorParametersPanel";
			this.Size = new System.Drawing.Size(292, 88);
			((System.ComponentModel.ISupportInitialize)(this.nudMinimalMinutiaCount)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.ComboBox cbRidgeCounts;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.NumericUpDown nudMinimalMinutiaCount;
		private System.Windows.Forms.CheckBox chbMinimalMinutiaCount;
		private System.Windows.Forms.Label vfeReturnedImageLabel;
		private System.Windows.Forms.ComboBox cbReturnedImage;
	}
}
