using System;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Converter
{
    /// <summary>
    /// Settings provider of the converter: keeps the user scoped settings of all settings classes in one XML file
    /// ("Converter.config") in the application data folder, beside the queue document. Each settings class is a group
    /// of the file; a setting not found in the file has its default value.
    /// </summary>
    public class CustomSettingsProvider : SettingsProvider
    {
        private const string APPLICATION_NAME = "SlideMaster";
        private const string SETTINGS_FILE_NAME = "Converter.config";
        private const string ROOT = "settings";
        private const string GROUP = "group";
        private const string SETTING = "setting";
        private const string NAME = "name";

        private static readonly object ms_Lock = new object();

        public override string ApplicationName
        {
            get { return APPLICATION_NAME; }
            set { }
        }

        public override void Initialize(string name, NameValueCollection config)
        {
            base.Initialize(ApplicationName, config);
        }

        /// <summary>
        /// Full path of the settings file.
        /// </summary>
        public static string FileName
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), App.getOEM(), APPLICATION_NAME, SETTINGS_FILE_NAME);
            }
        }

        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
        {
            SettingsPropertyValueCollection values = new SettingsPropertyValueCollection();
            XElement group = null;

            lock (ms_Lock)
            {
                XDocument document = Load();
                group = FindGroup(document, (string)context["GroupName"]);
            }

            foreach (SettingsProperty property in collection)
            {
                SettingsPropertyValue value = new SettingsPropertyValue(property);
                XElement stored = group?.Elements(SETTING).FirstOrDefault(x => (string)x.Attribute(NAME) == property.Name);
                if (stored != null && IsUserScoped(property))
                {
                    value.SerializedValue = stored.Value;
                }
                value.IsDirty = false;
                values.Add(value);
            }

            return values;
        }

        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
        {
            lock (ms_Lock)
            {
                XDocument document = Load();
                string groupName = (string)context["GroupName"];
                XElement group = FindGroup(document, groupName);
                if (group == null)
                {
                    group = new XElement(GROUP, new XAttribute(NAME, groupName));
                    document.Root.Add(group);
                }

                foreach (SettingsPropertyValue value in collection)
                {
                    if (!IsUserScoped(value.Property))
                    {
                        continue;
                    }

                    string serialized = value.SerializedValue as string ?? string.Empty;
                    XElement stored = group.Elements(SETTING).FirstOrDefault(x => (string)x.Attribute(NAME) == value.Name);
                    if (stored == null)
                    {
                        group.Add(new XElement(SETTING, new XAttribute(NAME, value.Name), serialized));
                    }
                    else
                    {
                        stored.Value = serialized;
                    }
                    value.IsDirty = false;
                }

                string fileName = FileName;
                Directory.CreateDirectory(Path.GetDirectoryName(fileName));
                document.Save(fileName);
            }
        }

        private static bool IsUserScoped(SettingsProperty property)
        {
            return property.Attributes[typeof(UserScopedSettingAttribute)] != null;
        }

        private static XElement FindGroup(XDocument document, string groupName)
        {
            return document.Root.Elements(GROUP).FirstOrDefault(x => (string)x.Attribute(NAME) == groupName);
        }

        private static XDocument Load()
        {
            string fileName = FileName;
            if (File.Exists(fileName))
            {
                try
                {
                    XDocument document = XDocument.Load(fileName);
                    if (document.Root != null && document.Root.Name == ROOT)
                    {
                        return document;
                    }
                }
                catch (System.Xml.XmlException)
                {
                    // an unreadable file is replaced by the defaults on the next save
                }
            }
            return new XDocument(new XElement(ROOT));
        }
    }
}
