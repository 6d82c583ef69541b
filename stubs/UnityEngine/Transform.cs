// Stand-in for Unity's engine (UnityEngine): the scene's tree of positions.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Position and place in the tree. World position is the sum of the local positions up the tree
    /// (no rotation or scale), and setting the parent keeps it, as Unity does.
    /// </summary>
    public sealed class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                var world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// The child at that path; each missing object on the way is made as a blank placeholder, as the
        /// prefab that held it did not come with the game.
        /// </summary>
        public Transform Find(string path)
        {
            var node = this;
            foreach (var part in path.Split('/'))
            {
                var child = node.children.FirstOrDefault(item => item.gameObject.name == part);
                if (child == null)
                {
                    child = new GameObject(part).transform;
                    child.parent = node;
                    child.localPosition = Vector3.zero;
                }

                node = child;
            }

            return node;
        }

        public void SetAsLastSibling()
        {
            parentTransform?.children.Remove(this);
            parentTransform?.children.Add(this);
        }
    }
}
