/*
 * Keeps the game save in memory and reads or writes it as indented JSON under
 * Application.persistentDataPath. The constructor loads GameData.json once, and the static helpers
 * also serve other save files.
 */
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace ixreVel
{
    /// <summary>
    /// 存档读写：persistentDataPath/GameData.json
    /// </summary>
    public class DataManager : Singleton<DataManager>
    {
        public GameData data;

        public DataManager()
        {
            data = LoadByJson<GameData>("GameData.json");
        }

        public void SaveByJson()
        {
            SaveByJson("GameData.json", data);
        }

        /// <summary>
        /// 读取存档，没有时用默认值
        /// </summary>
        public static T LoadByJson<T>(string file) where T : new()
        {
            string path = Path.Combine(Application.persistentDataPath, file);
            // Only a missing file falls back to new T(). An existing but malformed file throws
            // from JsonConvert.
            return File.Exists(path) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(path)) : new T();
        }

        public static void SaveByJson(string file, object obj)
        {
            // Creates the folder first so the write succeeds on a fresh install. Existing files
            // are overwritten.
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(Path.Combine(Application.persistentDataPath, file), JsonConvert.SerializeObject(obj, Formatting.Indented));
        }
    }
}
