// Stand-in for UnityEngine.Resources: text assets from the Resources folder next to the program, prefabs from the host's table.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Resources
    {
        // Path (without extension) -> code that builds the prefab once; Load returns that object, Instantiate copies it.
        public static readonly Dictionary<string, Func<GameObject>> Prefabs = new Dictionary<string, Func<GameObject>>();

        // Folder that holds the game's Resources data.
        public static string RootPath = Path.Combine(AppContext.BaseDirectory, "Resources");

        static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();
        static readonly string[] s_TextExtensions = { ".txt", ".json", ".bytes", ".xml", ".csv", ".html", ".htm", ".yaml", ".fnt" };

        internal static void Clear() { s_Loaded.Clear(); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset = Find(path);
            if (asset == null) return null;
            if (systemTypeInstance.IsInstanceOfType(asset)) return asset;
            GameObject go = asset as GameObject;
            if (go != null && typeof(Component).IsAssignableFrom(systemTypeInstance)) return go.GetComponent(systemTypeInstance);
            return null;
        }

        static Object Find(string path)
        {
            Object asset;
            if (s_Loaded.TryGetValue(path, out asset) && asset != null) return asset;
            Func<GameObject> factory;
            if (Prefabs.TryGetValue(path, out factory))
            {
                GameObject go = PlayerLoop.BuildAsset(() =>
                {
                    GameObject root = factory();
                    if (root != null) SceneTable.FillAsset(root);
                    return root;
                });
                s_Loaded[path] = go;
                return go;
            }
            foreach (string ext in s_TextExtensions)
            {
                string file = Path.Combine(RootPath, path + ext);
                if (!File.Exists(file)) continue;
                TextAsset text = new TextAsset(File.ReadAllBytes(file));
                text.name = Path.GetFileName(path);
                s_Loaded[path] = text;
                return text;
            }
            return null;
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;

        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }

        public string text { get { return new System.Text.UTF8Encoding(false).GetString(m_Bytes).TrimStart('\uFEFF'); } }

        public byte[] bytes { get { return m_Bytes; } }
    }
}
