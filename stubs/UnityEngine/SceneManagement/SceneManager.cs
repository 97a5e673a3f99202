// Stand-in for Unity's SceneManager: no scene files; a load, at the next frame, destroys the scene's objects and renames the active scene.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.StandIn;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }

        public bool IsValid()
        {
            return true;
        }
    }

    public static class SceneManager
    {
        // The scenes in build order, as the host sets them with Player.SetBuildScenes.
        internal static List<string> s_buildScenes = new List<string>();
        static Scene s_active;
        static Scene? s_pending;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        static SceneManager()
        {
            Player.ResetHook += Reset;
            Reset();
        }

        static void Reset()
        {
            s_pending = null;
            s_active = Make(0);
            sceneLoaded = null;
        }

        static Scene Make(int index)
        {
            return new Scene { buildIndex = index, name = index >= 0 && index < s_buildScenes.Count ? s_buildScenes[index] : "Scene" + index };
        }

        public static Scene GetActiveScene()
        {
            return s_active;
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Queue(Make(sceneBuildIndex));
        }

        public static void LoadScene(string sceneName)
        {
            Queue(new Scene { name = sceneName, buildIndex = s_buildScenes.IndexOf(sceneName) });
        }

        static void Queue(Scene scene)
        {
            s_pending = scene;
            Player.s_endOfFrame -= Load;
            Player.s_endOfFrame += Load;
        }

        static void Load()
        {
            Player.s_endOfFrame -= Load;
            if (s_pending == null)
            {
                return;
            }
            Scene scene = s_pending.Value;
            s_pending = null;
            foreach (GameObject go in GameObject.Live().Where(g => g.transform.parent == null && !g.m_dontDestroyOnLoad))
            {
                Object.DestroyImmediate(go);
            }
            s_active = scene;
            if (sceneLoaded != null)
            {
                sceneLoaded(scene, LoadSceneMode.Single);
            }
        }
    }
}
