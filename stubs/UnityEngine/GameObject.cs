// Stand-in for UnityEngine.GameObject: a named node with components, active flags and a transform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public Transform transform { get; }

        public bool activeSelf { get; internal set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public GameObject(string name) : this(name, new Transform())
        {
            Host.AddRoot(this);
        }

        /// <summary>
        /// Adds the given components; a RectTransform takes the place of the Transform, as in Unity.
        /// </summary>
        public GameObject(string name, params Type[] components) : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform())
        {
            Host.AddRoot(this);
            foreach (Type type in components)
            {
                if (type != typeof(RectTransform))
                {
                    AddComponent(type);
                }
            }
        }

        internal GameObject(string name, Transform transform)
        {
            this.name = name;
            this.transform = transform;
            transform.children = new List<Transform>();
            transform.parent = null;
            transform.Attach(this);
            components.Add(transform);
        }

        /// <summary>
        /// An active object by its path from a root object, such as "Menu/Panel/Button".
        /// </summary>
        public static GameObject Find(string path)
        {
            // A name without a slash is matched only against root objects here, whereas Unity's
            // GameObject.Find finds an active object of that name at any depth.
            string[] parts = path.Split('/', 2);
            foreach (GameObject root in Host.roots.ToArray())
            {
                Transform found = root.name != parts[0] ? null : parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
                if (found != null && found.gameObject.activeInHierarchy)
                {
                    return found.gameObject;
                }
            }
            return null;
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (!wasActive && activeInHierarchy)
            {
                Host.Activate(this);
            }
            else if (wasActive && !activeInHierarchy)
            {
                Host.Deactivate(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.Attach(this);
            components.Add(component);
            Host.Activate(this, component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default(T);
        }
    }
}
