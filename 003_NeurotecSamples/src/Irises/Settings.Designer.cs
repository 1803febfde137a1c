using System;
using System.Configuration;
using System.ComponentModel;
using System.CodeDom.Compiler;
using System.Diagnostics;
using Neurotec.Biometrics;

namespace Neurotec.Samples.Irises
{
	[GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
	internal sealed class Settings : ApplicationSettingsBase
	{
		private static Settings defaultInstance = ((Settings)(SettingsBase.Synchronized(new Settings())));

		public Settings()
		{
		}


		private void SettingChangingEventHandler(object sender, SettingChangingEventArgs e)
		{
		}

		private void SettingsSavingEventHandler(object sender, CancelEventArgs e)
		{
		}

		public override object this[string propertyName]
		{
			get
			{
				object loaded = base[propertyName]; // the base loads the values from the provider first
				if (SampleSettingsProvider.IsMonoRuntime)
				{
					SettingsPropertyValue spv = this.PropertyValues[propertyName];
					if (spv.PropertyValue == null)
						throw new NullReferenceException();
				}
				return base[propertyName];
			}
			set { base[propertyName] = value; }
		}

		public override SettingsPropertyCollection Properties
		{
			get
			{
				if (!SampleSettingsProvider.IsMonoRuntime)
					return base.Properties;

				SettingsPropertyCollection collection = base.Properties;
				SampleSettingsProvider provider = null;
				if (Providers[SampleSettingsProvider.ProviderName] == null)
				{
					provider = new SampleSettingsProvider();
					provider.Initialize(null, null);
					Providers.Add(provider);
				}
				if (provider != null)
				{
					foreach (SettingsProperty prop in collection)
						prop.Provider = provider;
				}
				return collection;
			}
		}

		public static Settings Default
		{
			get
			{
				return defaultInstance;
			}
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		public NMatchingSpeed MatcherSpeed
		{
			get
			{
				return ((NMatchingSpeed)(this["MatcherSpeed"]));
			}
			set
			{
				this["MatcherSpeed"] = value;
			}
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		public int MatcherThreshold
		{
			get
			{
				return ((int)(this["MatcherThreshold"]));
			}
			set
			{
				this["MatcherThreshold"] = value;
			}
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		public byte MatcherMaxRotation
		{
			get
			{
				return ((byte)(this["MatcherMaxRotation"]));
			}
			set
			{
				this["MatcherMaxRotation"] = value;
			}
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		public int MatcherMinMatchedIrisCount
		{
			get
			{
				return ((int)(this["MatcherMinMatchedIrisCount"]));
			}
			set
			{
				this["MatcherMinMatchedIrisCount"] = value;
			}
		}
		[UserScopedSetting]
		[DebuggerNonUserCode]
		public int MatcherMinMatchedIrisCountThreshold
		{
			get
			{
				return ((int)(this["MatcherMinMatchedIrisCountThreshold"]));
			}
			set
			{
				this["MatcherMinMatchedIrisCountThreshold"] = value;
			}
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		public bool ExtractorDeinterlace
		{
			get
			{
				return ((bool)(this["ExtractorDeinterlace"]));
			}
			set
			{
				this["ExtractorDeinterlace"] = value;
			}
		}

		[UserScopedSettingAttribute()]
		[DebuggerNonUserCodeAttribute()]
		public int ExtractorInnerBoundaryFrom
		{
			get
			{
				return ((int)(this["ExtractorInnerBoundaryFrom"]));
			}
			set
			{
				this["ExtractorInnerBoundaryFrom"] = value;
			}
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		public int ExtractorInnerBoundaryTo
		{
			get
			{
				return ((int)(this["ExtractorInnerBoundaryTo"]));
			}
			set
			{
				this["ExtractorInnerBoundaryTo"] = value;
			}
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		public int ExtractorOuterBoundaryFrom
		{
			get
			{
				return ((int)(this["ExtractorOuterBoundaryFrom"]));
			}
			set
			{
				this["ExtractorOuterBoundaryFrom"] = value;
			}
		}

		[UserScopedSettingAttribute()]
		[DebuggerNonUserCodeAttribute()]
		public int ExtractorOuterBoundaryTo
		{
			get
			{
				return ((int)(this["ExtractorOuterBoundaryTo"]));
			}
			set
			{
				this["ExtractorOuterBoundaryTo"] = value;
			}
		}
	}
}
