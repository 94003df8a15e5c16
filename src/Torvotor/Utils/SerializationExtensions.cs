/*
 * SaveToPlayerPrefs and LoadFromPlayerPrefs work as a pair that must agree on the key and on the
 * type T. Saving replaces whatever the key held and then flushes every preference to disk at once.
 * Loading reads the text back and casts the object to T.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

namespace Torvotor.Utils
{
    /// <summary>
    /// Keeps serializable objects in PlayerPrefs as Base64 text of their binary form.
    /// </summary>
    public static class SerializationExtensions
    {
        public static void SaveToPlayerPrefs<T>(this T value, string key)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, value);
                PlayerPrefs.SetString(key, Convert.ToBase64String(stream.ToArray()));
            }
            PlayerPrefs.Save();
        }

        public static T LoadFromPlayerPrefs<T>(string key)
        {
            if (!PlayerPrefs.HasKey(key))
            {
                // A key that was never saved gives default(T), which is null for a class, rather
                // than an exception.
                return default(T);
            }
            using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(PlayerPrefs.GetString(key))))
            {
                // Loading as a different T than the one saved makes this cast throw
                // InvalidCastException.
                return (T)new BinaryFormatter().Deserialize(stream);
            }
        }
    }
}
