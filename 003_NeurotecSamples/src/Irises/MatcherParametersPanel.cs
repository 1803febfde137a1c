/*
 * Lets the user view and edit the iris matching options: speed, threshold, maximal rotation,
 * minimal matched iris count and its threshold. Private properties translate between the controls
 * and the values NMatcher and Settings use. When WizardData.UseLocalDb is set, values pass through
 * the shared local NMatcher and Tools persists them; otherwise Settings.Default is read and
 * written directly. The constructor fills the drop-down lists before the first LoadSettings call,
 * because selecting a value needs its item present.
 */
using System;
using System.Windows.Forms;
using Neurotec.Biometrics;

namespace Neurotec.Samples.Irises
{
	public partial class MatcherParametersPanel : UserControl, SettingsPanelInterface
	{
		/// <summary>
		/// Pairs a value with the text a combo box shows; ToString supplies that text.
		/// </summary>
		class Wrapper<T>
		{
			public T Value { get; set; }
			public string Text { get; set; }
			public Wrapper(T value, string text)
			{
				Value = value;
				Text = text;
			}

			public override string ToString()
			{
				return Text;
			}

			/// <summary>
			/// Two wrappers are equal when their Values are equal, and a wrapper also equals a bare
			/// T with the same value: the item holding 24 equals the int 24. The setters below rely
			/// on this second case when they assign raw values to SelectedItem.
			/// </summary>
			public override bool Equals(object obj)
			{
				if (obj is Wrapper<T>)
				{
					return (((Wrapper<T>)obj).Value.Equals(Value));
				}

				if (obj is T)
				{
					return obj.Equals(Value);
				}

				return false;
			}

		}

		static readonly Wrapper<NMatchingSpeed>[] matchingSpeeds = new Wrapper<NMatchingSpeed>[] {
			new Wrapper<NMatchingSpeed>(NMatchingSpeed.Low, "Low"), 
			new Wrapper<NMatchingSpeed>(NMatchingSpeed.Medium, "Medium"), 
			new Wrapper<NMatchingSpeed>(NMatchingSpeed.High, "High")
		};

		/// <summary>
		/// Each stored number is shown by its label, so 36 appears as "0.1%". The same array fills
		/// both threshold drop-downs.
		/// </summary>
		static readonly Wrapper<int>[] matchingThresholds = new Wrapper<int>[] {
			new Wrapper<int>(12, "10%"),
			new Wrapper<int>(24, "1%"),
			new Wrapper<int>(36, "0.1%"),
			new Wrapper<int>(48, "0.01%"),
			new Wrapper<int>(60, "0.001%"),
			new Wrapper<int>(72, "0.0001%")
		};

		NMatchingSpeed MatcherSpeed
		{
			// If nothing is selected, SelectedItem is null and this cast and read throw.
			get { return ((Wrapper<NMatchingSpeed>)cbSpeed.SelectedItem).Value; }
			set { cbSpeed.SelectedItem = value; }
		}

		int MatcherThreshold
		{
			get { return ((Wrapper<int>)cbThreshold.SelectedItem).Value; }
			set { cbThreshold.SelectedItem = value; }
		}

		int MatcherMinMatchedIrisCountThreshold
		{
			get { return ((Wrapper<int>)cbMinMatchedIrisCountThreshold.SelectedItem).Value; }
			set { cbMinMatchedIrisCountThreshold.SelectedItem = value; }
		}

		/// <summary>
		/// Converts between the degree count in nudMaxRotation (0 to 180 in the designer) and the
		/// byte form kept by the matcher and Settings, through the Utilities helpers.
		/// </summary>
		byte MatcherMaxRotation
		{
			get { return Neurotec.Samples.Irises.Utilities.MaximalRotationFromDegrees(Convert.ToInt32(nudMaxRotation.Value)); }
			set { nudMaxRotation.Value = Neurotec.Samples.Irises.Utilities.MaximalRotationToDegrees(value); }
		}
		 
		public MatcherParametersPanel()
		{
			InitializeComponent();
			cbSpeed.Items.AddRange(matchingSpeeds);
			cbThreshold.Items.AddRange(matchingThresholds);
			cbMinMatchedIrisCountThreshold.Items.AddRange(matchingThresholds);
			LoadSettings();
		}

		public string DisplayName
		{
			get { return "Irises"; }
		}

		public void SaveSettings()
		{
			// Each matcher property is set in its own try, so a rejected value is reported and the
			// rest still apply. The matcher's values are then persisted and reloaded into the
			// controls, so the controls show what the matcher kept.
			if (WizardData.UseLocalDb)
			{
				NMatcher matcher = LocalMatcher.Instance.Matcher;
				try { matcher.IrisesMatchingSpeed = MatcherSpeed; }
				catch (Exception ex) { Utilities.ShowError(ex); };
				try { matcher.IrisesMatchingThreshold = MatcherThreshold; }
				catch (Exception ex) { Utilities.ShowError(ex); }
				try { matcher.IrisesMaximalRotation = MatcherMaxRotation; }
				catch (Exception ex) { Utilities.ShowError(ex); }
				try { matcher.IrisesMinMatchedCount = Convert.ToInt32(nudMinMatchedIrisCount.Value); }
				catch (Exception ex) { Utilities.ShowError(ex); }
				try { matcher.IrisesMinMatchedCountThreshold = MatcherMinMatchedIrisCountThreshold; }
				catch (Exception ex) { Utilities.ShowError(ex); }
				Tools.SaveMatcherSettings(matcher);
				LoadSettings();
			}
			else
			{
				// Without a local matcher, the values go to Settings unchecked and are saved.
				Settings settings = Settings.Default;
				settings.MatcherSpeed = MatcherSpeed;
				settings.MatcherThreshold = MatcherThreshold;
				settings.MatcherMaxRotation = MatcherMaxRotation;
				settings.MatcherMinMatchedIrisCount = Convert.ToInt32(nudMinMatchedIrisCount.Value);
				settings.MatcherMinMatchedIrisCountThreshold = MatcherMinMatchedIrisCountThreshold;
				settings.Save();
			}
		}

		public void LoadSettings()
		{
			if (WizardData.UseLocalDb)
			{
				NMatcher matcher = LocalMatcher.Instance.Matcher;
				// Stored settings are pushed into the matcher first, and then the controls read
				// back the matcher's resulting values.
				Tools.LoadMatcherSettings(matcher);
				MatcherSpeed = matcher.IrisesMatchingSpeed;
				MatcherThreshold = matcher.IrisesMatchingThreshold;
				MatcherMaxRotation = matcher.IrisesMaximalRotation;
				nudMinMatchedIrisCount.Value = matcher.IrisesMinMatchedCount;
				MatcherMinMatchedIrisCountThreshold = matcher.IrisesMinMatchedCountThreshold;
			}
			else
			{
				Settings settings = Settings.Default;
				// Defaults are applied first. A stored value that fails to read or to select is
				// ignored, so its default stays.
				LoadDefaultSettings();

				try { MatcherSpeed = settings.MatcherSpeed; }
				catch { }
				try { MatcherThreshold = settings.MatcherThreshold; }
				catch { }
				try { MatcherMaxRotation = settings.MatcherMaxRotation; }
				catch { }
				try { MatcherMinMatchedIrisCountThreshold = settings.MatcherMinMatchedIrisCountThreshold; }
				catch { }
				try { nudMinMatchedIrisCount.Value = settings.MatcherMinMatchedIrisCount; }
				catch { }
			}
		}

		public void LoadDefaultSettings()
		{
			// A temporary matcher, disposed when the block ends, supplies the default of each
			// option.
			using (NMatcher defaultSettings = new NMatcher())
			{
				MatcherSpeed = defaultSettings.IrisesMatchingSpeed;
				MatcherThreshold = defaultSettings.IrisesMatchingThreshold;
				MatcherMaxRotation = defaultSettings.IrisesMaximalRotation;
				MatcherMinMatchedIrisCountThreshold = defaultSettings.IrisesMinMatchedCountThreshold;
				nudMinMatchedIrisCount.Value = defaultSettings.IrisesMinMatchedCount;
			}
		}

	}

}
