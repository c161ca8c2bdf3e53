// Stand-in for the Unity engine, which can't be had here: objects, components, transforms and the
// frame loop that calls the scripts the way the engine does. Only the members that the game, its
// Light2D library and the host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum Space { World, Self }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object equals null, as in the engine.
        static bool Dead(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) && Dead(b) || ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        // A plain object (a Sprite) is copied as it is.
        public static T Instantiate<T>(T original) where T : Object => (T)original.MemberwiseClone();

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copies = new Dictionary<Object, Object>();
            var copy = GameObject.Copy(original, null, copies);
            foreach (var pair in copies.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                for (var type = pair.Key.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(Engine.Members | BindingFlags.DeclaredOnly))
                    {
                        // References into the original's own hierarchy point at the copy's.
                        var value = field.GetValue(pair.Key);
                        // Every instance field is copied, private and unserialized ones too,
                        // whereas Unity's Instantiate carries over only serialized fields.
                        field.SetValue(pair.Value, value is Object o && copies.TryGetValue(o, out var mine) ? mine : value);
                    }
                }
            }
            foreach (var behaviour in copies.Values.OfType<MonoBehaviour>())
            {
                // Awake runs here before the copy is activated and placed; Unity places the copy
                // first and runs Awake only once it is active.
                Engine.Call(behaviour, "Awake");
            }
            // The copy is always made active, whereas in Unity a copy of an inactive object stays
            // inactive.
            copy.SetActive(true);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static T[] FindObjectsOfType<T>() where T : Component =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj) => Engine.doomed.Add(obj);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }
        internal readonly List<Component> components = new List<Component>();
        bool m_Active = true;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;

        public bool activeSelf => m_Active;

        public bool activeInHierarchy => m_Active && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => m_Active = value;

        public static GameObject Find(string name) => Engine.objects.Find(g => g.name == name && g.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        Component Add(Component component)
        {
            foreach (RequireComponent required in component.GetType().GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(required.type) is null) Add((Component)Activator.CreateInstance(required.type));
            }
            component.gameObject = this;
            components.Add(component);
            // Awake runs at once even when the object is inactive, as Scene0's prefabs are; Unity
            // defers it until the object becomes active.
            Engine.Call(component, "Awake");
            return component;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);

        // Calls the method on every behaviour that has it, private ones too.
        public void SendMessage(string methodName, SendMessageOptions options) => Send(methodName);

        internal void Send(string methodName, params object[] args)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList()) Engine.Call(behaviour, methodName, args);
        }

        // Copies the object and its children; each new component is left blank, to be filled by Instantiate.
        internal static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, m_Active = original.m_Active };
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (var component in original.components.Where(c => !(c is Transform)))
            {
                var blank = (Component)Activator.CreateInstance(component.GetType());
                blank.gameObject = copy;
                copy.components.Add(blank);
                copies[component] = blank;
            }
            foreach (var child in original.transform.children) Copy(child.gameObject, copy.transform, copies);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        // Runs the routine at once up to its first yield.
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        internal readonly List<Transform> children = new List<Transform>();
        Transform m_Parent;

        // The world position and turn stay as they were.
        public Transform parent
        {
            get => m_Parent;
            // Only position and rotation are restored: localScale stays as it was, whereas Unity
            // also keeps the world scale.
            set
            {
                var worldPosition = position;
                var worldRotation = rotation;
                m_Parent?.children.Remove(this);
                m_Parent = value;
                value?.children.Add(this);
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public Vector3 position
        {
            get => m_Parent is null ? localPosition : m_Parent.TransformPoint(localPosition);
            set => localPosition = m_Parent is null ? value : m_Parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => m_Parent is null ? localRotation : m_Parent.rotation * localRotation;
            set => localRotation = m_Parent is null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }

        public Vector3 lossyScale => m_Parent is null ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale);

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void Translate(Vector3 translation, Space relativeTo) =>
            position += relativeTo == Space.World ? translation : TransformDirection(translation);

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;

        public Vector3 TransformPoint(Vector3 point)
        {
            var p = localPosition + localRotation * Vector3.Scale(localScale, point);
            return m_Parent is null ? p : m_Parent.TransformPoint(p);
        }

        Vector3 InverseTransformPoint(Vector3 point)
        {
            var p = Quaternion.Inverse(localRotation) * ((m_Parent is null ? point : m_Parent.InverseTransformPoint(point)) - localPosition);
            return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float deltaTime, time;
        public static int frameCount;
        public const float fixedDeltaTime = 0.02f;
    }

    // The host's side of the engine: it plays frames and clears the scene.
    public static class Engine
    {
        internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, float due, int frame)> s_Routines =
            new List<(MonoBehaviour, IEnumerator, float, int)>();

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;
            var behaviours = objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (var behaviour in behaviours.Where(b => !b.started && Live(b)))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (var behaviour in behaviours.Where(b => b.started)) if (Live(behaviour)) Call(behaviour, "Update");
            var due = s_Routines.Where(r => r.due <= Time.time && r.frame < Time.frameCount).ToList();
            foreach (var routine in due)
            {
                s_Routines.Remove(routine);
                // A routine ends with its object's life or activity.
                if (routine.owner.gameObject.activeInHierarchy) Resume(routine.owner, routine.routine);
            }
            // Each active body moves by velocity times the frame time, once per frame, with no
            // gravity and no fixed physics steps as in Unity.
            foreach (var body in objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody2D>()).Where(b => b != null))
            {
                body.transform.position += (Vector3)(body.velocity * deltaTime);
            }
            Physics2D.Contacts();
            foreach (var obj in doomed.ToList()) Remove(obj);
            doomed.Clear();
        }

        // Destroys every object, as a scene load does.
        public static void Clear()
        {
            foreach (var obj in objects.ToList()) Remove(obj);
            doomed.Clear();
            s_Routines.Clear();
        }

        internal static bool Live(Behaviour b) => b.enabled && b.gameObject.activeInHierarchy;

        static void Remove(Object obj)
        {
            obj.destroyed = true;
            // A destroyed component is only marked: it stays in its object's list, so GetComponent
            // can still return it and Frame still updates it, whereas Unity removes it.
            if (!(obj is GameObject g)) return;
            foreach (var component in g.components) component.destroyed = true;
            foreach (var child in g.transform.children.ToList()) Remove(child.gameObject);
            g.transform.parent = null;
            objects.Remove(g);
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            try
            {
                if (!routine.MoveNext()) return;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                return;
            }
            var wait = routine.Current as WaitForSeconds;
            s_Routines.Add((owner, routine, Time.time + (wait?.seconds ?? 0), Time.frameCount));
        }

        // A script's exception is printed and the frame goes on.
        internal static void Call(Component target, string method, params object[] args)
        {
            for (var type = target.GetType(); type != typeof(Component); type = type.BaseType)
            {
                var found = type.GetMethod(method, Members | BindingFlags.DeclaredOnly);
                if (found is null) continue;
                try
                {
                    found.Invoke(target, found.GetParameters().Length == 0 ? null : args);
                }
                catch (TargetInvocationException e)
                {
                    Console.WriteLine(e.InnerException);
                }
                return;
            }
        }
    }
}
