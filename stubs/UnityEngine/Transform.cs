// Stand-in for the Unity engine (UnityEngine): Transform and RectTransform. Positions add up the
// hierarchy; rotation and scale of parents do not compose.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        [SerializeField] Vector3 local;
        [SerializeField] Quaternion localRotation = Quaternion.identity;
        [SerializeField] Vector3 scale = Vector3.one;

        public Vector3 localPosition { get => local; set => local = value; }

        public Quaternion rotation { get => localRotation; set => localRotation = value; }

        public Vector3 localScale { get => scale; set => scale = value; }

        public Vector3 position
        {
            get => parentTransform == null ? local : parentTransform.position + local;
            set => local = parentTransform == null ? value : value - parentTransform.position;
        }

        public Transform parent { get => parentTransform; set => SetParent(value); }

        public void SetParent(Transform newParent)
        {
            var world = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            position = world;
            Engine.Refresh(gameObject);
        }

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }

        /// <summary>Hands this transform's place in the hierarchy to the RectTransform replacing it.</summary>
        internal void MoveTo(Transform other)
        {
            other.local = local;
            other.localRotation = localRotation;
            other.scale = scale;
            other.parentTransform = parentTransform;
            if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(this)] = other;
            other.children.AddRange(children);
            foreach (var child in children) child.parentTransform = other;
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// A plain field here that moves nothing, where Unity's anchoredPosition is tied to the
        /// transform's position.
        /// </summary>
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta = new Vector2(100f, 100f);
    }
}
