// Stand-in for Unity's engine (UnityEngine): a game object, its components and messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// A node of the scene. GetComponent adds the component when the object has none, since the art and
    /// prefabs that would hold it did not come with the game.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        private bool active = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform {gameObject = this};
            components.Add(transform);
            EngineLoop.objects.Add(this);
        }

        public Transform transform { get; }

        public GameObject gameObject => this;

        public bool activeSelf => active;

        public bool activeInHierarchy =>
            active && !isDestroyed && (transform.parent == null ? !isAsset : transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            if (value)
            {
                EngineLoop.Awaken(this);
            }
            else
            {
                EngineLoop.StopInactiveCoroutines();
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T) AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var component = (Component) Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            EngineLoop.Awaken(this);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return GetComponents<T>().FirstOrDefault() ?? (T) (object) AddComponent(typeof(T));
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            return GetComponentsInChildren<T>().FirstOrDefault() ?? GetComponent<T>();
        }

        /// <summary>
        /// The components of this object and its active children, depth first. Adds nothing.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>(GetComponents<T>());
            foreach (var child in transform.children.Where(child => child.gameObject.activeSelf))
            {
                found.AddRange(child.gameObject.GetComponentsInChildren<T>());
            }

            return found.ToArray();
        }

        /// <summary>
        /// The first T on this object or a parent, or null. Adds nothing.
        /// </summary>
        public T GetComponentInParent<T>() where T : Component
        {
            for (var node = transform; node != null; node = node.parent)
            {
                var component = node.gameObject.components.OfType<T>().FirstOrDefault();
                if (component != null)
                {
                    return component;
                }
            }

            return null;
        }

        /// <summary>
        /// Calls the method of that name on each of the object's behaviours, as Unity finds its messages.
        /// </summary>
        public void SendMessage(string methodName)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToArray())
            {
                EngineLoop.Send(behaviour, methodName);
            }
        }

        internal GameObject Clone(Transform parent)
        {
            var copy = new GameObject(name) {active = active};
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            foreach (var component in components.Skip(1))
            {
                var added = (Component) Activator.CreateInstance(component.GetType());
                added.gameObject = copy;
                copy.components.Add(added);
            }

            foreach (var child in transform.children.ToArray())
            {
                child.gameObject.Clone(copy.transform);
            }

            return copy;
        }

        internal void MarkDestroyed()
        {
            isDestroyed = true;
            EngineLoop.objects.Remove(this);
            foreach (var component in components)
            {
                component.isDestroyed = true;
            }

            foreach (var child in transform.children)
            {
                child.gameObject.MarkDestroyed();
            }
        }
    }
}
