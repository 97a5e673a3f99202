// Stand-in for Unity's AssetBundle: a bundle is a folder of prefab JSON, images and text, loaded by name as Resources does.
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public partial class AssetBundle : Object
    {
        static readonly AssetFolder s_folder = new AssetFolder();
        string m_folder;

        // Null when the folder is absent, as Unity gives for a missing bundle file.
        public static AssetBundle LoadFromFile(string path)
        {
            return Directory.Exists(path) ? new AssetBundle { m_folder = path, name = Path.GetFileName(path) } : null;
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return s_folder.Load(m_folder, name, typeof(T)) as T;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
        }
    }
}
