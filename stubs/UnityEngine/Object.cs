// Stand-in for the engine's object model (UnityEngine): objects, game objects, components and
// transforms, with the members that src/ and the host's part call. Not the engine itself; the
// script lifecycle that these objects take part in runs in EnginePlayer.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661 // equality is by reference, as in the engine
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        /// <summary>
        /// A destroyed object compares equal to null, as in the engine.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        internal Object CloneFields() => (Object)MemberwiseClone();

        /// <summary>
        /// Clones the game object of original with its children and components; references
        /// between them point into the clone. The clone wakes at once when active.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            if (original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>();
            GameObject clone = ((original as GameObject) ?? ((Component)(Object)original).gameObject).Clone(null, map);
            clone.name += "(Clone)";
            foreach (var component in map.Values.OfType<Component>())
                for (var type = component.GetType(); type != null; type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.GetValue(component) is Object value && map.TryGetValue(value, out var copy))
                            field.SetValue(component, copy);
            EnginePlayer.Wake(clone);
            return (T)map[original];
        }

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is not null)
                EnginePlayer.doomed.Add(obj);
        }

        /// <summary>
        /// Sees only components on active game objects.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type) => GameObject.all.Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components).Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();

        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();

        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
    }
#pragma warning restore CS0660, CS0661

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            all.Add(this);
            AddComponent<Transform>();
        }

        public Transform transform { get; private set; }

        public bool activeSelf { get; private set; } = true;

        /// <summary>
        /// False under a prefab, which stands outside the scene like an asset.
        /// </summary>
        public bool activeInHierarchy => activeSelf && !prefab && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            EnginePlayer.Wake(this);
        }

        /// <summary>
        /// Runs Reset while a scene is built, as the editor does for a scene author; at run time
        /// the component wakes at once when its object is active. A RectTransform takes the place
        /// of the Transform.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            if (component is Transform t)
            {
                components.Remove(transform);
                transform = t;
            }
            components.Add(component);
            if (EnginePlayer.building)
                EnginePlayer.Call(component, "Reset");
            else
                EnginePlayer.Wake(this);
            return component;
        }

        /// <summary>
        /// This object first, then its children depth first.
        /// </summary>
        public T[] GetComponentsInChildren<T>() =>
            components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        /// <summary>
        /// Calls the method of that name on every component of this object, whatever its access.
        /// </summary>
        public void SendMessage(string methodName, object value) => SendMessage(methodName, new[] { value });

        internal void SendMessage(string methodName, params object[] args)
        {
            foreach (var component in components.ToArray())
                EnginePlayer.Call(component, methodName, args);
        }

        internal GameObject Clone(Transform parent, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(name) { activeSelf = activeSelf };
            clone.components.Clear();
            map[this] = clone;
            foreach (var component in components)
            {
                var copy = (Component)component.CloneFields();
                copy.gameObject = clone;
                copy.awoken = copy.started = false;
                clone.components.Add(copy);
                map[component] = copy;
                if (copy is Transform t)
                {
                    clone.transform = t;
                    t.children = new List<Transform>();
                    t.parentTransform = null;
                    t.parent = parent;
                }
            }
            foreach (var child in transform.children)
                child.gameObject.Clone(clone.transform, map);
            return clone;
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;

        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        /// <summary>
        /// This object first, then its parents.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t is not null; t = t.parent)
                foreach (var component in t.gameObject.components.OfType<T>())
                    return component;
            return default;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    /// <summary>
    /// Position and rotation are world values of this transform alone: moving a parent doesn't
    /// carry its children along.
    /// </summary>
    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 position { get; set; }

        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        /// <summary>
        /// Degrees about the transform's own axes.
        /// </summary>
        public void Rotate(Vector3 eulers) => rotation = rotation * Quaternion.Euler(eulers);

        public void LookAt(Transform target, Vector3 worldUp) => LookAt(target.position, worldUp);

        public void LookAt(Vector3 worldPosition, Vector3 worldUp) =>
            rotation = Quaternion.LookRotation(worldPosition - position, worldUp);
    }

    public class RectTransform : Transform
    {
        Vector2 size;

        public Rect rect => new Rect(-size.x / 2, -size.y / 2, size.x, size.y);

        /// <summary>
        /// A new size tells the components of this object through OnRectTransformDimensionsChange.
        /// </summary>
        public Vector2 sizeDelta
        {
            get => size;
            set
            {
                size = value;
                gameObject.SendMessage("OnRectTransformDimensionsChange");
            }
        }
    }
}
