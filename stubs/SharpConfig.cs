// Stand-in for SharpConfig: INI-style configuration with [sections], "name = value" settings and {a,b,c} arrays; names may repeat.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace SharpConfig
{
    public sealed class Configuration
    {
        private readonly List<Section> sections = new List<Section>();

        public int SectionCount => sections.Count;

        /// <summary>The first section of that name, added when there is none.</summary>
        public Section this[string name]
        {
            get
            {
                var section = sections.FirstOrDefault(s => s.Name == name);
                if (section == null) sections.Add(section = new Section(name));
                return section;
            }
        }

        public bool Contains(string sectionName) => sections.Any(s => s.Name == sectionName);

        public bool Contains(string sectionName, string settingName) => sections.Any(s => s.Name == sectionName && s.Contains(settingName));

        public IEnumerable<Section> GetSectionsNamed(string name) => sections.Where(s => s.Name == name);

        public static Configuration LoadFromFile(string fileName) => LoadFromString(File.ReadAllText(fileName));

        /// <summary>Reads [section] headers and name = value lines; lines starting with ; or # are comments.</summary>
        public static Configuration LoadFromString(string source)
        {
            var config = new Configuration();
            Section section = null;
            foreach (var raw in source.Split('\n'))
            {
                var line = raw.Trim();
                if (line.Length == 0 || line[0] == ';' || line[0] == '#') continue;
                if (line[0] == '[' && line.EndsWith("]"))
                {
                    config.sections.Add(section = new Section(line.Substring(1, line.Length - 2).Trim()));
                    continue;
                }
                int equals = line.IndexOf('=');
                if (equals < 0) throw new FormatException("Invalid setting line: " + line);
                if (section == null) config.sections.Add(section = new Section(string.Empty));
                // The whole text after the first '=' becomes the value, including any trailing ;
                // or # comment, which SharpConfig itself splits off as the setting's comment.
                section.Settings.Add(new Setting(line.Substring(0, equals).Trim()) { StringValue = line.Substring(equals + 1).Trim() });
            }
            return config;
        }

        public void SaveToFile(string fileName) => File.WriteAllText(fileName, ToText());

        public void SaveToStream(Stream stream)
        {
            var bytes = new UTF8Encoding(false).GetBytes(ToText());
            stream.Write(bytes, 0, bytes.Length);
        }

        private string ToText()
        {
            var text = new StringBuilder();
            foreach (var section in sections)
            {
                text.Append('[').Append(section.Name).Append("]\r\n");
                foreach (var setting in section.Settings) text.Append(setting.Name).Append(" = ").Append(setting.StringValue).Append("\r\n");
                text.Append("\r\n");
            }
            return text.ToString();
        }
    }

    public sealed class Section
    {
        internal readonly List<Setting> Settings = new List<Setting>();

        internal Section(string name) { Name = name; }

        public string Name { get; }

        /// <summary>The first setting of that name, added (empty) when there is none.</summary>
        public Setting this[string name]
        {
            get
            {
                var setting = Settings.FirstOrDefault(s => s.Name == name);
                if (setting == null) Settings.Add(setting = new Setting(name));
                return setting;
            }
        }

        public bool Contains(string settingName) => Settings.Any(s => s.Name == settingName);

        public IEnumerable<Setting> GetSettingsNamed(string name) => Settings.Where(s => s.Name == name);
    }

    public sealed class Setting
    {
        internal Setting(string name) { Name = name; }

        public string Name { get; }

        public string StringValue { get; set; } = string.Empty;

        /// <summary>The items of a {a,b,c} value, each trimmed.</summary>
        public string[] StringValueArray
        {
            get
            {
                var value = StringValue.Trim();
                if (value.StartsWith("{") && value.EndsWith("}")) value = value.Substring(1, value.Length - 2);
                return value.Trim().Length == 0 ? new string[0] : value.Split(',').Select(i => i.Trim()).ToArray();
            }
        }

        /// <summary>true/false, yes/no, on/off or 1/0, in any case.</summary>
        public bool BoolValue
        {
            get
            {
                switch (StringValue.Trim().ToLowerInvariant())
                {
                    case "true": case "yes": case "on": case "1": return true;
                    case "false": case "no": case "off": case "0": return false;
                    default: throw new FormatException("Not a boolean: " + StringValue);
                }
            }
        }
    }
}
