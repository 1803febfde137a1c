namespace Neurotec.Samples.Palms
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Configuration;
    using System.Diagnostics;

    [GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings) ApplicationSettingsBase.Synchronized(new Settings()));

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
                    SettingsPropertyValue propertyValue = this.PropertyValues[propertyName];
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
                if (!SampleSettingsProvider.IsMonoRuntime)
                {
                    return base.Properties;
                }
                SettingsPropertyCollection properties = base.Properties;
                SampleSettingsProvider provider = null;
                if (this.Providers[SampleSettingsProvider.ProviderName] == null)
                {
                    provider = new SampleSettingsProvider();
                    provider.Initialize(null, null);
                    this.Providers.Add(provider);
                }
                if (provider != null)
                {
                    foreach (SettingsProperty property in properties)
                    {
                        property.Provider = provider;
                    }
                }
                return properties;
            }
        }

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [DefaultSettingValue("Binarized"), DebuggerNonUserCode, UserScopedSetting]
        public Neurotec.Biometrics.NfeReturnedImage ExtractorReturnedImage
        {
            get
            {
                return (Neurotec.Biometrics.NfeReturnedImage) this["ExtractorReturnedImage"];
            }
            set
            {
                this["ExtractorReturnedImage"] = value;
            }
        }

        [UserScopedSetting, DebuggerNonUserCode]
        public int ExtractorMinimalMinutiaeCount
        {
            get
            {
                return (int) this["ExtractorMinimalMinutiaeCount"];
            }
            set
            {
                this["ExtractorMinimalMinutiaeCount"] = value;
            }
        }

        [UserScopedSetting, DebuggerNonUserCode]
        public Neurotec.Biometrics.NFRidgeCountsType ExtractorRidgeCounts
        {
            get
            {
                return (Neurotec.Biometrics.NFRidgeCountsType) this["ExtractorRidgeCounts"];
            }
            set
            {
                this["ExtractorRidgeCounts"] = value;
            }
        }

        [UserScopedSetting, DebuggerNonUserCode]
        public byte MatcherMaximalRotation
        {
            get
            {
                return (byte) this["MatcherMaximalRotation"];
            }
            set
            {
                this["MatcherMaximalRotation"] = value;
            }
        }

        [UserScopedSetting, DebuggerNonUserCode]
        public int MatcherMinimalMatchedPalmsCount
        {
            get
            {
                return (int) this["MatcherMinimalMatchedPalmsCount"];
            }
            set
            {
                this["MatcherMinimalMatchedPalmsCount"] = value;
            }
        }

        [DebuggerNonUserCode, UserScopedSetting]
        public int MatcherMinimalMatchedPalmsThreshold
        {
            get
            {
                return (int) this["MatcherMinimalMatchedPalmsThreshold"];
            }
            set
            {
                this["MatcherMinimalMatchedPalmsThreshold"] = value;
            }
        }

        [UserScopedSetting, DebuggerNonUserCode]
        public Neurotec.Biometrics.NMatchingSpeed MatcherSpeed
        {
            get
            {
                return (Neurotec.Biometrics.NMatchingSpeed) this["MatcherSpeed"];
            }
            set
            {
                this["MatcherSpeed"] = value;
            }
        }
    }
}
