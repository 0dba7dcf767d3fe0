// Stand-in for the engine's Transform and RectTransform (UnityEngine): parent and children, positions by translation only, rotation and scale as plain values.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition { get; set; }
        /// <summary>
        /// Stored as is and not combined with the parent's, while Unity's rotation is the world
        /// rotation built from localRotation and the parents' rotations.
        /// </summary>
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        // The parent's world position plus localPosition; rotation and scale do not carry to children.
        public Vector3 position
        {
            get
            {
                return ReferenceEquals(parentTransform, null) ? localPosition : parentTransform.position + localPosition;
            }
            set
            {
                localPosition = ReferenceEquals(parentTransform, null) ? value : value - parentTransform.position;
            }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        // Keeps the world position; a change of activity in hierarchy runs OnEnable/OnDisable.
        public void SetParent(Transform newParent)
        {
            if (ReferenceEquals(newParent, parentTransform)) return;
            for (Transform t = newParent; !ReferenceEquals(t, null); t = t.parentTransform)
            {
                if (ReferenceEquals(t, this)) throw new InvalidOperationException("A transform cannot be parented under itself or its children.");
            }
            Vector3 world = position;
            bool wasActive = gameObject.activeInHierarchy;
            if (!ReferenceEquals(parentTransform, null)) parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (!ReferenceEquals(newParent, null)) newParent.children.Add(this);
            position = world;
            bool nowActive = gameObject.activeInHierarchy;
            if (!wasActive && nowActive) EngineLoop.Activate(gameObject);
            else if (wasActive && !nowActive) EngineLoop.Deactivate(gameObject);
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }

    /// <summary>
    /// Adds nothing to Transform here, while Unity's RectTransform adds anchors, pivot and size.
    /// </summary>
    public class RectTransform : Transform
    {
    }
}
