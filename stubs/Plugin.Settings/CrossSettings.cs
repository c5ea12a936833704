// Stand-in for the Xam.Plugins.Settings package, written from this project's callers: values are
// kept in one JSON file under the user's local application data folder (XDG_DATA_HOME moves it).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        bool GetValueOrDefault(string key, bool defaultValue);

        int GetValueOrDefault(string key, int defaultValue);

        string GetValueOrDefault(string key, string defaultValue);

        void AddOrUpdateValue(string key, bool value);

        void AddOrUpdateValue(string key, int value);

        void AddOrUpdateValue(string key, string value);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        private static readonly Lazy<ISettings> Settings = new Lazy<ISettings>(() => new FileSettings());

        public static ISettings Current => Settings.Value;
    }

    public class FileSettings : ISettings
    {
        private readonly string _path = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify),
            "Plugin.Settings", "settings.json");

        private readonly Dictionary<string, string> _values;

        public FileSettings()
        {
            _values = File.Exists(_path)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(_path))
                : new Dictionary<string, string>();
        }

        public bool GetValueOrDefault(string key, bool defaultValue) => Get(key, defaultValue);

        public int GetValueOrDefault(string key, int defaultValue) => Get(key, defaultValue);

        public string GetValueOrDefault(string key, string defaultValue) => Get(key, defaultValue);

        public void AddOrUpdateValue(string key, bool value) => Set(key, value);

        public void AddOrUpdateValue(string key, int value) => Set(key, value);

        public void AddOrUpdateValue(string key, string value) => Set(key, value);

        private T Get<T>(string key, T defaultValue)
        {
            lock (_values)
            {
                return _values.TryGetValue(key, out var value)
                    ? (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture)
                    : defaultValue;
            }
        }

        private void Set<T>(string key, T value)
        {
            lock (_values)
            {
                _values[key] = value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
                Directory.CreateDirectory(Path.GetDirectoryName(_path));
                // The whole dictionary is rewritten on every set, with each value stored as an
                // invariant-culture string; the package keeps values in SharedPreferences on
                // Android instead.
                File.WriteAllText(_path, JsonConvert.SerializeObject(_values));
            }
        }
    }
}
