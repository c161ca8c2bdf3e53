using UnityEngine;

namespace Light2D
{
    /// <summary>
    /// A light that each frame shapes its renderer's sprite to the area its rays reach, so colliders
    /// leave shadows.
    /// </summary>
    public abstract class Light2DBase : MonoBehaviour
    {
        public Light2DProperties properties => m_Properties;

        [SerializeField]
        private Light2DProperties m_Properties = new Light2DProperties();

        private Light2DRadius m_Radius;

        private Light2DRaycast m_Raycast;

        public abstract Sprite GetRendererSprite();

        public abstract void SetRendererSprite(Sprite sprite);

        protected virtual void Awake()
        {
            m_Radius = new Light2DRadius();

            m_Raycast = new Light2DRaycast();
        }

        protected virtual void Start()
        {
            // The light changes its own copy, so the shared sprite stays as it is.
            SetRendererSprite(Instantiate(GetRendererSprite()));
        }

        protected virtual void Update()
        {
            var sprite = GetRendererSprite();

            m_Radius.Init(transform, sprite, m_Properties.radius);

            var outline = m_Raycast.Raycast(transform, m_Properties, m_Radius);

            // A point at the world radius lands localRadius pixels from the sprite's centre.
            var center = sprite.rect.size / 2;

            var pixelsPerWorldUnit = m_Radius.localRadius / m_Radius.worldRadius;

            var vertices = new Vector2[outline.Count + 1];

            var triangles = new ushort[(outline.Count - 1) * 3];

            vertices[0] = center;

            for (var i = 0; i < outline.Count; i++)
            {
                vertices[i + 1] = center + outline[i] * pixelsPerWorldUnit;
            }

            // A fan from the centre over each pair of neighbouring outline points.
            for (var i = 0; i + 1 < outline.Count; i++)
            {
                triangles[i * 3] = 0;

                triangles[i * 3 + 1] = (ushort)(i + 1);

                triangles[i * 3 + 2] = (ushort)(i + 2);
            }

            sprite.OverrideGeometry(vertices, triangles);
        }
    }
}
