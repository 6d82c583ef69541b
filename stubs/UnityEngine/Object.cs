// Stand-in for Unity's engine (UnityEngine), which cannot run here. A plain replacement that lets the
// game's code run in a console: it is not the engine and draws nothing.
namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object. A destroyed object compares equal to null, as in Unity.
    /// </summary>
    public class Object
    {
        public virtual string name { get; set; }

        internal bool isDestroyed;

        /// <summary>
        /// A live copy of a game object, or of a component's game object, with the same component types
        /// and children. Awake runs on the copy.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var gameObject = original as GameObject ?? ((Component) (Object) original).gameObject;
            var copy = gameObject.Clone(null);
            EngineLoop.Awaken(copy);
            if (original is GameObject)
            {
                return (T) (Object) copy;
            }

            return (T) (Object) copy.components[gameObject.components.IndexOf((Component) (Object) original)];
        }

        /// <summary>
        /// Destroys at once: a game object leaves its parent with all its children, a component leaves
        /// its game object.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                gameObject.transform.parent = null;
                gameObject.MarkDestroyed();
            }
            else if (obj is Component component && !obj.isDestroyed)
            {
                component.isDestroyed = true;
                component.gameObject.components.Remove(component);
            }
        }

        public static bool operator ==(Object a, Object b)
        {
            var aNull = a is null || a.isDestroyed;
            var bNull = b is null || b.isDestroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object obj)
        {
            return obj != null;
        }

        public override bool Equals(object other)
        {
            return other is Object obj && this == obj;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
