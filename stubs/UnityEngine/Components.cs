// Stand-in for the Unity engine, which can't be had here: the components, assets and services the
// scripts use. Sound, particles and drawing are plain fields with no device behind them; touches,
// the screen's width and the frame time are set by the host. Only the members that the game, its
// Light2D library and the host call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class SerializeField : Attribute { }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type type) { this.type = type; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Screen
    {
        public static int width = 1280;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        public static Touch[] touches = new Touch[0];

        public static int touchCount => touches.Length;

        public static Touch GetTouch(int index) => touches[index];
    }

    public static class QualitySettings
    {
        static int s_Level;

        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => s_Level = index;

        public static int GetQualityLevel() => s_Level;
    }

    public class Camera : Behaviour
    {
        // The active camera tagged "MainCamera".
        public static Camera main => Engine.objects.Find(g => g.tag == "MainCamera" && g.activeInHierarchy)?.GetComponent<Camera>();
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;

        // A force works for one physics step.
        public void AddForce(Vector2 force) => velocity += force * (Time.fixedDeltaTime / mass);
    }

    public class RectTransform : Component
    {
        public Vector2 anchoredPosition;
    }

    public class Sprite : Object
    {
        public Rect rect = new Rect(0, 0, 100, 100);
        public float pixelsPerUnit = 100;
        public Vector2[] vertices = new Vector2[0];
        public ushort[] triangles = new ushort[0];

        public Bounds bounds => new Bounds(Vector3.zero, rect.size / pixelsPerUnit);

        public void OverrideGeometry(Vector2[] vertices, ushort[] triangles)
        {
            this.vertices = vertices;
            this.triangles = triangles;
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class SpriteMask : Behaviour
    {
        public Sprite sprite;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float pitch = 1;

        public void Play() { }

        public void PlayOneShot(AudioClip clip) { }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();

        public void SetTextureOffset(string name, Vector2 value) => m_Offsets[name] = value;

        public Vector2 GetTextureOffset(string name) => m_Offsets.TryGetValue(name, out var value) ? value : Vector2.zero;
    }

    public class ParticleSystem : Component
    {
        Vector3 m_ShapeScale = Vector3.one;

        public ShapeModule shape => new ShapeModule(this);

        // Reads and writes its particle system, as the engine's modules do.
        public struct ShapeModule
        {
            readonly ParticleSystem m_System;

            internal ShapeModule(ParticleSystem system) { m_System = system; }

            public Vector3 scale
            {
                get => m_System.m_ShapeScale;
                set => m_System.m_ShapeScale = value;
            }
        }
    }
}
