/*
 * A settings panel for palm matching speed, maximal rotation, minimum matched palms count and its
 * threshold. WizardData.UseLocalDb decides where the values live. With a local database they go to
 * LocalMatcher's matcher and are persisted from it through Tools. Otherwise they are written
 * straight to Settings, which Tools.AddRemoteMatcherParametersFromApplicationSettings reads for
 * remote matching. Loading follows the same split, and defaults are read from a fresh NMatcher.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Neurotec.Biometrics;
using Neurotec.Samples.Dialogs;
using Convert = System.Convert;

namespace Neurotec.Samples.Palms
{
	public class MatcherParametersPanel : UserControl, SettingsPanelInterface
	{
		#region Matching thresholds

		/// <summary>
		/// The stored threshold is the int, and the text is only displayed. In this table each step
		/// of 12 matches a tenfold drop in the shown percentage; for example, 24 shows 1% and 36
		/// shows 0.1%.
		/// </summary>
		private static readonly Wrapper<int>[] matchingThresholds = new Wrapper<int>[]
			{
				new Wrapper<int>(12, "10%"),
				new Wrapper<int>(24, "1%"),
				new Wrapper<int>(36, "0.1%"),
				new Wrapper<int>(48, "0.01%"),
				new Wrapper<int>(60, "0.001%"),
				new Wrapper<int>(72, "0.0001%")
			};

		#endregion

		#region Matching speeds

		private static readonly Wrapper<NMatchingSpeed>[] matchingSpeeds = new Wrapper<NMatchingSpeed>[]
			{
				new Wrapper<NMatchingSpeed>(NMatchingSpeed.Low, "Low"),
				new Wrapper<NMatchingSpeed>(NMatchingSpeed.Medium, "Medium"),
				new Wrapper<NMatchingSpeed>(NMatchingSpeed.High, "High")
			};

		#endregion

		#region Construction

		public MatcherParametersPanel()
		{
			InitializeComponent();
			// Items must be added before LoadSettings, because the property setters select among
			// them.
			cbSpeed.Items.AddRange(matchingSpeeds);
			cbMinMatchedPalmsCountThreshold.Items.AddRange(matchingThresholds);
			LoadSettings();
		}

		#endregion

		#region Private methods

		/// <summary>
		/// The numeric box holds degrees, limited to 0 through 180 by its designer settings. The
		/// getter converts degrees to the byte form that the matcher and Settings store, using
		/// Utilities, and the setter converts back.
		/// </summary>
		private byte MaximalRotation
		{
			get
			{
				int value = Convert.ToInt32(nudMaxRotation.Value);
				return Utilities.MaximalRotationFromDegrees(value);
			}
			set
			{
				nudMaxRotation.Value = Utilities.MaximalRotationToDegrees(value);
			}
		}

		private NMatchingSpeed MatcherSpeed
		{
			get { return ((Wrapper<NMatchingSpeed>) cbSpeed.SelectedItem).Value; }
			set { cbSpeed.SelectedItem = value; }
		}

		private int MatchedPalmsCountThreshold
		{
			get { return ((Wrapper<int>) cbMinMatchedPalmsCountThreshold.SelectedItem).Value; }
			set { cbMinMatchedPalmsCountThreshold.SelectedItem = value; }
		}

		#endregion

		#region SettingsPanelInterface Members

		public string DisplayName
		{
			get { return "Palms"; }
		}

		public void SaveSettings()
		{
			if (WizardData.UseLocalDb)
			{
				// Local case: each value goes to the shared local matcher in its own try block, so
				// one rejected value is reported and the others still apply.
				NMatcher matcher = LocalMatcher.Instance.Matcher;
				try
				{
					matcher.PalmsMatchingSpeed = MatcherSpeed;
				}
				catch (Exception ex)
				{
					Utilities.ShowError(ex);
				}
				try
				{
					matcher.PalmsMaximalRotation = MaximalRotation;
				}
				catch (Exception ex)
				{
					Utilities.ShowError(ex);
				}
				try
				{
					matcher.PalmsMinMatchedCount = Convert.ToInt32(nudMinMatchedPalmsCount.Value);
				}
				catch (Exception ex)
				{
					Utilities.ShowError(ex);
				}
				try
				{
					matcher.PalmsMinMatchedCountThreshold = MatchedPalmsCountThreshold;
				}
				catch (Exception ex)
				{
					Utilities.ShowError(ex);
				}
				// Settings are persisted from the matcher rather than from the controls, so a
				// value the matcher rejected is stored as the value it kept.
				Tools.SaveMatcherSettings(matcher);
			}
			else
			{
				// Remote case: no matcher is touched, and the control values go straight to
				// Settings and are saved.
				Settings settings = Settings.Default;
				settings.MatcherSpeed = MatcherSpeed;
				settings.MatcherMaximalRotation = MaximalRotation;
				settings.MatcherMinimalMatchedPalmsCount = Convert.ToInt32(nudMinMatchedPalmsCount.Value);
				settings.MatcherMinimalMatchedPalmsThreshold = MatchedPalmsCountThreshold;
				settings.Save();
			}
		}

		public void LoadSettings()
		{
			if (WizardData.UseLocalDb)
			{
				NMatcher matcher = LocalMatcher.Instance.Matcher;
				// Stored settings are applied to the shared matcher first, and the controls then
				// show what the matcher holds.
				Tools.LoadMatcherSettings(matcher);
				MatcherSpeed = matcher.PalmsMatchingSpeed;
				MaximalRotation = matcher.PalmsMaximalRotation;
				nudMinMatchedPalmsCount.Value = matcher.PalmsMinMatchedCount;
				MatchedPalmsCountThreshold = matcher.PalmsMinMatchedCountThreshold;
			}
			else
			{
				// Defaults fill every control first. Any stored value that fails to read or set,
				// with its error swallowed below, leaves that default in place.
				LoadDefaultSettings();
				Settings settings = Settings.Default;
				try
				{
					MatcherSpeed = settings.MatcherSpeed;
				}
				catch {}
				try
				{
					MaximalRotation = settings.MatcherMaximalRotation;
				}
				catch {}
				try
				{
					nudMinMatchedPalmsCount.Value = settings.MatcherMinimalMatchedPalmsCount;
				}
				catch {}
				try
				{
					MatchedPalmsCountThreshold = settings.MatcherMinimalMatchedPalmsThreshold;
				}
				catch {}
			}
		}

		public void LoadDefaultSettings()
		{
			// Defaults are read from a temporary matcher that is disposed afterwards. Neither the
			// shared matcher nor Settings changes until SaveSettings runs.
			using (NMatcher matcher = new NMatcher())
			{
				MatcherSpeed = matcher.PalmsMatchingSpeed;
				nudMinMatchedPalmsCount.Value = matcher.PalmsMinMatchedCount;
				MatchedPalmsCountThreshold = matcher.PalmsMinMatchedCountThreshold;
				MaximalRotation = matcher.PalmsMaximalRotation;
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
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.cbMinMatchedPalmsCountThreshold = new System.Windows.Forms.ComboBox();
			this.nudMinMatchedPalmsCount = new System.Windows.Forms.NumericUpDown();
			this.nudMaxRotation = new System.Windows.Forms.NumericUpDown();
			this.cbSpeed = new System.Windows.Forms.ComboBox();
			((System.ComponentModel.ISupportInitialize)(this.nudMinMatchedPalmsCount)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMaxRotation)).BeginInit();
			this.SuspendLayout();
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(3, 88);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(177, 13);
			this.label5.TabIndex = 22;
			this.label5.Text = "Min. matched palms count threshold";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(3, 63);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(146, 13);
			this.label4.TabIndex = 21;
			this.label4.Text = "Minimal matched palms count";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(3, 32);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(83, 13);
			this.label3.TabIndex = 20;
			this.label3.Text = "Maximal rotation";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(3, 5);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(38, 13);
			this.label1.TabIndex = 19;
			this.label1.Text = "Speed";
			// 
			// cbMinMatchedPalmsCountThreshold
			// 
			this.cbMinMatchedPalmsCountThreshold.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbMinMatchedPalmsCountThreshold.FormattingEnabled = true;
			this.cbMinMatchedPalmsCountThreshold.Location = new System.Drawing.Point(185, 80);
			this.cbMinMatchedPalmsCountThreshold.Name = "cbMinMatchedPalmsCountThreshold";
			this.cbMinMatchedPalmsCountThreshold.Size = new System.Drawing.Size(89, 21);
			this.cbMinMatchedPalmsCountThreshold.TabIndex = 18;
			// 
			// nudMinMatchedPalmsCount
			// 
			this.nudMinMatchedPalmsCount.Location = new System.Drawing.Point(185, 56);
			this.nudMinMatchedPalmsCount.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
			this.nudMinMatchedPalmsCount.Name = "nudMinMatchedPalmsCount";
			this.nudMinMatchedPalmsCount.Size = new System.Drawing.Size(89, 20);
			this.nudMinMatchedPalmsCount.TabIndex = 17;
			// 
			// nudMaxRotation
			// 
			this.nudMaxRotation.Location = new System.Drawing.Point(185, 30);
			this.nudMaxRotation.Maximum = new decimal(new int[] {
            180,
            0,
            0,
            0});
			this.nudMaxRotation.Name = "nudMaxRotation";
			this.nudMaxRotation.Size = new System.Drawing.Size(89, 20);
			this.nudMaxRotation.TabIndex = 16;
			// 
			// cbSpeed
			// 
			this.cbSpeed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbSpeed.FormattingEnabled = true;
			this.cbSpeed.Location = new System.Drawing.Point(185, 3);
			this.cbSpeed.Name = "cbSpeed";
			this.cbSpeed.Size = new System.Drawing.Size(89, 21);
			this.cbSpeed.TabIndex = 15;
			// 
			// MatcherParametersPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.cbMinMatchedPalmsCountThreshold);
			this.Controls.Add(this.nudMinMatchedPalmsCount);
			this.Controls.Add(this.nudMaxRotation);
			this.Controls.Add(this.cbSpeed);
			this.Name = "MatcherParametersPanel";
			this.Size = new System.Drawing.Size(281, 109);
			((System.ComponentModel.ISupportInitialize)(this.nudMinMatchedPalmsCount)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMaxRotation)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox cbMinMatchedPalmsCountThreshold;
		private System.Windows.Forms.NumericUpDown nudMinMatchedPalmsCount;
		private System.Windows.Forms.NumericUpDown nudMaxRotation;
		private System.Windows.Forms.ComboBox cbSpeed;
	}
}
