using UnityEngine;

namespace CYDAVIK.DalneTia.Popups
{
    public static class WindowsUtils
    {
        /// <summary>
        /// The T on the first object under root, root included and inactive ones too, named
        /// childName; null when there is none.
        /// </summary>
        public static T FindELAChild<T>(GameObject root, string childName) where T : Component
        {
            foreach (Transform child in root.GetComponentsInChildren<Transform>(true))
            {
                if (child.name == childName)
                {
                    return child.GetComponent<T>();
                }
            }
            return null;
        }
    }
}
