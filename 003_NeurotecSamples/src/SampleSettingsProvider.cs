/*
 * Stores settings as text in one flat XML file per settings group. GetPropertyValues reads the
 * file and hands each stored text to the framework as a serialized value, so conversion happens on
 * access. SetPropertyValues rereads the file, replaces only the dirty entries, and rewrites the
 * whole file.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Xml;

namespace Neurotec.Samples
{
	/// <summary>
	/// Keeps the user-scoped settings under Mono: one XML file per settings class in the user's
	/// application data folder (Neurotec/NeurotecSamples). A setting never saved and without a
	/// default stays unset (null), which the Settings classes report by throwing.
	/// </summary>
	public class SampleSettingsProvider : SettingsProvider
	{
		public const string ProviderName = "SampleSettingsProvider";

		public static bool IsMonoRuntime
		{
			// Mono is detected by the presence of the Mono.Runtime type.
			get { return Type.GetType("Mono.Runtime") != null; }
		}

		public override string ApplicationName
		{
			get { return "NeurotecSamples"; }
			// Assignments are ignored, so the name is fixed.
			set { }
		}

		public override void Initialize(string name, NameValueCollection config)
		{
			// The base Initialize rejects a null name, so ProviderName is used in that case.
			base.Initialize(name ?? ProviderName, config);
		}

		public static string SettingsDirectory
		{
			get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Neurotec", "NeurotecSamples"); }
		}

		private static string GetFileName(SettingsContext context)
		{
			// Settings group "Foo" maps to Foo.xml in SettingsDirectory.
			return Path.Combine(SettingsDirectory, context["GroupName"] + ".xml");
		}

		private static Dictionary<string, string> Read(string fileName)
		{
			Dictionary<string, string> values = new Dictionary<string, string>();
			// A missing file yields an empty dictionary, so every property falls back to its
			// default. If a name repeats, the last element wins.
			if (File.Exists(fileName))
			{
				XmlDocument document = new XmlDocument();
				document.Load(fileName);
				foreach (XmlElement element in document.DocumentElement.ChildNodes)
				{
					values[element.GetAttribute("name")] = element.InnerText;
				}
			}
			return values;
		}

		public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
		{
			Dictionary<string, string> stored = Read(GetFileName(context));
			SettingsPropertyValueCollection values = new SettingsPropertyValueCollection();
			foreach (SettingsProperty property in collection)
			{
				SettingsPropertyValue value = new SettingsPropertyValue(property);
				string text;
				if (stored.TryGetValue(property.Name, out text))
				{
					value.SerializedValue = text;
				}
				else if (property.DefaultValue == null || property.DefaultValue as string == string.Empty && property.PropertyType != typeof(string))
				{
					// No default, or an empty-string default on a non-string type such as int,
					// leaves the value null instead of deserializing empty text. Any other default
					// is left to SettingsPropertyValue.
					value.PropertyValue = null;
				}
				// Freshly read values start clean, so a save writes back only what changed.
				value.IsDirty = false;
				values.Add(value);
			}
			return values;
		}

		public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
		{
			string fileName = GetFileName(context);
			Dictionary<string, string> stored = Read(fileName);
			foreach (SettingsPropertyValue value in collection)
			{
				if (value.IsDirty)
				{
					// Entries that are not dirty keep the text read from the file.
					stored[value.Name] = Convert.ToString(value.SerializedValue);
				}
			}
			// Creates the folder on the first save.
			Directory.CreateDirectory(Path.GetDirectoryName(fileName));
			XmlDocument document = new XmlDocument();
			XmlElement root = document.CreateElement("settings");
			document.AppendChild(root);
			foreach (KeyValuePair<string, string> pair in stored)
			{
				XmlElement element = document.CreateElement("setting");
				element.SetAttribute("name", pair.Key);
				// An empty value is written as an element with no text. Read then returns ""
				// through InnerText.
				if (pair.Value != "") element.InnerText = pair.Value;
				root.AppendChild(element);
			}
			// The file is replaced as a whole on every save.
			document.Save(fileName);
		}
	}
}
