// Stand-in for Xamarin.Essentials' Android platform part, used at run time in place of the
// served netstandard build (which throws NotImplementedInReferenceAssemblyException).
// Preferences are kept in a JSON file, as the phone keeps shared preferences; its path is the
// setting BELLERIA_PREFERENCES (default: preferences.json beside the app).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        internal static readonly object sync = new object();

        internal static string FilePath => Environment.GetEnvironmentVariable("BELLERIA_PREFERENCES")
            ?? Path.Combine(AppContext.BaseDirectory, "preferences.json");

        internal static Dictionary<string, string> Load(string path)
        {
            return File.Exists(path)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>()
                : new Dictionary<string, string>();
        }

        static T Read<T>(string key, T defaultValue, Func<string, T> parse)
        {
            lock (sync)
                return Load(FilePath).TryGetValue(key, out string value) ? parse(value) : defaultValue;
        }

        internal static void Write(string path, string key, string value)
        {
            lock (sync)
            {
                Dictionary<string, string> all = Load(path);
                if (value == null) all.Remove(key); else all[key] = value;
                File.WriteAllText(path, JsonConvert.SerializeObject(all, Formatting.Indented));
            }
        }

        public static string Get(string key, string defaultValue) => Read(key, defaultValue, v => v);
        public static bool Get(string key, bool defaultValue) => Read(key, defaultValue, bool.Parse);
        public static int Get(string key, int defaultValue) => Read(key, defaultValue, v => int.Parse(v, CultureInfo.InvariantCulture));
        public static DateTime Get(string key, DateTime defaultValue) => Read(key, defaultValue, v => DateTime.FromBinary(long.Parse(v, CultureInfo.InvariantCulture)));

        public static void Set(string key, string value) => Write(FilePath, key, value);
        public static void Set(string key, bool value) => Write(FilePath, key, value.ToString());
        public static void Set(string key, int value) => Write(FilePath, key, value.ToString(CultureInfo.InvariantCulture));
        public static void Set(string key, DateTime value) => Write(FilePath, key, value.ToBinary().ToString(CultureInfo.InvariantCulture));
    }

    public static class DeviceDisplay
    {
        /// <summary>
        /// This stub only remembers the flag. Xamarin.Essentials on Android also sets or clears the
        /// keep-screen-on flag of the current activity's window.
        /// </summary>
        public static bool KeepScreenOn { get; set; }
    }
}
