// A plain stand-in for the Unity engine: objects, components and transforms, as src/, example/
// and tests/ call them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        readonly int id = ++lastId;
        public string name;

        public int GetInstanceID()
        {
            return id;
        }

        internal virtual bool Alive => true;

        /// <summary>
        /// False for null and for a destroyed object.
        /// </summary>
        public static implicit operator bool(Object o)
        {
            return o != null && o.Alive;
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = Clone(original);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone;
        }

        /// <summary>
        /// The clone keeps the original's local position and rotation under the parent.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            GameObject clone = Clone(original);
            clone.transform.parent = parent;
            clone.transform.localPosition = original.transform.localPosition;
            clone.transform.localRotation = original.transform.localRotation;
            return clone;
        }

        /// <summary>
        /// The GameObject and its children get no more messages and leave at the end of the frame.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            obj.leaving = true;
            obj.transform.children.ForEach(c => Destroy(c.gameObject));
            Host.doomed.Add(obj);
        }

        public static void DestroyImmediate(GameObject obj)
        {
            Host.Remove(obj);
        }

        public static void DontDestroyOnLoad(GameObject target)
        {
            target.kept = true;
        }

        /// <summary>
        /// Copies the whole hierarchy into the scene, then every component field by field; a field
        /// that refers to an object inside the original's hierarchy is pointed at its copy.
        /// </summary>
        static GameObject Clone(GameObject original)
        {
            var copies = new Dictionary<Object, Object>();
            GameObject clone = CopyTree(original, null, copies);
            foreach (KeyValuePair<Object, Object> pair in copies)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    for (Type type = pair.Key.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
                    {
                        // Every instance field is copied, private ones included, unlike Unity,
                        // which copies only serialized fields (public or marked SerializeField)
                        // and leaves the others at their initial values.
                        foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public |
                            BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            object value = field.GetValue(pair.Key);
                            if (value is Object o && copies.TryGetValue(o, out Object copy))
                            {
                                value = copy;
                            }
                            field.SetValue(pair.Value, value);
                        }
                    }
                }
            }
            return clone;
        }

        static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> copies)
        {
            // Every copy keeps its original's name, the root included, unlike Unity, which appends
            // "(Clone)" to the name of the instantiated root.
            var copy = new GameObject(original.name) { tag = original.tag };
            copy.activeSelf = original.activeSelf;
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                copies[component] = copy.Add(component.GetType());
            }
            foreach (Transform child in original.transform.children)
            {
                CopyTree(child.gameObject, copy.transform, copies);
            }
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed, kept, leaving;

        /// <summary>
        /// A new object is in the current scene, active and untagged.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Add(typeof(Transform));
            Host.objects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal override bool Alive => !destroyed;

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T GetComponent<T>()
        {
            return GetComponents<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        /// <summary>
        /// Adds the components that T requires first.
        /// </summary>
        public T AddComponent<T>() where T : Component
        {
            foreach (RequireComponent required in typeof(T).GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!components.Any(c => required.type.IsInstanceOfType(c)))
                {
                    Add(required.type);
                }
            }
            return (T)Add(typeof(T));
        }

        internal Component Add(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// <summary>
        /// First object in creation order that is active in the hierarchy with this tag, else null.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            // An unknown tag gives null in this stub, unlike Unity, which throws when the tag is
            // not defined in the project.
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Host.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        internal override bool Alive => gameObject.Alive;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        /// <summary>
        /// This object first, then its active children.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            // This object's own component is returned even when the object is inactive, unlike
            // Unity, whose default search returns only components on active GameObjects.
            T found = GetComponent<T>();
            foreach (Transform child in transform.children.Where(c => c.gameObject.activeSelf))
            {
                if (found != null)
                {
                    break;
                }
                found = child.GetComponentInChildren<T>();
            }
            return found;
        }
    }

    /// <summary>
    /// Position and rotation without scale; children follow their parent's moves and turns.
    /// </summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        /// <summary>
        /// A new parent keeps the world position and rotation, as in Unity.
        /// </summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
            set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 forward => rotation * new Vector3(0, 0, 1);

        public void LookAt(Vector3 worldPosition)
        {
            rotation = Quaternion.LookRotation(worldPosition - position);
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type requiredComponent)
        {
            type = requiredComponent;
        }
    }
}
