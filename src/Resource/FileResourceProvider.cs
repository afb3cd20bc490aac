using System;
using System.Collections.Concurrent;
using System.IO;
using System.Text;
using UnityEngine;

namespace Fenratro.Resource
{
    /// <summary>
    /// The game's resources as files under a root folder (paths relative to it, "/" or "\" as separators).
    /// Text and bytes are read from the files (null when a file is missing). Art (Sprite, AudioClip, AnimationClip,
    /// controllers ...) loads as a blank placeholder named after the file. Prefabs (GameObject or a component of one)
    /// are those the host adds with Add, as Unity would find them in its assets.
    /// </summary>
    public class FileResourceProvider : IResourceProvider
    {
        private readonly string root;
        private readonly ConcurrentDictionary<string, UnityEngine.Object> prefabs = new ConcurrentDictionary<string, UnityEngine.Object>();

        public FileResourceProvider(string root)
        {
            this.root = root;
        }

        public void Add(string path, UnityEngine.Object prefab)
        {
            prefabs[Normalize(path)] = prefab;
        }

        public byte[] LoadBytes(string path)
        {
            string file = Path.Combine(root, Normalize(path));
            return File.Exists(file) ? File.ReadAllBytes(file) : null;
        }

        public string LoadString(string path)
        {
            byte[] bytes = LoadBytes(path);
            return bytes == null ? null : Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
        }

        public T Load<T>(string path) where T : UnityEngine.Object
        {
            if (prefabs.TryGetValue(Normalize(path), out UnityEngine.Object prefab))
            {
                if (prefab is T asset)
                    return asset;
                return prefab is GameObject go && typeof(Component).IsAssignableFrom(typeof(T)) ? go.GetComponent<T>() : null;
            }

            if (typeof(T) == typeof(GameObject) || typeof(Component).IsAssignableFrom(typeof(T)))
            {
                Logger.LogError($"找不到 {typeof(T).Name} : {path}");
                return null;
            }

            var placeholder = (T)Activator.CreateInstance(typeof(T), true);
            placeholder.name = Path.GetFileNameWithoutExtension(Normalize(path));
            return placeholder;
        }

        private static string Normalize(string path)
        {
            return path.Replace('\\', '/').TrimStart('/');
        }
    }
}
