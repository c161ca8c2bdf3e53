/*
 * Building blocks for 2D lights that cast shadows. Light2DProperties stores the tunable settings
 * and clamps them through its setters. Light2DRadius turns a sprite and a radius into sprite,
 * local and world sizes. Light2DMask provides its sprite to Light2DBase through a SpriteMask. The
 * two raycasters find the points on box and circle colliders where shadow edges start and pass
 * each point in range to the shared Light2DRaycast through RaycastColliderSurfacePoint.
 */
using UnityEngine;
using RangeAttribute = UnityEngine.RangeAttribute;

namespace Light2D
{
    /// <summary>
    /// This class represents basic Light2D properties
    /// </summary>
    [System.Serializable]
    public class Light2DProperties
    {
        public float radius
        {
            set => m_Radius = Mathf.Max(value, 0f);
            
            get => m_Radius;
        }
        
        public float angle
        {
            set => m_Angle = Light2DAngle.Clamp360(value);
            
            get => m_Angle;
        }
        
        public float rotation
        {
            set => m_Rotation = Light2DAngle.Clamp360(value);
            
            get => m_Rotation;
        }
        
        public int resolution
        {
            // Fewer than three samples cannot outline an area, so setting 1 stores 3. There is no
            // upper limit here; the 300 cap applies only in the Inspector.
            set => m_Resolution = Mathf.Max(value, 3);

            get => m_Resolution;
        }

        public int layerMask
        {
            set => m_LayerMask = value;

            get => m_LayerMask;
        }
        
        [SerializeField]
        private float m_Radius = 10f;
        
        [SerializeField]
        [Range(0f, 360f)]
        private float m_Angle = 360f;
        
        [SerializeField]
        [Range(0f, 360f)]
        private float m_Rotation = 0f;
        
        [SerializeField]
        [Range(3f, 300f)]
        private int m_Resolution = 10;

        /// <summary>
        /// -1 sets every bit, so by default the light sees all layers.
        /// </summary>
        [SerializeField]
        private int m_LayerMask = -1;
        
    }
    
    public class Light2DRadius
    {
        public float localRadius => m_LocalRadius;
        
        public float worldRadius => m_WorldRadius;
        
        public float spriteRadius => m_SpriteRadius;

        private float m_LocalRadius;
        
        private float m_WorldRadius;
        
        private float m_SpriteRadius;

        public void Init(Transform transform, Sprite sprite, float radius)
        {
            // Half the shorter side of the sprite bounds, in local units.
            m_SpriteRadius = Mathf.Min(sprite.bounds.size.x, sprite.bounds.size.y) / 2;
            
            // Half the shorter side of sprite.rect, which is measured in pixels.
            m_LocalRadius = Mathf.Min(sprite.rect.size.x, sprite.rect.size.y) / 2;
            
            m_WorldRadius = GetWorldRadius(transform, radius);
        }

        public static float GetWorldRadius(Transform transform,float radius)
        {
            var radiusWorld = radius;
            
            if (transform.parent != null)
            {
                var parentScale = transform.parent.lossyScale;
                
                // Only the parent's scale is applied, through Tools.GetScaleBase, not this
                // transform's own. Radius 5 with a factor of 2 gives 10.
                radiusWorld *= Tools.GetScaleBase(parentScale);
            }
  
            // Abs keeps the radius positive when a mirrored parent makes the factor negative, so a
            // factor of -2 still gives 10.
            return Mathf.Abs(radiusWorld);
        }
    }
    
    [RequireComponent(typeof(SpriteMask))]
    public class Light2DMask : Light2DBase
    {
        private SpriteMask m_SpriteMask;
        
        public SpriteMask spriteMask
        {
            get
            {
                // The component is looked up once and then cached; RequireComponent makes sure it
                // exists.
                if (m_SpriteMask == null)
                {
                    m_SpriteMask = GetComponent<SpriteMask>();
                }

                return m_SpriteMask;
            }
        }

        public override Sprite GetRendererSprite()
        {
            return spriteMask.sprite;
        }

        public override void SetRendererSprite(Sprite sprite)
        {
            spriteMask.sprite = sprite;
        }
    }
    
    public class BoxCollider2DRaycaster: Collider2DRaycaster
    {
        public BoxCollider2DRaycaster(Light2DRaycast raycaster) : base(raycaster)
        {
        }
        public override void Raycast(Transform lightTransform, Light2DRadius lightRadius, Collider2D collider)
        {
            var boxCollider = collider as BoxCollider2D;
            
            if(boxCollider == null)
            {
                // A collider of any other shape is ignored.
                return;
            }  
                
            var offset = boxCollider.offset;
            
            var delta = boxCollider.size / 2;
                
            // Corners are built in collider space with the offset included, then taken to world
            // space, so rotation and scale count. A size of (2, 1) gives local corners at x ±1 and
            // y ±0.5.
            var topLeft = (Vector2)collider.transform.TransformPoint(
                new Vector2(-delta.x, +delta.y) + offset);
                
            var topRight = (Vector2)collider.transform.TransformPoint(
                new Vector2(+delta.x, +delta.y) + offset);
                
            var bottomRight = (Vector2)collider.transform.TransformPoint(
                new Vector2(+delta.x, -delta.y) + offset);
                
            var bottomLeft = (Vector2)collider.transform.TransformPoint(
                new Vector2(-delta.x, -delta.y) + offset);

            var lightPosition = (Vector2)lightTransform.position;

            var radiusWorld = lightRadius.worldRadius;
                
            // A corner exactly on the light's edge still counts, because the test is less than or
            // equal.
            if(Vector2.Distance(lightPosition, topLeft) <= radiusWorld)
            {
                m_Raycaster.RaycastColliderSurfacePoint(topLeft);
            }
                
            if(Vector2.Distance(lightPosition, topRight) <= radiusWorld)
            {
                m_Raycaster.RaycastColliderSurfacePoint(topRight);
            }
                
            if(Vector2.Distance(lightPosition, bottomRight) <= radiusWorld)
            {
                m_Raycaster.RaycastColliderSurfacePoint(bottomRight);
            }
                
            if(Vector2.Distance(lightPosition, bottomLeft) <= radiusWorld)
            {
                m_Raycaster.RaycastColliderSurfacePoint(bottomLeft);
            }

            // The four edges are visited in a closed clockwise loop from topLeft, so the box
            // outline is fully covered.
            RaycastIntersectionPointsOfLine(lightTransform, radiusWorld, topLeft, topRight);

            RaycastIntersectionPointsOfLine(lightTransform, radiusWorld, topRight, bottomRight);

            RaycastIntersectionPointsOfLine(lightTransform, radiusWorld, bottomRight, bottomLeft);

            RaycastIntersectionPointsOfLine(lightTransform, radiusWorld, bottomLeft, topLeft);
        }
    }
    
    public class CircleCollider2DRaycaster: Collider2DRaycaster
    {
        public CircleCollider2DRaycaster(Light2DRaycast raycaster) : base(raycaster)
        {
        }

        public override void Raycast(Transform lightTransform, Light2DRadius lightRadius, Collider2D collider)
        {
            var circleCollider = collider as CircleCollider2D;

            if (circleCollider == null)
            {
                return;
            }

            var lightPosition = (Vector2)lightTransform.position;

            // The centre and radius come from the world-space bounds, so scale is already applied
            // and the radius follows the width.
            var center = (Vector2)circleCollider.bounds.center;

            var radiusWorld = circleCollider.bounds.size.x / 2;

            var directionToCenter = center - lightPosition;

            var distanceToCenter = Vector2.Distance(lightPosition, center);

            // This is half the angle between the two tangent lines from the light. For r = 1 and d
            // = 2 it is asin(0.5) = 30 degrees. When the light is inside the circle, or at its
            // centre, the result is NaN.
            var angleToCenter = Mathf.Asin(radiusWorld / distanceToCenter);

            var angleOfCenter = Mathf.Atan2(directionToCenter.y, directionToCenter.x);

            var angle = angleOfCenter - angleToCenter;

            // With the light at the origin and the centre at (2, 0), an angle of -30 degrees gives
            // centre + (-0.5, -0.866) = (1.5, -0.866), the lower tangent point.
            var surfacePointLeft = center + new Vector2(
                radiusWorld * Mathf.Sin(angle), radiusWorld * -Mathf.Cos(angle));

            angle = angleOfCenter + angleToCenter;

            // The same example gives (1.5, 0.866), the upper tangent point.
            var surfacePointRight = center + new Vector2(
                radiusWorld * -Mathf.Sin(angle), radiusWorld * Mathf.Cos(angle));

            // Both tangent points must lie strictly inside the light radius, or neither is cast. A
            // NaN from the Asin makes both comparisons false, so nothing is cast in that case.
            if (Vector2.Distance(lightPosition, surfacePointLeft) < lightRadius.worldRadius &&
                Vector2.Distance(lightPosition, surfacePointRight) < lightRadius.worldRadius)
            {
                m_Raycaster.RaycastColliderSurfacePoint(surfacePointLeft);

                m_Raycaster.RaycastColliderSurfacePoint(surfacePointRight);
            }
        }
    }
}
