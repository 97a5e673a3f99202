// Stand-in engine internals: Awake, OnEnable, OnDisable and OnDestroy as Unity orders them, and message lookup.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.StandIn
{
    internal static class Messages
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> s_cache = new Dictionary<(Type, string, int), MethodInfo>();

        // The most derived method of that name, whatever its access.
        internal static MethodInfo Find(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (!s_cache.TryGetValue(key, out MethodInfo found))
            {
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
                }
                s_cache[key] = found;
            }
            return found;
        }

        internal static bool Has(Component c, string name)
        {
            return Find(c.GetType(), name, 0) != null;
        }

        internal static object Send(Component c, string name, object arg)
        {
            MethodInfo method = Find(c.GetType(), name, 0);
            object[] args = null;
            if (method == null)
            {
                method = Find(c.GetType(), name, 1);
                args = new[] { arg };
            }
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }
    }

    internal static class Lifecycle
    {
        internal static void Wake(Component c)
        {
            if (c.m_destroyed)
            {
                return;
            }
            if (!c.m_awoken)
            {
                c.m_awoken = true;
                Messages.Send(c, "Awake", null);
            }
            Behaviour b = c as Behaviour;
            if (b != null && b.m_enabled && !b.m_enableCalled && !c.m_destroyed && c.gameObject.activeInHierarchy)
            {
                b.m_enableCalled = true;
                Messages.Send(c, "OnEnable", null);
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.m_started && !mb.m_startPending)
                {
                    mb.m_startPending = true;
                    Player.s_pendingStarts.Add(mb);
                }
            }
        }

        static void Sleep(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b != null && b.m_enableCalled)
            {
                b.m_enableCalled = false;
                Messages.Send(c, "OnDisable", null);
            }
            // Sleep also runs when only a behaviour's enabled flag is cleared, so this stub stops
            // that behaviour's coroutines on a plain disable, unlike Unity, which keeps them
            // running until the GameObject is deactivated or destroyed.
            if (c is MonoBehaviour mb)
            {
                Player.StopCoroutines(mb);
            }
        }

        // Runs the messages that an object's change of active state in the hierarchy calls for.
        internal static void HierarchyChanged(GameObject go, bool wasActive)
        {
            if (go.m_isAsset || wasActive == go.activeInHierarchy)
            {
                return;
            }
            if (!wasActive)
            {
                foreach (GameObject g in go.Descendants(false).ToList())
                {
                    foreach (Component c in g.m_components.ToList())
                    {
                        Wake(c);
                    }
                }
            }
            else
            {
                foreach (GameObject g in Subtree(go).Where(g => g == go || g.m_activeSelf && g.transform.m_parent.gameObject.m_activeSelf).ToList())
                {
                    foreach (Component c in g.m_components.ToList())
                    {
                        Sleep(c);
                    }
                }
            }
        }

        static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.m_children.ToList())
            {
                foreach (GameObject g in Subtree(child.gameObject))
                {
                    yield return g;
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.m_gameObject.m_isAsset || !b.m_gameObject.activeInHierarchy)
            {
                return;
            }
            if (b.m_enabled)
            {
                Wake(b);
            }
            else
            {
                Sleep(b);
            }
        }

        internal static void DestroyComponent(Component c)
        {
            if (c.m_destroyed)
            {
                return;
            }
            if (!c.m_gameObject.m_isAsset)
            {
                Sleep(c);
                if (c.m_awoken)
                {
                    Messages.Send(c, "OnDestroy", null);
                }
            }
            c.m_destroyed = true;
            c.m_gameObject.m_components.Remove(c);
        }

        internal static void DestroyGameObject(GameObject go)
        {
            if (go.m_destroyed)
            {
                return;
            }
            List<GameObject> all = Subtree(go).ToList();
            if (!go.m_isAsset)
            {
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.m_components.ToList())
                    {
                        Sleep(c);
                    }
                }
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.m_components.ToList())
                    {
                        if (c.m_awoken && !c.m_destroyed)
                        {
                            Messages.Send(c, "OnDestroy", null);
                        }
                    }
                }
            }
            Transform parent = go.transform.m_parent;
            if (parent != null)
            {
                parent.m_children.Remove(go.transform);
            }
            foreach (GameObject g in all)
            {
                g.m_destroyed = true;
                foreach (Component c in g.m_components)
                {
                    c.m_destroyed = true;
                }
            }
        }

        // Adding a RectTransform replaces the plain Transform in place, keeping the hierarchy.
        internal static RectTransform MakeRectTransform(GameObject go)
        {
            if (go.transform is RectTransform existing)
            {
                return existing;
            }
            Transform old = go.transform;
            RectTransform rect = new RectTransform
            {
                m_gameObject = go,
                m_parent = old.m_parent,
                m_localPosition = old.m_localPosition,
                m_localRotation = old.m_localRotation,
                m_localScale = old.m_localScale,
                m_awoken = old.m_awoken
            };
            rect.m_children.AddRange(old.m_children);
            foreach (Transform child in rect.m_children)
            {
                child.m_parent = rect;
            }
            if (old.m_parent != null)
            {
                List<Transform> siblings = old.m_parent.m_children;
                siblings[siblings.IndexOf(old)] = rect;
            }
            go.m_components[0] = rect;
            old.m_destroyed = true;
            return rect;
        }
    }
}
