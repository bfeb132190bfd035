// Stand-in for Unity's Transform, not Unity's code: a parent chain with local position, rotation about
// z (all this project turns) and scale; a child's world position follows its parent's.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => parentT; set => SetParent(value); }
        public Transform root => parentT is null ? this : parentT.root;

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            parentT?.children.Remove(this);
            parentT = newParent;
            newParent?.children.Add(this);
            // Only position and rotation are put back here, and localScale is left as it was, so
            // the world scale follows the new parent. Unity also adjusts the scale so the world
            // scale stays the same.
            if (worldPositionStays)
            {
                position = p;
                rotation = r;
            }
        }

        public Vector3 lossyScale => parentT is null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);

        public Quaternion rotation
        {
            get => parentT is null ? localRotation : parentT.rotation * localRotation;
            set => localRotation = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }

        public Vector3 position
        {
            get => parentT is null ? localPosition : parentT.TransformPoint(localPosition);
            set => localPosition = parentT is null ? value : parentT.InverseTransformPoint(value);
        }

        public Vector3 right
        {
            get => rotation * Vector3.right;
            set => rotation = Quaternion.Euler(0, 0, Mathf.Atan2(value.y, value.x) * Mathf.Rad2Deg);
        }

        public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.Euler(0, 0, axis.z * angle);

        public Vector3 TransformPoint(Vector3 point) => position + rotation * Vector3.Scale(lossyScale, point);

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (point - position), scale = lossyScale;
            return new Vector3(local.x / scale.x, local.y / scale.y, scale.z == 0 ? local.z : local.z / scale.z);
        }
    }
}
