// Stand-in for Unity's engine (UnityEngine): components and behaviours.
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// A part of a game object. The lookups go to its game object.
    /// </summary>
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return gameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>();
        }

        public T GetComponentInParent<T>() where T : Component
        {
            return gameObject.GetComponentInParent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    /// <summary>
    /// A behaviour that gets the engine's messages (Awake, Start, Update, OnApplicationQuit) by name and
    /// runs coroutines.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool isAwake;
        internal bool isStarted;

        /// <summary>
        /// Runs the routine up to its first yield now, and the rest on later frames.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            EngineLoop.Resume(coroutine);
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine)
        {
            coroutine.isDone = true;
        }
    }

    public class BoxCollider : Component
    {
        public Vector3 size;
    }
}
