namespace Neurotec.Samples.Connection {
    
    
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
					  var value = PropertyValues[propertyName];
					  if (value.PropertyValue == null) throw new global::System.NullReferenceException();
				  }
				  return base[propertyName];
			  }
			  set
			  {
				  base[propertyName] = value;
			  }
        }

		  public override global::System.Configuration.SettingsPropertyCollection Properties
		  {
			  get
			  {
				  if (!SampleSettingsProvider.IsMonoRuntime) return base.Properties;
				  var collection = base.Properties;
				  SampleSettingsProvider provider = null;
				  if (Providers[SampleSettingsProvider.ProviderName] == null)
				  {
					  provider = new SampleSettingsProvider();
					  provider.Initialize(null, null);
					  Providers.Add(provider);
				  }
				  if (provider != null)
				  {
					  foreach (System.Configuration.SettingsProperty p in collection) p.Provider = provider;
				  }
				  return collection;
			  }
		  }

        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UseRemoteMatcher {
            get {
                return ((bool)(this["UseRemoteMatcher"]));
            }
            set {
                this["UseRemoteMatcher"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string MatcherServerAddress {
            get {
                return ((string)(this["MatcherServerAddress"]));
            }
            set {
                this["MatcherServerAddress"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int MatcherClientPort {
            get {
                return ((int)(this["MatcherClientPort"]));
            }
            set {
                this["MatcherClientPort"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int MatcherAdminPort {
            get {
                return ((int)(this["MatcherAdminPort"]));
            }
            set {
                this["MatcherAdminPort"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DBConnectionType {
            get {
                return ((string)(this["DBConnectionType"]));
            }
            set {
                this["DBConnectionType"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DBServer {
            get {
                return ((string)(this["DBServer"]));
            }
            set {
                this["DBServer"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DBName {
            get {
                return ((string)(this["DBName"]));
            }
            set {
                this["DBName"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DBUserId {
            get {
                return ((string)(this["DBUserId"]));
            }
            set {
                this["DBUserId"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DBPassword {
            get {
                return ((string)(this["DBPassword"]));
            }
            set {
                this["DBPassword"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DBTable {
            get {
                return ((string)(this["DBTable"]));
            }
            set {
                this["DBTable"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DBTemplateField {
            get {
                return ((string)(this["DBTemplateField"]));
            }
            set {
                this["DBTemplateField"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DBIDField {
            get {
                return ((string)(this["DBIDField"]));
            }
            set {
                this["DBIDField"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DBHashField {
            get {
                return ((string)(this["DBHashField"]));
            }
            set {
                this["DBHashField"] = value;
            }
        }
    }
}
