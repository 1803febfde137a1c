using System;
using System.Configuration;
using System.ComponentModel;
using System.CodeDom.Compiler;
using System.Diagnostics;
using Neurotec.Biometrics;

namespace Neurotec.Samples.Faces
{
	[GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
	internal sealed class Settings : ApplicationSettingsBase
	{
		private static Settings defaultInstance = ((Settings)(SettingsBase.Synchronized(new Settings())));

		public Settings()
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
		public NleTemplateSize ExtractorEnrollTemplateSize
		{
			get
			{
				return ((NleTemplateSize)(this["ExtractorEnrollTemplateSize"]));
			}
			set
			{
				this["ExtractorEnrollTemplateSize"] = value;
			}
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		public NleTemplateSize ExtractorIdentificationTemplateSize
		{
			get
			{
				return ((NleTemplateSize)(this["ExtractorIdentificationTemplateSize"]));
			}
			set
			{
				this["ExtractorIdentificationTemplateSize"] = value;
			}
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		public bool ExtractorDetectAllFeatures
		{
			get
			{
				return ((bool)(this["ExtractorDetectAllFeatures"]));
			}
			set
			{
				this["ExtractorDetectAllFeatures"] = value;
			}
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		public double ExtractorFaceConfidenceThreshold
		{
			get
			{
				return ((double)(this["ExtractorFaceConfidenceThreshold"]));
			}
			set
			{
				this["ExtractorFaceConfidenceThreshold"] = value;
			}
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		public byte ExtractorFaceQualityThreshold
		{
			get
			{
				return ((byte)(this["ExtractorFaceQualityThreshold"]));
			}
			set
			{
				this["ExtractorFaceQualityThreshold"] = value;
			}
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		public int ExtractorMinIod
		{
			get
			{
				return ((int)(this["ExtractorMinIod"]));
			}
			set
			{
				this["ExtractorMinIod"] = value;
			}
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		public int ExtractorMaxIod
		{
			get
			{
				return ((int)(this["ExtractorMaxIod"]));
			}
			set
			{
				this["ExtractorMaxIod"] = value;
			}
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		public short ExtractorMaxRollAngleDeviation
		{
			get
			{
				return ((short)(this["ExtractorMaxRollAngleDeviation"]));
			}
			set
			{
				this["ExtractorMaxRollAngleDeviation"] = value;
			}
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		public short ExtractorMaxYawAngleDeviation
		{
			get
			{
				return ((short)(this["ExtractorMaxYawAngleDeviation"]));
			}
			set
			{
				this["ExtractorMaxYawAngleDeviation"] = value;
			}
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		public bool ExtractorFavorLargestFace
		{
			get
			{
				return ((bool)(this["ExtractorFavorLargestFace"]));
			}
			set
			{
				this["ExtractorFavorLargestFace"] = value;
			}
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		public bool ExtractorUseLivenessCheck
		{
			get
			{
				return ((bool)(this["ExtractorUseLivenessCheck"]));
			}
			set
			{
				this["ExtractorUseLivenessCheck"] = value;
			}
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		public double ExtractorLivenessThreshold
		{
			get
			{
				return ((double)(this["ExtractorLivenessThreshold"]));
			}
			set
			{
				this["ExtractorLivenessThreshold"] = value;
			}
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		public int ExtractorMaxStreamDurationInFrames
		{
			get
			{
				return ((int)(this["ExtractorMaxStreamDurationInFrames"]));
			}
			set
			{
				this["ExtractorMaxStreamDurationInFrames"] = value;
			}
		}
	}
}
