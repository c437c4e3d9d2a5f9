// Stand-in for the BepInEx mod loader: the plugin base and attributes, the config folder, a small
// real .cfg file (read on load, written back on every bind), and the log source that the stand-ins use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

namespace BepInEx
{
    /// <summary>
    /// Empty in this stub; BepInEx's BaseUnityPlugin also gives each plugin its own Config file and
    /// Logger.
    /// </summary>
    public abstract class BaseUnityPlugin : MonoBehaviour
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public BepInPlugin(string GUID, string Name, string Version)
        {
            this.GUID = GUID;
            this.Name = Name;
            this.Version = Version;
        }

        public string GUID { get; }
        public string Name { get; }
        public string Version { get; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class BepInDependency : Attribute
    {
        public BepInDependency(string DependencyGUID)
        {
            this.DependencyGUID = DependencyGUID;
        }

        public string DependencyGUID { get; }
    }

    public static class Paths
    {
        /// <summary>The folder of the config files; the host sets it.</summary>
        public static string ConfigPath { get; set; } = Path.Combine("BepInEx", "config");
    }
}

namespace BepInEx.Configuration
{
    public class ConfigDescription
    {
        /// <summary>
        /// acceptableValues is dropped in this stub; BepInEx keeps it on the description as
        /// AcceptableValues.
        /// </summary>
        public ConfigDescription(string description, object acceptableValues = null, params object[] tags)
        {
            Description = description;
            Tags = tags;
        }

        public string Description { get; }
        public object[] Tags { get; }
    }

    public class ConfigEntry<T>
    {
        internal ConfigEntry(T value, ConfigDescription description)
        {
            Value = value;
            Description = description;
        }

        /// <summary>
        /// Read-only in this stub; in BepInEx, Value can also be set, which raises SettingChanged
        /// and can save the file.
        /// </summary>
        public T Value { get; }
        public ConfigDescription Description { get; }
    }

    public class ConfigFile
    {
        private readonly string path;
        private readonly SortedDictionary<string, SortedDictionary<string, string>> values =
            new SortedDictionary<string, SortedDictionary<string, string>>(StringComparer.Ordinal);
        private readonly Dictionary<string, object> entries = new Dictionary<string, object>();
        private readonly Dictionary<string, string> notes = new Dictionary<string, string>();

        public ConfigFile(string configPath, bool saveOnInit)
        {
            path = configPath;
            string section = "";
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path).Select(l => l.Trim()))
                {
                    if (line.StartsWith("[") && line.EndsWith("]"))
                        section = line.Substring(1, line.Length - 2);
                    else if (!line.StartsWith("#") && line.Contains("="))
                        Section(section)[line.Substring(0, line.IndexOf('=')).Trim()] = line.Substring(line.IndexOf('=') + 1).Trim();
                }
            }
            if (saveOnInit)
                Save();
        }

        /// <summary>
        /// Returns the value saved under [section] and key, or the default where the file lacks it
        /// or cannot read it; binding the same setting again returns the same entry.
        /// </summary>
        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, ConfigDescription configDescription = null)
        {
            string id = section + "\n" + key;
            if (entries.TryGetValue(id, out object bound))
                return (ConfigEntry<T>)bound;
            T value = defaultValue;
            if (Section(section).TryGetValue(key, out string saved))
            {
                try
                {
                    value = (T)Convert.ChangeType(saved, typeof(T), CultureInfo.InvariantCulture);
                }
                catch (Exception e) when (e is FormatException || e is OverflowException)
                {
                }
            }
            var entry = new ConfigEntry<T>(value, configDescription);
            entries[id] = entry;
            Section(section)[key] = Text(value);
            string description = configDescription?.Description;
            notes[id] = (string.IsNullOrEmpty(description) ? "" : "## " + description + Environment.NewLine) + "# Default value: " + Text(defaultValue);
            Save();
            return entry;
        }

        /// <summary>Writes every setting, bound or only read from the file, sorted by section and key.</summary>
        public void Save()
        {
            var text = new StringBuilder();
            foreach (var section in values)
            {
                text.AppendLine("[" + section.Key + "]").AppendLine();
                foreach (var setting in section.Value)
                {
                    if (notes.TryGetValue(section.Key + "\n" + setting.Key, out string note))
                        text.AppendLine(note);
                    text.AppendLine(setting.Key + " = " + setting.Value).AppendLine();
                }
            }
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllText(path, text.ToString());
        }

        private SortedDictionary<string, string> Section(string name)
        {
            if (!values.TryGetValue(name, out var section))
                values[name] = section = new SortedDictionary<string, string>(StringComparer.Ordinal);
            return section;
        }

        private static string Text(object value) =>
            value is bool flag ? (flag ? "true" : "false") : Convert.ToString(value, CultureInfo.InvariantCulture);
    }
}

namespace BepInEx.Logging
{
    public class ManualLogSource
    {
        public ManualLogSource(string sourceName)
        {
            SourceName = sourceName;
        }

        public string SourceName { get; }

        public void LogWarning(object data) => Console.WriteLine("[Warning:" + SourceName + "] " + data);
    }
}
