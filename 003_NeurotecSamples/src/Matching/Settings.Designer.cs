namespace Neurotec.Samples.Matching {
    using System.Runtime.CompilerServices;
    using System;

    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public Settings() {
        }
        private void SettingChangingEventHandler(object sender, global::System.Configuration.SettingChangingEventArgs e) {
        }
        
        private void SettingsSavingEventHandler(object sender, global::System.ComponentModel.CancelEventArgs e) {
        }

        public override object this[string propertyName]
        {
            get
            {
                object loaded = base[propertyName]; // the base loads the values from the provider first
                if (SampleSettingsProvider.IsMonoRuntime)
                {
                    System.Configuration.SettingsPropertyValue value = this.PropertyValues[propertyName];
                    if (value.PropertyValue == null)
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

        public override System.Configuration.SettingsPropertyCollection Properties
        {
            get
            {
                if (!SampleSettingsProvider.IsMonoRuntime)
                {
                    return base.Properties;
                }
                System.Configuration.SettingsPropertyCollection settings = base.Properties;
                SampleSettingsProvider sampleProvider = null;
                if (this.Providers[SampleSettingsProvider.ProviderName] == null)
                {
                    sampleProvider = new SampleSettingsProvider();
                    sampleProvider.Initialize(null, null);
                    this.Providers.Add(sampleProvider);
                }
                if (sampleProvider != null)
                {
                    foreach (System.Configuration.SettingsProperty property in settings)
                    {
                        property.Provider = sampleProvider;
                    }
                }
                return settings;
            }
        }

        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("SELECT node_id, dbid FROM node_tbl")]
        public string Query {
            get {
                return ((string)(this["Query"]));
            }
            set {
                this["Query"] = ((string)(value));
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Normal")]
        public Neurotec.Cluster.ClusterTaskMode TaskMode {
            get {
                return ((Neurotec.Cluster.ClusterTaskMode)(this["TaskMode"]));
            }
            set {
                this["TaskMode"] = ((Neurotec.Cluster.ClusterTaskMode)(value));
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public int ResultsLimit {
            get {
                return ((int)(this["ResultsLimit"]));
            }
            set {
                this["ResultsLimit"] = ((int)(value));
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int MatchingThreshold {
            get {
                return ((int)(this["MatchingThreshold"]));
            }
            set {
                this["MatchingThreshold"] = ((int)(value));
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("FuseAlways")]
        public Neurotec.Biometrics.NMFusionType FusionType {
            get {
                return ((Neurotec.Biometrics.NMFusionType)(this["FusionType"]));
            }
            set {
                this["FusionType"] = ((Neurotec.Biometrics.NMFusionType)(value));
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UseResultsLimit {
            get {
                return ((bool)(this["UseResultsLimit"]));
            }
            set {
                this["UseResultsLimit"] = ((bool)(value));
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UsePreV4Parameters {
            get {
                return ((bool)(this["UsePreV4Parameters"]));
            }
            set {
                this["UsePreV4Parameters"] = ((bool)(value));
            }
        }
    }
}
