namespace CYDAVIK
{
    using UnityEngine;

    public static class TransformExtensions
    {
        /// <summary>
        /// The depth of the transform in its parent.
        /// </summary>
        public static float GetZ(this Transform transform)
        {
            return transform.localPosition.z;
        }

        public static void SetZ(this Transform transform, float z)
        {
            Vector3 position = transform.localPosition;
            transform.localPosition = new Vector3(position.x, position.y, z);
        }
    }
}
