// Stand-in for the Unity engine API: Application, PlayerPrefs (kept in a file in persistentDataPath), Debug and
// Gizmos (printing to the console), and WWW (reads local files, jar:file://ARCHIVE!/ENTRY as ARCHIVE/ENTRY;
// error tells a failed read).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        private static string dataDirectory;

        public static string persistentDataPath
        {
            get
            {
                if (dataDirectory == null)
                {
                    // Defaults to a Skijumper2 folder under the user's local application data, not
                    // Unity's per-company, per-product folder.
                    persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Skijumper2");
                }
                return dataDirectory;
            }
            internal set
            {
                Directory.CreateDirectory(value);
                dataDirectory = Path.GetFullPath(value);
                PlayerPrefs.Unload();
            }
        }

        /// <summary>
        /// The folder of the running build, not the executable's _Data folder that a Unity player
        /// uses.
        /// </summary>
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
        public static string productName => "Skijumper2";
        public static string version => "1.0";
        public static bool isEditor => false;
        public static bool isPlaying => true;
        /// <summary>
        /// Always reports a network, whatever the real connection.
        /// </summary>
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;

        public static void OpenURL(string url)
        {
            // Prints and records the link instead of opening it.
            Console.WriteLine("OpenURL: " + url);
            PlayerLoop.OpenedUrls.Add(url);
        }

        public static void Quit()
        {
            // Only sets a flag read by PlayerLoop, where Unity closes the player.
            PlayerLoop.QuitRequested = true;
        }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values;

        /// <summary>
        /// Preferences live in a tab-separated text file, not in Unity's per-platform store such as
        /// the Windows registry.
        /// </summary>
        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                    {
                        foreach (var line in File.ReadAllLines(FilePath))
                        {
                            var parts = line.Split('\t');
                            if (parts.Length != 3) continue;
                            var key = Unescape(parts[1]);
                            var text = Unescape(parts[2]);
                            if (parts[0] == "i") values[key] = int.Parse(text, CultureInfo.InvariantCulture);
                            else if (parts[0] == "f") values[key] = float.Parse(text, CultureInfo.InvariantCulture);
                            else values[key] = text;
                        }
                    }
                }
                return values;
            }
        }

        internal static void Unload()
        {
            values = null;
        }

        private static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

        private static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
                }
                else
                {
                    sb.Append(s[i]);
                }
            }
            return sb.ToString();
        }

        private static T Get<T>(string key, T defaultValue)
        {
            return Values.TryGetValue(key, out var v) && v is T t ? t : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
        public static void SetString(string key, string value) => Values[key] = value ?? "";
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void SetFloat(string key, float value) => Values[key] = value;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteAll() => Values.Clear();

        public static void Save()
        {
            var lines = Values.Select(p =>
            {
                var kind = p.Value is int ? "i" : p.Value is float ? "f" : "s";
                var text = p.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(p.Value, CultureInfo.InvariantCulture);
                return kind + "\t" + Escape(p.Key) + "\t" + Escape(text);
            });
            File.WriteAllLines(FilePath, lines);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
            // Also records the message in PlayerLoop.Errors, which Unity does not.
            PlayerLoop.Errors.Add(Convert.ToString(message));
        }

        public static void LogException(Exception exception)
        {
            LogError(exception);
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
        {
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawRay(Vector3 from, Vector3 direction)
        {
        }
    }

    public class WWW
    {
        public WWW(string url)
        {
            // Reads the file at once, so isDone is always true; Unity's WWW fetches asynchronously
            // and also over http.
            var path = url.StartsWith("jar:file://") ? url.Substring(11).Replace("!/", "/") : url.StartsWith("file://") ? url.Substring(7) : url;
            try
            {
                bytes = File.ReadAllBytes(path);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                bytes = new byte[0];
                error = e.Message;
            }
        }

        public bool isDone => true;
        public byte[] bytes { get; }
        public string error { get; }
    }
}
