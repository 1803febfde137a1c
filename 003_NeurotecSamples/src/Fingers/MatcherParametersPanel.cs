/*
 * Settings panel for the finger matcher parameters: speed, mode, maximal rotation, minimal matched
 * finger count and its threshold. Combo boxes are filled from static Wrapper tables that pair each
 * value with a label, and two numeric fields hold the rest. WizardData.UseLocalDb decides the
 * store for both loading and saving. With it set, the store is the shared local NMatcher,
 * persisted through Tools; otherwise it is Settings.Default. LoadDefaultSettings copies the values
 * a freshly constructed NMatcher reports. The constructor fills the lists before loading, so the
 * loaded values have items to select.
 */
namespace Neurotec.Samples.Fingers
{
	using System;
	using System.Windows.Forms;
	using System.Drawing;
	using Neurotec;
	using Neurotec.Biometrics;


	public class MatcherParametersPanel : UserControl, SettingsPanelInterface
	{

		/// <summary>
		/// Each mode code is paired with the label shown in cbMode; the array order is the display
		/// order and is not sorted by code.
		/// </summary>
		private static readonly Wrapper<uint>[] matcherModes = new Wrapper<uint>[]{
			new Wrapper<uint>(0u, "General"),
			new Wrapper<uint>(900u, "Atmel Finger Chip"),
			new Wrapper<uint>(811u, "Authentec Aes2501B"),
			new Wrapper<uint>(810u, "Authentec Aes4000"),
			new Wrapper<uint>(800u, "Authentec AFS2"),
			new Wrapper<uint>(200u, "BiometriKa FX2000"),
			new Wrapper<uint>(201u, "BiometriKa FX3000"),
			new Wrapper<uint>(1000u, "BMF BLP100"),
			new Wrapper<uint>(1300u, "CrossMatch Verifier 300"),
			new Wrapper<uint>(1600u, "Digent Izzix"),
			new Wrapper<uint>(100u, "DigitalPersona U.are.U"),
			new Wrapper<uint>(1200u, "Ethentica"),
			new Wrapper<uint>(1800u, "Fujitsu MBF200"),
			new Wrapper<uint>(1900u, "Futronic FS80"),
			new Wrapper<uint>(700u, "IdenticatorTechnology DF90"),
			new Wrapper<uint>(401u, "Identix DFR2090"),
			new Wrapper<uint>(400u, "Identix TouchView"),
			new Wrapper<uint>(300u, "Keytronic SecureDesktop"),
			new Wrapper<uint>(2000u, "LighTuning LTT-C500"),
			new Wrapper<uint>(1400u, "Nitgen Fingkey Hamster"),
			new Wrapper<uint>(500u, "PreciseBiometrics 100CS"),
			new Wrapper<uint>(1100u, "Secugen Hamster"),
			new Wrapper<uint>(1700u, "Startek FM200"),
			new Wrapper<uint>(2100u, "Tacoma CMOS"),
			new Wrapper<uint>(1500u, "Testech Bio-i"),
			new Wrapper<uint>(600u, "Upek TouchChip")
		};

		private static readonly Wrapper<NMatchingSpeed>[] matchingSpeeds = new Wrapper<NMatchingSpeed>[] {
			new Wrapper<NMatchingSpeed>(NMatchingSpeed.Low, "Low"), 
			new Wrapper<NMatchingSpeed>(NMatchingSpeed.Medium, "Medium"),
			new Wrapper<NMatchingSpeed>(NMatchingSpeed.High, "High")
		};

		/// <summary>
		/// Each threshold value is paired with the label shown in cbMinMatchedFingerCountThreshold;
		/// the getter returns the value, not the label.
		/// </summary>
		private static readonly Wrapper<int>[] matchingThresholds = new Wrapper<int>[] { 
			new Wrapper<int>(12, "10%"),
			new Wrapper<int>(24, "1%"),
			new Wrapper<int>(36, "0.1%"),
			new Wrapper<int>(48, "0.01%"),
			new Wrapper<int>(60, "0.001%"),
			new Wrapper<int>(72, "0.0001%")
		};
		private System.ComponentModel.IContainer components;
		private ComboBox cbSpeed;
		private ComboBox cbMode;
		private NumericUpDown nudMaxRotation;
		private NumericUpDown nudMinMatchedFingerCount;
		private ComboBox cbMinMatchedFingerCountThreshold;
		private Label label1;
		private Label label2;
		private Label label3;
		private Label label4;
		private Label label5;


		public MatcherParametersPanel()
			: base()
		{
			// Must run first so the controls exist; items are added before LoadSettings so that
			// its setters can select among them.
			InitializeComponent();

			// populate data
			cbSpeed.Items.AddRange(matchingSpeeds);
			cbMode.Items.AddRange(matcherModes);
			cbMinMatchedFingerCountThreshold.Items.AddRange(matchingThresholds);

			// load values
			LoadSettings();
		}

		/// <summary>
		/// nudMaxRotation shows degrees from 0 to 180, while the matcher stores a byte; Utilities
		/// converts in both directions.
		/// </summary>
		private byte MaximalRotation
		{
			get
			{
				int degrees = Convert.ToInt32(nudMaxRotation.Value);
				return Utilities.MaximalRotationFromDegrees(degrees);
			}
			set
			{
				nudMaxRotation.Value = Utilities.MaximalRotationToDegrees(value);
			}
		}

		private uint MatcherMode
		{
			get
			{
				// SelectedItem is cast back to its Wrapper to read the stored value rather than
				// the displayed label.
				Wrapper<uint> data = (Wrapper<uint>)cbMode.SelectedItem;
				return data.Value;
			}
			set
			{
				cbMode.SelectedItem = value;
			}
		}

		private NMatchingSpeed MatcherSpeed
		{
			get
			{
				Wrapper<NMatchingSpeed> data = (Wrapper<NMatchingSpeed>)cbSpeed.SelectedItem;
				return data.Value;
			}
			set
			{
				cbSpeed.SelectedItem = value;
			}
		}

		private int MatchedFingerCountThreshold
		{
			get
			{
				Wrapper<int> data = (Wrapper<int>)cbMinMatchedFingerCountThreshold.SelectedItem;
				return data.Value;
			}
			set
			{
				cbMinMatchedFingerCountThreshold.SelectedItem = value;
			}
		}

		#region SettingsPanel Members

		public string DisplayName
		{
			get { return "Fingers"; }
		}

		/// <summary>
		/// Saves settings.
		/// </summary>
		public void SaveSettings()
		{
			NMatcher matcher;
			// The same flag that chose where LoadSettings read from picks the destination here.
			if (WizardData.UseLocalDb)
			{
				matcher = LocalMatcher.Instance.Matcher;

				// Each assignment has its own try, so a value the getter or the matcher rejects
				// shows an error without stopping the remaining assignments; the matcher is then
				// persisted regardless.
				try { matcher.FingersMatchingSpeed = MatcherSpeed; }
				catch (Exception exc) { Utilities.ShowError(exc); }

				try { matcher.FingersMode = MatcherMode; }
				catch (Exception exc) { Utilities.ShowError(exc); }

				try { matcher.FingersMaximalRotation = MaximalRotation; }
				catch (Exception exc) { Utilities.ShowError(exc); }

				try { matcher.FingersMinMatchedCount = Convert.ToInt32(nudMinMatchedFingerCount.Value); }
				catch (Exception exc) { Utilities.ShowError(exc); }

				try { matcher.FingersMinMatchedCountThreshold = MatchedFingerCountThreshold; }
				catch (Exception exc) { Utilities.ShowError(exc); }

				Tools.SaveMatcherSettings(matcher);
			}
			else
			{
				// In this branch no assignment is guarded, so an exception from any getter leaves
				// the later values unsaved and skips Save.
				Settings settings = Settings.Default;

				settings.MatcherSpeed = MatcherSpeed;
				settings.MatcherMode = MatcherMode;
				settings.MatcherMaximalRotation = MaximalRotation;
				settings.MatcherMinimalMatchedFingerCount = Convert.ToInt32(nudMinMatchedFingerCount.Value);
				settings.MatcherMinimalMatchedFingerThreshold = MatchedFingerCountThreshold;

				// save the settings
				settings.Save();
			}
		}

		/// <summary>
		/// Loads settings.
		/// </summary>
		public void LoadSettings()
		{
			NMatcher matcher;
			if (WizardData.UseLocalDb)
			{
				matcher = LocalMatcher.Instance.Matcher;

				// get the latest values
				Tools.LoadMatcherSettings(matcher);

				MatcherSpeed = matcher.FingersMatchingSpeed;
				MatcherMode = matcher.FingersMode;
				MaximalRotation = matcher.FingersMaximalRotation;
				nudMinMatchedFingerCount.Value = matcher.FingersMinMatchedCount;
				MatchedFingerCountThreshold = matcher.FingersMinMatchedCountThreshold;
			}
			else
			{
				// Defaults are applied first, so any stored value that fails to apply (the empty
				// catch blocks swallow the error) leaves the default shown.
				LoadDefaultSettings();

				Settings settings = Settings.Default;

				try { MatcherSpeed = settings.MatcherSpeed; }
				catch { }

				try { MatcherMode = settings.MatcherMode; }
				catch { }

				try { MaximalRotation = settings.MatcherMaximalRotation; }
				catch { }

				try { nudMinMatchedFingerCount.Value = settings.MatcherMinimalMatchedFingerCount; }
				catch { }

				try { MatchedFingerCountThreshold = settings.MatcherMinimalMatchedFingerThreshold; }
				catch { }
			}
		}

		/// <summary>
		/// Loads default settings.
		/// </summary>
		public void LoadDefaultSettings()
		{
			// A temporary matcher supplies the default values; the using block disposes it once
			// they are copied.
			using (NMatcher new_matcher = new NMatcher())
			{
				MatcherSpeed = new_matcher.FingersMatchingSpeed;
				MatcherMode = new_matcher.FingersMode;
				nudMinMatchedFingerCount.Value = new_matcher.FingersMinMatchedCount;
				MatchedFingerCountThreshold = new_matcher.FingersMinMatchedCountThreshold;
				MaximalRotation = new_matcher.FingersMaximalRotation;
			}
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

		/// <summary>
		/// Lays the labels out in a left column and the inputs at x=185; the numeric maximums cap
		/// rotation at 180 and the matched count at 255.
		/// </summary>
		private void InitializeComponent()
		{
			this.cbSpeed = new ComboBox();
			this.cbMode = new ComboBox();
			this.nudMaxRotation = new NumericUpDown();
			this.nudMinMatchedFingerCount = new NumericUpDown();
			this.cbMinMatchedFingerCountThreshold = new ComboBox();
			this.label1 = new Label();
			this.label2 = new Label();
			this.label3 = new Label();
			this.label4 = new Label();
			this.label5 = new Label();
			((System.ComponentModel.ISupportInitialize)(this.nudMaxRotation)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMinMatchedFingerCount)).BeginInit();
			this.SuspendLayout();
			// 
			// cbSpeed
			// 
			this.cbSpeed.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbSpeed.FormattingEnabled = true;
			this.cbSpeed.Location = new Point(185, 3);
			this.cbSpeed.Name = "cbSpeed";
			this.cbSpeed.Size = new Size(89, 21);
			this.cbSpeed.TabIndex = 1;
			// 
			// cbMode
			// 
			this.cbMode.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbMode.FormattingEnabled = true;
			this.cbMode.Location = new Point(185, 30);
			this.cbMode.Name = "cbMode";
			this.cbMode.Size = new Size(89, 21);
			this.cbMode.TabIndex = 6;
			// 
			// nudMaxRotation
			// 
			this.nudMaxRotation.Location = new Point(185, 57);
			this.nudMaxRotation.Maximum = new decimal(new int[] {
            180,
            0,
            0,
            0});
			this.nudMaxRotation.Name = "nudMaxRotation";
			this.nudMaxRotation.Size = new Size(89, 20);
			this.nudMaxRotation.TabIndex = 7;
			// 
			// nudMinMatchedFingerCount
			// 
			this.nudMinMatchedFingerCount.Location = new Point(185, 83);
			this.nudMinMatchedFingerCount.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
			this.nudMinMatchedFingerCount.Name = "nudMinMatchedPalmsCount";
			this.nudMinMatchedFingerCount.Size = new Size(89, 20);
			this.nudMinMatchedFingerCount.TabIndex = 8;
			// 
			// cbMinMatchedFingerCountThreshold
			// 
			this.cbMinMatchedFingerCountThreshold.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbMinMatchedFingerCountThreshold.FormattingEnabled = true;
			this.cbMinMatchedFingerCountThreshold.Location = new Point(185, 107);
			this.cbMinMatchedFingerCountThreshold.Name = "cbMinMatchedPalmsCountThreshold";
			this.cbMinMatchedFingerCountThreshold.Size = new Size(89, 21);
			this.cbMinMatchedFingerCountThreshold.TabIndex = 9;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new Point(3, 5);
			this.label1.Name = "label1";
			this.label1.Size = new Size(38, 13);
			this.label1.TabIndex = 10;
			this.label1.Text = "Speed";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new Point(3, 33);
			this.label2.Name = "label2";
			this.label2.Size = new Size(34, 13);
			this.label2.TabIndex = 11;
			this.label2.Text = "Mode";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new Point(3, 59);
			this.label3.Name = "label3";
			this.label3.Size = new Size(83, 13);
			this.label3.TabIndex = 12;
			this.label3.Text = "Maximal rotation";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new Point(3, 90);
			this.label4.Name = "label4";
			this.label4.Size = new Size(145, 13);
			this.label4.TabIndex = 13;
			this.label4.Text = "Minimal matched finger count";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new Point(3, 115);
			this.label5.Name = "label5";
			this.label5.Size = new Size(176, 13);
			this.label5.TabIndex = 14;
			this.label5.Text = "Min. matched finger count threshold";
			// 
			// MatcherParametersPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.cbMinMatchedFingerCountThreshold);
			this.Controls.Add(this.nudMinMatchedFingerCount);
			this.Controls.Add(this.nudMaxRotation);
			this.Controls.Add(this.cbMode);
			this.Controls.Add(this.cbSpeed);
			this.Name = "MatcherParametersPanel";
			this.Size = new Size(286, 138);
			((System.ComponentModel.ISupportInitialize)(this.nudMaxRotation)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMinMatchedFingerCount)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
