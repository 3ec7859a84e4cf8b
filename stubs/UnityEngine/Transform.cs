// Stand-in for the Unity engine (not Unity's code): Transform and RectTransform without rotation.
// World position = parent position + parent scale x local position; the canvas sits at the screen
// centre with scale 1, so world units are screen pixels.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform _parent;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return _parent; } set { SetParent(value); } }

        public int childCount { get { return children.Count; } }

        public Vector3 lossyScale { get { return _parent == null ? localScale : Scale(_parent.lossyScale, localScale); } }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + Scale(_parent.lossyScale, localPosition); }
            set { localPosition = _parent == null ? value : Unscale(value - _parent.position, _parent.lossyScale); }
        }

        static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

        static Vector3 Unscale(Vector3 a, Vector3 b) { return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z); }

        public Vector3 InverseTransformPoint(Vector3 point) { return Unscale(point - position, lossyScale); }

        // Keeps the world position and scale.
        public void SetParent(Transform parent)
        {
            Vector3 world = position, scale = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            if (_parent != null)
                _parent.children.Remove(this);
            _parent = parent;
            if (parent != null)
                parent.children.Add(this);
            position = world;
            localScale = parent == null ? scale : Unscale(scale, parent.lossyScale);
            if (wasActive != gameObject.activeInHierarchy)
            {
                if (wasActive) Player.Deactivate(gameObject);
                else Player.Activate(gameObject);
            }
        }

        /// <summary>
        /// A root always reports 0 here, unlike Unity, where a root's index is its place among the
        /// scene's root objects.
        /// </summary>
        public int GetSiblingIndex() { return _parent == null ? 0 : _parent.children.IndexOf(this); }

        public void SetSiblingIndex(int index)
        {
            if (_parent == null)
                return;
            _parent.children.Remove(this);
            _parent.children.Insert(Math.Clamp(index, 0, _parent.children.Count), this);
        }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        // Walks the children by index, so a reorder during the walk is seen.
        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < children.Count; i++)
                yield return children[i];
        }

        internal void Replace(Transform old)
        {
            _parent = old._parent;
            if (_parent != null)
                _parent.children[_parent.children.IndexOf(old)] = this;
            children = old.children;
            foreach (var child in children)
                child._parent = this;
            localPosition = old.localPosition;
            localScale = old.localScale;
            old.destroyed = true;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);

        /// <summary>
        /// This equals localPosition whatever the anchors and pivot, unlike Unity, where it is
        /// measured from the anchor reference point.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
