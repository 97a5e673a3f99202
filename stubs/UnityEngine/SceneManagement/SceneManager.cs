// Stand-in for Unity's SceneManager: no scene files; a load, at the next frame, destroys the scene's objects and renames the active scene.
using System.Linq;
using UnityEngine.Events;
using UnityEngine.StandIn;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0
    }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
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
            return new Scene { buildIndex = index, name = "Scene" + index };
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
            // Any name is queued here, with buildIndex -1. Unity loads only scenes that are in the
            // build settings and logs an error for others.
            Queue(new Scene { name = sceneName, buildIndex = -1 });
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
