// Stand-in for the Unity engine's scene objects (UnityEngine): game objects, components, transforms,
// copies and destruction, as far as the project's scripts rely on them. A plain stand-in, not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    /// <summary>
    /// Unlike Unity, == is not overloaded here, so a destroyed object still compares unequal to
    /// null. Only the Destroyed flag records that it was destroyed.
    /// </summary>
    public class Object
    {
        private string _name;
        internal bool Destroyed;

        public virtual string name { get { return _name; } set { _name = value; } }

        /// <summary>
        /// Copies the object's whole hierarchy: fields copied, lists and arrays copied, and references
        /// into the copied hierarchy pointed at the copies.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            var map = new Dictionary<object, object>();
            var source = original as GameObject ?? ((Component) original).gameObject;
            var copy = source.Copy(null, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
            {
                for (var type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    // Every instance field is copied, private and non-serialized ones too, whereas
                    // Unity's Instantiate copies only serialized fields.
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public |
                                                         BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));
                }
            }
            Player.Wake(copy);
            return map[original] as Object;
        }

        private static object Remap(object value, Dictionary<object, object> map)
        {
            object mapped;
            if (value is Object && map.TryGetValue(value, out mapped))
                return mapped;
            var array = value as Array;
            if (array != null)
            {
                var copy = (Array) array.Clone();
                for (var i = 0; i < copy.Length; i++)
                    copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            var list = value as IList;
            if (list != null && value.GetType().IsGenericType)
            {
                var copy = (IList) Activator.CreateInstance(value.GetType());
                foreach (var item in list)
                    copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj != null)
                Player.Delay(t, () => DestroyImmediate(obj));
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj == null || obj.Destroyed)
                return;
            obj.Destroyed = true;
            var go = obj as GameObject;
            if (go == null)
            {
                var component = (Component) obj;
                component.gameObject.Components.Remove(component);
                Player.Destroyed(component);
                return;
            }
            foreach (var child in go.transform.Children.ToArray())
                DestroyImmediate(child.gameObject);
            go.transform.parent = null;
            Player.Objects.Remove(go);
            foreach (var component in go.Components.ToArray())
                Player.Destroyed(component);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        private bool _active = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            Player.Objects.Add(this);
        }

        public Transform transform { get { return (Transform) Components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return _active; } }

        public bool activeInHierarchy
        {
            get { return !Destroyed && _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Only the flag changes here; unlike Unity, no OnEnable or OnDisable runs.
        /// </summary>
        public void SetActive(bool value)
        {
            _active = value;
        }

        /// <summary>
        /// This matches the name only, while Unity's Find also takes a path such as "Parent/Child".
        /// </summary>
        public static GameObject Find(string name)
        {
            return Player.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = Attach(new T());
            Player.Wake(this);
            return component;
        }

        private T Attach<T>(T component) where T : Component
        {
            component.Owner = this;
            Components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return Components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            if (!activeInHierarchy)
                return new T[0];
            return Components.OfType<T>()
                .Concat(transform.Children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        public void SendMessage(string methodName, object value = null,
            SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            var received = false;
            foreach (var behaviour in Components.OfType<MonoBehaviour>().ToArray())
                received |= Player.Call(behaviour, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver on " + name + "!");
        }

        internal GameObject Copy(Transform parent, Dictionary<object, object> map)
        {
            var copy = new GameObject(name) { _active = _active };
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            copy.transform.parent = parent;
            foreach (var component in Components.Skip(1))
                map[component] = copy.Attach((Component) Activator.CreateInstance(component.GetType()));
            foreach (var child in transform.Children)
                child.gameObject.Copy(copy.transform, map);
            return copy;
        }
    }

    public class Component : Object
    {
        internal GameObject Owner;

        public GameObject gameObject { get { return Owner; } }
        public Transform transform { get { return Owner.transform; } }
        public override string name { get { return Owner.name; } set { Owner.name = value; } }

        public T GetComponent<T>()
        {
            return Owner.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return Owner.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return Owner.GetComponentsInChildren<T>();
        }

        /// <summary>What the player's "show" prints for this component; null for nothing.</summary>
        internal virtual string Describe()
        {
            return null;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Returns nothing, where Unity returns a Coroutine handle.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Player.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            Player.StopCoroutines(this);
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> Children = new List<Transform>();
        private Transform _parent;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public int childCount { get { return Children.Count; } }

        public Transform parent
        {
            get { return _parent; }
            // The local position is kept here, whereas Unity's parent setter keeps the world
            // position and adjusts the local one.
            set
            {
                if (_parent != null)
                    _parent.Children.Remove(this);
                _parent = value;
                if (value != null)
                    value.Children.Add(this);
            }
        }

        public Transform GetChild(int index)
        {
            return Children[index];
        }

        /// <summary>
        /// Looks only at direct children by name, unlike Unity's lookup, which also takes a path.
        /// </summary>
        public Transform FindChild(string childName)
        {
            return Children.FirstOrDefault(c => c.name == childName);
        }

        internal override string Describe()
        {
            return localPosition.Equals(Vector3.zero) ? null : "at " + localPosition;
        }
    }

    public class LineRenderer : Behaviour
    {
        private Vector3[] _positions = new Vector3[0];
        public float startWidth, endWidth;

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }

        public void SetVertexCount(int count)
        {
            Array.Resize(ref _positions, count);
        }

        public void SetPosition(int index, Vector3 position)
        {
            _positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return _positions[index];
        }

        internal override string Describe()
        {
            return enabled ? "line " + string.Join(" ", _positions) : "line off";
        }
    }

    /// <summary>A blank placeholder for a sprite's art, with the art's name.</summary>
    public class Sprite : Object
    {
        /// <summary>
        /// Unity's Sprite has no public constructor; there, sprites come from assets or
        /// Sprite.Create.
        /// </summary>
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0f)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public override string ToString()
        {
            return FormattableString.Invariant($"({x:0.##}, {y:0.##}, {z:0.##})");
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white { get { return new Color(1, 1, 1); } }
    }
}
