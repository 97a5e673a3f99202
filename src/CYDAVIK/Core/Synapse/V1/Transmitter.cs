namespace CYDAVIK.Core.Synapse.V1
{
    using System;
    using System.Linq;
    using UnityEngine;

    /// <summary>
    /// The Synapse bus. Nothing registers with it: Send finds the live listeners itself, every
    /// active and enabled component implementing ISynapseListener of the command's type or a base of it.
    /// </summary>
    public class Transmitter
    {
        private static readonly Transmitter m_instance = new Transmitter();

        public static Transmitter instance
        {
            get { return m_instance; }
        }

        public void Send(SynapseCommand command)
        {
            foreach (MonoBehaviour listener in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
            {
                foreach (Type listenerType in listener.GetType().GetInterfaces()
                    .Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(ISynapseListener<>)
                        && i.GetGenericArguments()[0].IsInstanceOfType(command)))
                {
                    // A listener destroyed by an earlier one in this send is skipped.
                    if (listener != null)
                    {
                        listenerType.GetMethod("HandleSC").Invoke(listener, new object[] { command });
                    }
                }
            }
        }
    }
}
