// Stand-in for Unity's Resources: loads src/Resources/<path>.json as a prefab, .png/.jpg as a texture and .txt as text.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Resources
    {
        internal static string Root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        static readonly AssetFolder s_folder = new AssetFolder();

        public static Object Load(string path)
        {
            return s_folder.Load(Root, path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return s_folder.Load(Root, path, typeof(T)) as T;
        }

        /// <summary>
        /// This does nothing here, whereas Unity frees the asset's memory and reloads it from disk
        /// on its next use.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload)
        {
        }
    }
}

namespace UnityEngine.StandIn
{
    // Loads assets by name from one folder, as Resources and asset bundles do, returning the same asset for the same name.
    internal sealed class AssetFolder
    {
        readonly Dictionary<string, Object> m_loaded = new Dictionary<string, Object>();

        internal Object Load(string folder, string name, Type type)
        {
            string key = folder + "|" + name + "|" + type.FullName;
            if (m_loaded.TryGetValue(key, out Object loaded) && loaded)
            {
                return loaded;
            }
            Object asset = Read(Path.Combine(folder, name), type);
            if (asset != null)
            {
                asset.name = Path.GetFileName(name);
                m_loaded[key] = asset;
            }
            return asset;
        }

        static Object Read(string path, Type type)
        {
            if (type == typeof(AudioClip))
            {
                return AudioClip.Read(path);
            }
            bool wantsText = type == typeof(TextAsset);
            bool wantsImage = type == typeof(Texture2D) || type == typeof(Sprite) || type == typeof(Texture);
            if (!wantsText && !wantsImage && File.Exists(path + ".json"))
            {
                GameObject prefab = Prefab.Load(File.ReadAllText(path + ".json"));
                if (typeof(Component).IsAssignableFrom(type))
                {
                    return prefab.GetComponent(type);
                }
                return prefab;
            }
            if (!wantsText)
            {
                foreach (string extension in new[] { ".png", ".jpg" })
                {
                    if (File.Exists(path + extension))
                    {
                        Texture2D texture = new Texture2D(2, 2);
                        texture.LoadImage(File.ReadAllBytes(path + extension));
                        // Any png or jpg loads as a Sprite here, made at load time, whereas Unity
                        // returns a Sprite only for a texture imported as one and gives null
                        // otherwise.
                        if (type == typeof(Sprite))
                        {
                            return Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                        }
                        return texture;
                    }
                }
            }
            if (!wantsImage)
            {
                foreach (string extension in new[] { ".txt", ".json", ".bytes", ".xml", ".csv" })
                {
                    if (File.Exists(path + extension))
                    {
                        return new TextAsset(File.ReadAllBytes(path + extension));
                    }
                }
            }
            return null;
        }
    }
}
