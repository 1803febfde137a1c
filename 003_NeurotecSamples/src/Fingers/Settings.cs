using System;
using System.Configuration;

namespace Neurotec.Samples.Fingers
{
	[System.Runtime.CompilerServices.CompilerGenerated()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
	internal sealed class Settings : System.Configuration.ApplicationSettingsBase
	{
		private static Settings defaultInstance = ((Settings)(System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

		public Settings()
		{
		}

		private void SettingChangingEventHandler(object sender, System.Configuration.SettingChangingEventArgs e)
		{
		}

		private void SettingsSavingEventHandler(object sender, System.ComponentModel.CancelEventArgs e)
		{
		}

		public override object this[string propertyName]
		{
			get
			{
				object loaded = base[propertyName]; // the base loads the values from the provider first
				if (SampleSettingsProvider.IsMonoRuntime)
				{
					SettingsPropertyValue propertyValue = PropertyValues[propertyName];
					if (propertyValue.PropertyValue == null)
					{
						throw new NullReferenceException();
					}
				}

				return base[propertyName];
			}
			set
			{
				base[propertyName] = value;
			}
		}

		public override SettingsPropertyCollection Properties
		{
			get
			{
				if (SampleSettingsProvider.IsMonoRuntime)
				{
					SettingsPropertyCollection props = base.Properties;
					SampleSettingsProvider sampleSettingsProvider = null;

					if (Providers[SampleSettingsProvider.ProviderName] == null)
					{
						sampleSettingsProvider = new SampleSettingsProvider();
						sampleSettingsProvider.Initialize(null, null);
						Providers.Add(sampleSettingsProvider);
					}

					if (sampleSettingsProvider != null)
					{
						foreach (SettingsProperty sp in props)
						{
							sp.Provider = sampleSettingsProvider;
						}
					}

					return props;
				}
				else
				{
					return base.Properties;
				}
			}
		}

		public static Settings Default
		{
			get
			{
				return defaultInstance;
			}
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public uint ExtractorMode
		{
			get
			{
				return ((uint)(this["ExtractorMode"]));
			}
			set
			{
				this["ExtractorMode"] = value;
			}
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public global::Neurotec.Biometrics.NfeTemplateSize ExtractorTemplateSize
		{
			get
			{
				return ((global::Neurotec.Biometrics.NfeTemplateSize)(this["ExtractorTemplateSize"]));
			}
			set
			{
				this["ExtractorTemplateSize"] = value;
			}
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("Binarized")]
		public global::Neurotec.Biometrics.NfeReturnedImage ExtractorReturnedImage
		{
			get
			{
				return ((global::Neurotec.Biometrics.NfeReturnedImage)(this["ExtractorReturnedImage"]));
			}
			set
			{
				this["ExtractorReturnedImage"] = value;
			}
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public byte MatcherMaximalRotation
		{
			get
			{
				return ((byte)(this["MatcherMaximalRotation"]));
			}
			set
			{
				this["MatcherMaximalRotation"] = value;
			}
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public bool ExtractorUseQuality
		{
			get
			{
				return ((bool)(this["ExtractorUseQuality"]));
			}
			set
			{
				this["ExtractorUseQuality"] = value;
			}
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public byte ExtractorQualityThreshold
		{
			get
			{
				return ((byte)(this["ExtractorQualityThreshold"]));
			}
			set
			{
				this["ExtractorQualityThreshold"] = value;
			}
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public int ExtractorMinimalMinutiaeCount
		{
			get
			{
				return ((int)(this["ExtractorMinimalMinutiaeCount"]));
			}
			set
			{
				this["ExtractorMinimalMinutiaeCount"] = value;
			}
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public uint MatcherMode
		{
			get
			{
				return ((uint)(this["MatcherMode"]));
			}
			set
			{
				this["MatcherMode"] = value;
			}
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public int MatcherMinimalMatchedFingerCount
		{
			get
			{
				return ((int)(this["MatcherMinimalMatchedFingerCount"]));
			}
			set
			{
				this["MatcherMinimalMatchedFingerCount"] = value;
			}
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public int MatcherMinimalMatchedFingerThreshold
		{
			get
			{
				return ((int)(this["MatcherMinimalMatchedFingerThreshold"]));
			}
			set
			{
				this["MatcherMinimalMatchedFingerThreshold"] = value;
			}
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public global::Neurotec.Biometrics.NMatchingSpeed MatcherSpeed
		{
			get
			{
				return ((global::Neurotec.Biometrics.NMatchingSpeed)(this["MatcherSpeed"]));
			}
			set
			{
				this["MatcherSpeed"] = value;
			}
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public global::Neurotec.Biometrics.NFRidgeCountsType ExtractorRidgeCounts
		{
			get
			{
				return ((global::Neurotec.Biometrics.NFRidgeCountsType)(this["ExtractorRidgeCounts"]));
			}
			set
			{
				this["ExtractorRidgeCounts"] = value;
			}
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("True")]
		public bool CheckForDuplicatedFingerprintsDuringEnrollment
		{
			get
			{
				return ((bool)(this["CheckForDuplicatedFingerprintsDuringEnrollment"]));
			}
			set
			{
				this["CheckForDuplicatedFingerprintsDuringEnrollment"] = value;
			}
		}
	}
}
