// Stand-ins for UnityEngine.Resources and PlayerPrefs: files under the program's Resources/ folder, prefab
// templates that the host registers, and preferences kept in a file under persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>
        /// A prefab's component, or a clip found by its path without extension; null when missing.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            if (Host.prefabs.TryGetValue(path, out GameObject template))
            {
                return template as T ?? template.GetComponent<T>();
            }
            string folder = Path.GetDirectoryName(Application.dataPath + "/Resources/" + path);
            if (typeof(T) == typeof(AudioClip) && Directory.Exists(folder) && Directory.GetFiles(folder, Path.GetFileName(path) + ".*").Length > 0)
            {
                return new AudioClip(Path.GetFileName(path)) as T;
            }
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var found = new List<T>();
            string folder = Application.dataPath + "/Resources/" + path;
            if (Directory.Exists(folder))
            {
                foreach (string file in Directory.GetFiles(folder))
                {
                    T asset = Load<T>(path + "/" + Path.GetFileNameWithoutExtension(file));
                    if (asset != null)
                    {
                        found.Add(asset);
                    }
                }
            }
            return found.ToArray();
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath
        {
            get { return Application.persistentDataPath + "/PlayerPrefs.json"; }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static string GetString(string key)
        {
            return Values.TryGetValue(key, out string value) ? value : string.Empty;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        /// <summary>
        /// Preferences reach the file only here; Unity also writes them to disk when the
        /// application quits, which this stub never does.
        /// </summary>
        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }
}
