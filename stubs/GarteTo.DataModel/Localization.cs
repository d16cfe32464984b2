// Stand-in for the maker's localization library (GarteTo.DataModel.Localization). A localization
// file is plain text: "[section]" lines, then "key=text" lines; "\n" in a text is a line break.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

namespace GarteTo.DataModel.Localization
{
    public class LocalizationFile
    {
        internal readonly Dictionary<string, string> Texts = new Dictionary<string, string>();

        public void Read(string path)
        {
            string section = string.Empty;
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                int equals = line.IndexOf('=');
                if (line.StartsWith("[") && line.EndsWith("]"))
                    section = line.Substring(1, line.Length - 2);
                else if (equals > 0 && !line.StartsWith(";"))
                    this.Texts[section + "/" + line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim().Replace("\\n", "\n");
            }
        }
    }

    public class Language
    {
        private static readonly Language defaultLanguage = new Language();
        private static Language currentLanguage = defaultLanguage;
        private readonly List<LocalizationFile> files = new List<LocalizationFile>();

        /// <summary>The language with no files: every text is its default.</summary>
        public static Language DefaultLanguage { get { return defaultLanguage; } }

        public static Language CurrentLanguage
        {
            get { return currentLanguage; }
            set { currentLanguage = value ?? defaultLanguage; }
        }

        public void AddLocalizationFile(LocalizationFile file)
        {
            this.files.Add(file);
        }

        public string GetString(string section, string key, string defaultText)
        {
            string text;
            foreach (LocalizationFile file in this.files)
                if (file.Texts.TryGetValue(section + "/" + key, out text))
                    return text;
            return defaultText;
        }

        /// <summary>The text with the arguments put in its {0}, {1} places.</summary>
        public string GetString(string section, string key, string defaultText, params object[] args)
        {
            return string.Format(this.GetString(section, key, defaultText), args);
        }
    }

    public class LocalizationBind
    {
        public LocalizationBind(string section, string key, string property, string defaultText)
        {
            this.Section = section;
            this.Key = key;
            this.Property = property;
            this.DefaultText = defaultText;
        }

        internal string Section { get; private set; }
        internal string Key { get; private set; }
        internal string Property { get; private set; }
        internal string DefaultText { get; private set; }
    }

    public class LocalizationBindCollection : List<LocalizationBind>
    {
        public LocalizationBindCollection(LocalizationProvider provider, LocalizationBind[] binds) : base(binds)
        {
        }
    }

    /// <summary>The designer's component: sets each bound property to its text in the current language.</summary>
    public class LocalizationProvider : Component
    {
        private readonly Dictionary<object, LocalizationBindCollection> components = new Dictionary<object, LocalizationBindCollection>();

        public LocalizationProvider(IContainer container)
        {
            container.Add(this);
        }

        public void SetLocalization(object component, LocalizationBindCollection binds)
        {
            this.components[component] = binds;
        }

        public void Localize()
        {
            foreach (KeyValuePair<object, LocalizationBindCollection> pair in this.components)
                foreach (LocalizationBind bind in pair.Value)
                    pair.Key.GetType().GetProperty(bind.Property).SetValue(pair.Key, Language.CurrentLanguage.GetString(bind.Section, bind.Key, bind.DefaultText), null);
        }
    }
}
