using UnityEngine;

namespace CYDAVIK.Core.V1.Doodle
{
    /// <summary>
    /// Geometry helpers of the brushes.
    /// </summary>
    public static class Mathfx
    {
        /// <summary>
        /// The point of the segment lineStart-lineEnd nearest to point; lineStart when the segment
        /// has no length.
        /// </summary>
        public static Vector2 NearestPointStrict(Vector2 lineStart, Vector2 lineEnd, Vector2 point)
        {
            Vector2 fullDirection = lineEnd - lineStart;
            float length = fullDirection.magnitude;
            if (length <= 0f)
            {
                return lineStart;
            }
            Vector2 lineDirection = fullDirection / length;
            Vector2 offset = point - lineStart;
            float along = offset.x * lineDirection.x + offset.y * lineDirection.y;
            return lineStart + Mathf.Clamp(along, 0f, length) * lineDirection;
        }

        /// <summary>
        /// A weight in 0..1 that is near 1 at the centre and near 0 at the radius.
        /// </summary>
        public static float GaussFalloff(float distance, float inRadius)
        {
            return Mathf.Clamp01(Mathf.Pow(360f, -Mathf.Pow(distance / inRadius, 2.5f) - 0.01f));
        }
    }
}
