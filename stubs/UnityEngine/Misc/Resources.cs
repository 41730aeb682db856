// Stand-in for the Unity engine (UnityEngine.Resources): assets are JSON files under Engine.ResourcesPath, read into
// ScriptableObjects. LoadAll<T> takes the files whose keys are all serialized fields of T.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(Engine.ResourcesPath, path + ".json");
            return File.Exists(file) ? (T)Read(file, File.ReadAllText(file), typeof(T)) : null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var found = new List<T>();
            HashSet<string> fieldNames = new HashSet<string>(JsonUtility.Fields(typeof(T)).Select(f => f.Name));
            // A missing folder throws DirectoryNotFoundException in this stub, where Unity's
            // LoadAll returns an empty array.
            string[] files = Directory.GetFiles(Path.Combine(Engine.ResourcesPath, path), "*.json", SearchOption.AllDirectories);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                string text = File.ReadAllText(file);
                if (JsonNode.Parse(text) is JsonObject json && json.All(p => fieldNames.Contains(p.Key)))
                    found.Add((T)Read(file, text, typeof(T)));
            }
            return found.ToArray();
        }

        private static Object Read(string file, string json, Type type)
        {
            ScriptableObject asset = ScriptableObject.CreateInstance(type);
            asset.name = Path.GetFileNameWithoutExtension(file);
            JsonUtility.FromJsonOverwrite(json, asset);
            return asset;
        }
    }
}
