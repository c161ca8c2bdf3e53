using System.Collections.Generic;
using UnityEngine;

namespace Light2D
{
    /// <summary>
    /// Casts a light's rays for one frame: an even spread over its arc, and three more towards each
    /// collider surface point that the raycasters hand on, so each shadow edge is sharp.
    /// </summary>
    public class Light2DRaycast
    {
        /// <summary>
        /// How far past either side of a surface point, in degrees, the edge rays go.
        /// </summary>
        private const float k_EdgeAngle = 0.01f;

        private readonly Collider2DRaycaster[] m_ColliderRaycasters;

        /// <summary>
        /// The lit outline in the light's own space, keyed by degrees from the start of the arc.
        /// </summary>
        private readonly SortedList<float, Vector2> m_Outline = new SortedList<float, Vector2>();

        private Transform m_LightTransform;

        private Light2DProperties m_Properties;

        private float m_WorldRadius;

        private float m_ArcStart;

        public Light2DRaycast()
        {
            m_ColliderRaycasters = new Collider2DRaycaster[]
            {
                new BoxCollider2DRaycaster(this),
                new CircleCollider2DRaycaster(this)
            };
        }

        /// <summary>
        /// Returns where each ray ends, the first collider on the layer mask or the world radius, as
        /// offsets from the light in its own space, ordered by angle.
        /// </summary>
        public IList<Vector2> Raycast(Transform lightTransform, Light2DProperties properties, Light2DRadius lightRadius)
        {
            m_LightTransform = lightTransform;
            
            m_Properties = properties;
            
            m_WorldRadius = lightRadius.worldRadius;
            
            m_ArcStart = properties.rotation - properties.angle / 2;
            
            m_Outline.Clear();

            // The first and the last ray lie on the arc's two ends.
            for (var i = 0; i < properties.resolution; i++)
            {
                CastAtAngle(properties.angle * i / (properties.resolution - 1));
            }

            foreach (var collider in Physics2D.OverlapCircleAll(lightTransform.position, m_WorldRadius, properties.layerMask))
            {
                foreach (var colliderRaycaster in m_ColliderRaycasters)
                {
                    colliderRaycaster.Raycast(lightTransform, lightRadius, collider);
                }
            }

            return m_Outline.Values;
        }

        public void RaycastColliderSurfacePoint(Vector2 point)
        {
            var direction = m_LightTransform.InverseTransformDirection(point - (Vector2)m_LightTransform.position);
            
            var fromStart = (Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - m_ArcStart) % 360f;

            if (fromStart < 0f)
            {
                fromStart += 360f;
            }

            CastAtAngle(fromStart - k_EdgeAngle);
            
            CastAtAngle(fromStart);
            
            CastAtAngle(fromStart + k_EdgeAngle);
        }

        private void CastAtAngle(float fromStart)
        {
            // A ray outside the arc is dropped.
            if (fromStart < 0f || fromStart > m_Properties.angle)
            {
                return;
            }

            var angle = (m_ArcStart + fromStart) * Mathf.Deg2Rad;
            
            var direction = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));

            var hit = Physics2D.Raycast(m_LightTransform.position, m_LightTransform.TransformDirection(direction),
                m_WorldRadius, m_Properties.layerMask);

            m_Outline[fromStart] = direction * (hit.collider != null ? hit.distance : m_WorldRadius);
        }
    }
}
