// Stand-in for UnityEngine.Application: the engine is not here, so paths point at this program's folder.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        LinuxPlayer,
        Tizen
    }

    public static class Application
    {
        /// <summary>
        /// Set this variable to keep settings and songs in another folder (tests and tries).
        /// </summary>
        public const string PersistentDataPathVariable = "DRUMS_PERSISTENT_DATA_PATH";

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable(PersistentDataPathVariable);
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Drums");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }

        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }

        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        public static bool isQuitting { get; private set; }

        public static void OpenURL(string url)
        {
            Console.WriteLine("open url " + url);
        }

        public static void Quit()
        {
            Console.WriteLine("quit");
            isQuitting = true;
        }
    }
}
