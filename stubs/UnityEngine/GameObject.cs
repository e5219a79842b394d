/*
 * Stand-in for the Unity engine's GameObject and Transform: not Unity's code. Positions are kept
 * relative to the parent, so children follow their parent's moves; there is no rotation, and
 * scale does not change positions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene = true;
        bool active = true;

        public int layer;
        public string tag = "Untagged";

        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Attach(new Transform());
            Engine.scene.Add(this);
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && inScene && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            if (value)
            {
                active = true;
                Engine.Enable(this);
            }
            else
            {
                Engine.Disable(this);
                active = false;
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type requiredType in required.types)
                {
                    if (!components.Any(requiredType.IsInstanceOfType))
                    {
                        AddComponent(requiredType);
                    }
                }
            }
            Component component = Attach((Component)Activator.CreateInstance(type));
            if (!Engine.building && activeInHierarchy)
            {
                Engine.Wake(component);
            }
            return component;
        }

        Component Attach(Component component)
        {
            component.owner = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Searches this object and every descendant, active or not; Unity's GetComponentInChildren
        /// without arguments skips inactive GameObjects.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            return Tree().SelectMany(g => g.components).OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Calls the method of that name on every behaviour of this object, as the engine delivers
        /// trigger and collision messages.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                Engine.Send(behaviour, methodName, value);
            }
        }

        internal IEnumerable<GameObject> Tree()
        {
            return new[] { this }.Concat(transform.children.SelectMany(child => child.gameObject.Tree()));
        }

        internal void DestroyTree()
        {
            if (destroyed)
            {
                return;
            }
            Engine.Disable(this);
            transform.SetParent(null);
            foreach (GameObject gameObject in Tree().ToList())
            {
                gameObject.destroyed = true;
                Engine.scene.Remove(gameObject);
                gameObject.components.ForEach(c => c.destroyed = true);
            }
        }

        /// <summary>
        /// Copies the object with its children and components. Field values are copied, and those
        /// that point inside the copied hierarchy point at the copies.
        /// </summary>
        internal static GameObject Clone(GameObject original, Vector3? position)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
            }
            Engine.Enable(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject original, Dictionary<Object, Object> map)
        {
            // The copy keeps the original's name; Unity's Instantiate appends "(Clone)" to the
            // name of the root copy.
            GameObject copy = new GameObject(original.name) { layer = original.layer, tag = original.tag, active = original.active };
            copy.transform.local = original.transform.local;
            copy.transform.localScale = original.transform.localScale;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                map[component] = copy.Attach((Component)Activator.CreateInstance(component.GetType()));
            }
            foreach (Transform child in original.transform.children)
            {
                Transform childCopy = CopyTree(child.gameObject, map).transform;
                childCopy.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy);
            }
            return copy;
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type type = from.GetType(); type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsDefined(typeof(NonSerializedAttribute)))
                    {
                        continue;
                    }
                    object value = field.GetValue(from);
                    if (value is Object reference && map.TryGetValue(reference, out Object mapped))
                    {
                        value = mapped;
                    }
                    field.SetValue(to, value);
                }
            }
        }
    }

    public class Transform : Component
    {
        [NonSerialized] internal Vector3 local;
        [NonSerialized] internal Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            get { return parentTransform == null ? local : parentTransform.position + local; }
            set { local = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Transform parent
        {
            get { return parentTransform; }
        }

        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
            position = world;
        }

        public void Translate(Vector3 translation)
        {
            position += translation;
        }
    }
}
