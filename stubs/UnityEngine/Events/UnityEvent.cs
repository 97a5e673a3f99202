// Stand-in for Unity's UnityEngine.Events: UnityEvent with runtime listeners and serialized (persistent) calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    // A call set up in the inspector (or a prefab's JSON): a method name on a target object.
    [Serializable]
    public class PersistentCall
    {
        public Object m_Target;
        public string m_MethodName;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField]
        List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        [NonSerialized]
        internal readonly List<Delegate> m_listeners = new List<Delegate>();

        public int GetPersistentEventCount()
        {
            return m_PersistentCalls.Count;
        }

        protected void InvokeAll(params object[] args)
        {
            foreach (PersistentCall call in m_PersistentCalls.ToList())
            {
                // A target given as an object calls the method on whichever of its components has it.
                GameObject go = call.m_Target as GameObject;
                // Unity calls a persistent method on the target object itself, so a GameObject
                // target there reaches only GameObject methods.
                foreach (Object target in go != null ? go.GetComponents<Component>() : new[] { call.m_Target })
                {
                    MethodInfo method = target == null ? null : target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .FirstOrDefault(m => m.Name == call.m_MethodName && m.GetParameters().Length <= args.Length);
                    if (method != null)
                    {
                        method.Invoke(target, args.Take(method.GetParameters().Length).ToArray());
                        break;
                    }
                }
            }
            foreach (Delegate listener in m_listeners.ToList())
            {
                listener.DynamicInvoke(args);
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            m_listeners.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            m_listeners.Remove(call);
        }

        public void Invoke()
        {
            InvokeAll();
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            m_listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            InvokeAll(arg0);
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call)
        {
            m_listeners.Add(call);
        }

        public void Invoke(T0 arg0, T1 arg1)
        {
            InvokeAll(arg0, arg1);
        }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : Attribute
    {
        /// <summary>
        /// The old name is discarded, while Unity keeps it in the attribute's oldName property.
        /// </summary>
        public FormerlySerializedAsAttribute(string oldName)
        {
        }
    }
}
