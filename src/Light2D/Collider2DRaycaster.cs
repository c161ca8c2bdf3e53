using UnityEngine;

namespace Light2D
{
    /// <summary>
    /// Finds the points of one kind of collider where shadow edges start, and hands each to the
    /// light's Light2DRaycast.
    /// </summary>
    public abstract class Collider2DRaycaster
    {
        protected readonly Light2DRaycast m_Raycaster;

        protected Collider2DRaycaster(Light2DRaycast raycaster)
        {
            m_Raycaster = raycaster;
        }

        public abstract void Raycast(Transform lightTransform, Light2DRadius lightRadius, Collider2D collider);

        /// <summary>
        /// Hands on each point where the segment from start to end crosses the light's circle: none,
        /// one or two.
        /// </summary>
        protected void RaycastIntersectionPointsOfLine(Transform lightTransform, float radius, Vector2 start, Vector2 end)
        {
            var line = end - start;
            
            var fromLight = start - (Vector2)lightTransform.position;

            // The points start + line * t on the circle solve a * t² + 2b * t + c = 0.
            var a = Vector2.Dot(line, line);

            var b = Vector2.Dot(fromLight, line);

            var c = Vector2.Dot(fromLight, fromLight) - radius * radius;

            var discriminant = b * b - a * c;

            if (a == 0f || discriminant < 0f)
            {
                return;
            }

            var root = Mathf.Sqrt(discriminant);

            var first = (-b - root) / a;

            var second = (-b + root) / a;

            if (first >= 0f && first <= 1f)
            {
                m_Raycaster.RaycastColliderSurfacePoint(start + line * first);
            }

            // A segment that only grazes the circle crosses it once.
            if (root > 0f && second >= 0f && second <= 1f)
            {
                m_Raycaster.RaycastColliderSurfacePoint(start + line * second);
            }
        }
    }
}
