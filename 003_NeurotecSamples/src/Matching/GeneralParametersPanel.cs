/*
 * Holds the match threshold and the face/iris fusion mode on a settings page and moves them
 * between two places. When the wizard uses the local database, the values live on the shared local
 * matcher and are saved through Tools. Otherwise they live in the application Settings. The
 * constructor fills both drop-down lists first and then calls LoadSettings. That order matters
 * because both property setters pick an entry by selecting among items that are already in the
 * lists.
 */
using System;
using Neurotec.Biometrics;

namespace Neurotec.Samples.Matching
{
	/// <summary>
	/// GeneralParameters control for MatchingAssistant
	/// </summary>
	public class GeneralParametersPanel : System.Windows.Forms.UserControl, SettingsPanelInterface
	{        
		private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbFusionType;
        private System.Windows.Forms.ComboBox cbMatchingThreshold;
        /// <summary>
        /// The entries pair a raw threshold value with the false-acceptance label it stands for.
        /// Each step of 12 divides the labelled percentage by ten, so 12 is 10%, 24 is 1% and 48 is
        /// 0.01%.
        /// </summary>
        static Wrapper<int>[] matchingThresholds = new Wrapper<int>[] {
            new Wrapper<int>(12, "10%"),
            new Wrapper<int>(24, "1%"),
            new Wrapper<int>(36, "0.1%"),
            new Wrapper<int>(48, "0.01%"),
            new Wrapper<int>(60, "0.001%"),
            new Wrapper<int>(72, "0.0001%")};

        /// <summary>
        /// These are the three fusion modes offered, each paired with the text shown in the
        /// drop-down list.
        /// </summary>
        static Wrapper<NMFusionType>[] fusionTypes = new Wrapper<NMFusionType>[]{
            new Wrapper<NMFusionType>(NMFusionType.Always, "Fuse always"),
            new Wrapper<NMFusionType>(NMFusionType.BestFaceIrisPair, "Select by face then fuse"),
            new Wrapper<NMFusionType>(NMFusionType.BestIrisFacePair, "Select by iris then fuse") };
                

		public GeneralParametersPanel()
		{
			InitializeComponent();

            // The items must be in the lists before LoadSettings runs, or the setters would have
            // nothing to select.
            cbMatchingThreshold.Items.AddRange(matchingThresholds);
            cbFusionType.Items.AddRange(fusionTypes);

			LoadSettings();
		}
        /// <summary>
        /// The getter returns 0 when nothing is selected. The setter treats 0 as "no value" and
        /// selects index 3 instead, which is the 48 / "0.01%" entry.
        /// </summary>
        private int MatchingThreshold
        {
            get
            {
                Wrapper<int> item = (Wrapper<int>)cbMatchingThreshold.SelectedItem;
                if (item == null)
                {
                    return 0;
                }
                else
                {
                    return item.Value;
                }
            }
            set
            {
                if (value != 0) cbMatchingThreshold.SelectedItem = value;
                else cbMatchingThreshold.SelectedIndex = 3; // 0.01%
            }
        }

        private NMFusionType FusionType
        {
            get
            {
                Wrapper<NMFusionType> item = (Wrapper<NMFusionType>)cbFusionType.SelectedItem;
                return item.Value;                
            }
            set
            {
                cbFusionType.SelectedItem = value;
            }
        }

		#region SettingsPanelInterface
		/// <summary>
		/// The local path first loads the stored settings into the shared matcher and then copies
		/// them into the lists. The other path starts from the defaults of a new matcher and then
		/// overrides them with the application Settings.
		/// </summary>
		public void LoadSettings()
		{
            if (WizardData.UseLocalDb)
            {
                NMatcher matcher = LocalMatcher.Instance.Matcher;
                Tools.LoadMatcherSettings(matcher);
                MatchingThreshold = matcher.MatchingThreshold;
                FusionType = matcher.FusionType;
            }
            else
            {
                LoadDefaultSettings();
                Settings settings = Settings.Default;
                // Each value is read in its own try block. If one setting cannot be read, only
                // that control keeps its default.
                try
                {
                    FusionType = settings.FusionType;
                }
                catch { }
                try
                {
                    MatchingThreshold = settings.MatchingThreshold;
                }
                catch { }
            }
		}

		/// <summary>
		/// A temporary matcher is created only to read its built-in defaults, and the using block
		/// disposes it right away.
		/// </summary>
		public void LoadDefaultSettings()
		{
            using (NMatcher matcher = new NMatcher())
            {
                FusionType = matcher.FusionType;
                cbMatchingThreshold.SelectedItem = matcher.MatchingThreshold;
            }
		}

		/// <summary>
		/// On the local path, the values go straight onto the shared matcher that later searches
		/// use. Otherwise they are written to the application Settings and saved.
		/// </summary>
		public void SaveSettings()
		{
            Settings settings = Settings.Default;
            if (WizardData.UseLocalDb)
            {
                NMatcher matcher = LocalMatcher.Instance.Matcher;

                // A rejected value is reported to the user but does not stop the other value from
                // being applied and saved.
                try
                {
                    matcher.MatchingThreshold = MatchingThreshold;
                }
                catch (Exception ex)
                {
                    Utilities.ShowError(ex);
                }

                try
                {
                    matcher.FusionType = FusionType;
                }
                catch (Exception ex)
                {
                    Utilities.ShowError(ex);
                }

                // The matcher's settings are stored after both assignments have been tried, so
                // whatever was accepted is kept.
                Tools.SaveMatcherSettings(matcher);
            }
            else
            {
                settings.FusionType = FusionType;
                settings.MatchingThreshold = MatchingThreshold;
                settings.Save();
            }
		}

		/// <summary>
		/// This is the caption under which the settings dialog shows this panel.
		/// </summary>
		public string DisplayName
		{
			get
			{
				return "General";
			}
		}
		#endregion

	
		#region Disposable
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.cbFusionType = new System.Windows.Forms.ComboBox();
            this.cbMatchingThreshold = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 33);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(67, 13);
            this.label2.TabIndex = 13;
            this.label2.Text = "Fusion mode";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(97, 13);
            this.label1.TabIndex = 12;
            this.label1.Text = "Matching threshold";
            // 
            // cbFusionType
            // 
            this.cbFusionType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFusionType.FormattingEnabled = true;
            this.cbFusionType.Location = new System.Drawing.Point(119, 30);
            this.cbFusionType.Name = "cbFusionType";
            this.cbFusionType.Size = new System.Drawing.Size(99, 21);
            this.cbFusionType.TabIndex = 11;
            // 
            // cbMatchingThreshold
            // 
            this.cbMatchingThreshold.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMatchingThreshold.FormattingEnabled = true;
            this.cbMatchingThreshold.Location = new System.Drawing.Point(119, 3);
            this.cbMatchingThreshold.Name = "cbMatchingThreshold";
            this.cbMatchingThreshold.Size = new System.Drawing.Size(99, 21);
            this.cbMatchingThreshold.TabIndex = 10;
            // 
            // GeneralParametersPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbFusionType);
            this.Controls.Add(this.cbMatchingThreshold);
            this.Name = "GeneralParametersPanel";
            this.Size = new System.Drawing.Size(233, 67);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
