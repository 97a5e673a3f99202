// Stand-in for Unity's Camera and Animator: a camera that keeps x and y (world units are screen pixels), an animator that keeps its parameters and state.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                GameObject tagged = GameObject.FindWithTag("MainCamera");
                return tagged != null ? tagged.GetComponent<Camera>() : null;
            }
        }

        public float nearClipPlane { get; set; } = 0.3f;

        public int pixelWidth
        {
            get { return Screen.width; }
        }

        public int pixelHeight
        {
            get { return Screen.height; }
        }

        public float aspect
        {
            get { return (float)pixelWidth / pixelHeight; }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return position;
        }
    }

    public struct AnimatorStateInfo
    {
        internal string m_name;

        public bool IsName(string name)
        {
            return m_name == name;
        }
    }

    public partial class Animator : Behaviour
    {
        readonly Dictionary<string, object> m_parameters = new Dictionary<string, object>();
        string m_state = string.Empty;

        public bool GetBool(string name)
        {
            return m_parameters.TryGetValue(name, out object value) && value is bool b && b;
        }

        public void SetBool(string name, bool value)
        {
            m_parameters[name] = value;
        }

        // The state the animator is in; the host or the code moves it with Play.
        public void Play(string stateName)
        {
            m_state = stateName;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { m_name = m_state };
        }
    }
}
