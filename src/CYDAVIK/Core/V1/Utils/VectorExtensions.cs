using UnityEngine;

namespace CYDAVIK.Core.V1.Utils
{
    public static class VectorExtensions
    {
        /// <summary>
        /// The component-wise product, as a new vector.
        /// </summary>
        public static Vector2 ScaleBy(this Vector2 vector, Vector2 scale)
        {
            return new Vector2(vector.x * scale.x, vector.y * scale.y);
        }
    }
}
