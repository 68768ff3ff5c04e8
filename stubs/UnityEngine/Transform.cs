// Stand-in for the game engine (UnityEngine): the transform hierarchy (position, rotation, scale).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal static int changes;
        private int stamp = ++changes; // renewed on each change, so cached world values can tell they are stale
        private Vector3 localPos;
        private Quaternion localRot = Quaternion.identity;
        private Vector3 localScl = Vector3.one;
        private Transform par;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition
        {
            get => localPos;
            set { localPos = value; stamp = ++changes; }
        }

        internal Quaternion localRotation
        {
            get => localRot;
            set { localRot = value; stamp = ++changes; }
        }

        public Vector3 localScale
        {
            get => localScl;
            set { localScl = value; stamp = ++changes; }
        }

        public Vector3 position
        {
            get => par is null ? localPos : par.TransformPoint(localPos);
            set => localPosition = par is null ? value : par.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => par is null ? localRot : par.rotation * localRot;
            set => localRotation = par is null ? value : Quaternion.Inverse(par.rotation) * value;
        }

        /// <summary>The product of the scales up the hierarchy.</summary>
        public Vector3 lossyScale => par is null ? localScl : Vector3.Scale(par.lossyScale, localScl);

        public Transform parent => par;

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        /// <summary>The latest change of this transform or of one above it.</summary>
        internal int Stamp()
        {
            int s = stamp;
            for (Transform t = par; !(t is null); t = t.par)
            {
                s = Math.Max(s, t.stamp);
            }
            return s;
        }

        /// <summary>Moves the transform under the parent (null: the root), keeping its world position, rotation and scale.</summary>
        public void SetParent(Transform parent)
        {
            if (ReferenceEquals(parent, par))
            {
                return;
            }
            Vector3 p = position, s = lossyScale;
            Quaternion r = rotation;
            SetParentRaw(parent);
            position = p;
            rotation = r;
            localScale = parent is null ? s : Divide(s, parent.lossyScale);
            Engine.RefreshTree(gameObject);
        }

        internal void SetParentRaw(Transform parent)
        {
            par?.children.Remove(this);
            par = parent;
            parent?.children.Add(this);
            stamp = ++changes;
        }

        public void LookAt(Transform target) => LookAt(target.position);

        /// <summary>Turns the forward axis toward the point, with the world's up as up.</summary>
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 direction = worldPosition - position;
            if (direction.magnitude > 1e-6f)
            {
                rotation = Quaternion.LookRotation(direction);
            }
        }

        /// <summary>Moves along the transform's own axes.</summary>
        public void Translate(float x, float y, float z) => position += rotation * new Vector3(x, y, z);

        internal Vector3 TransformPoint(Vector3 p)
        {
            Vector3 q = localPos + localRot * Vector3.Scale(localScl, p);
            return par is null ? q : par.TransformPoint(q);
        }

        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = par is null ? p : par.InverseTransformPoint(p);
            return Divide(Quaternion.Inverse(localRot) * (q - localPos), localScl);
        }

        private static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
        }
    }

    /// <summary>A UI object's transform: anchoredPosition is its local x and y.</summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }
}
