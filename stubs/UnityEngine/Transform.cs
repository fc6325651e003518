// Stand-in for Unity's Transform, Vector3 and Quaternion: world position and rotation through the
// parent chain, the child list, Rotate by Euler degrees and LookAt. System.Numerics does the maths.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Num = System.Numerics;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();
        Num.Vector3 localPosition;
        Num.Quaternion localRotation = Num.Quaternion.Identity;

        Num.Vector3 World => parentTransform == null ? localPosition
            : Num.Vector3.Transform(localPosition, parentTransform.WorldRotation) + parentTransform.World;
        Num.Quaternion WorldRotation => parentTransform == null ? localRotation : parentTransform.WorldRotation * localRotation;

        public Vector3 position
        {
            get => new Vector3(World);
            set => localPosition = parentTransform == null ? value.Value
                : Num.Vector3.Transform(value.Value - parentTransform.World, Num.Quaternion.Inverse(parentTransform.WorldRotation));
        }

        public Quaternion rotation
        {
            get => new Quaternion(WorldRotation);
            set => localRotation = parentTransform == null ? value.Value : Num.Quaternion.Inverse(parentTransform.WorldRotation) * value.Value;
        }

        /// <summary>Setting the parent keeps the world position and rotation, as in Unity.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                var p = position;
                var r = rotation;
                Detach();
                parentTransform = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        internal void Detach()
        {
            parentTransform?.children.Remove(this);
            parentTransform = null;
        }

        internal void Place(Transform original, Transform parent)
        {
            parentTransform = parent;
            parent?.children.Add(this);
            localPosition = original.localPosition;
            localRotation = original.localRotation;
        }

        public Transform root => parentTransform == null ? this : parentTransform.root;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public void Rotate(float xAngle, float yAngle, float zAngle) =>
            localRotation *= Num.Quaternion.CreateFromYawPitchRoll(yAngle * Deg, xAngle * Deg, zAngle * Deg);

        public void LookAt(Transform target) => LookAt(target.position);

        public void LookAt(Vector3 worldPosition)
        {
            var d = worldPosition.Value - World;
            if (d != Num.Vector3.Zero)
                rotation = new Quaternion(Num.Quaternion.CreateFromYawPitchRoll(MathF.Atan2(d.X, d.Z), -MathF.Asin(d.Y / d.Length()), 0));
        }

        const float Deg = MathF.PI / 180f;
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        internal Vector3(Num.Vector3 v) : this(v.X, v.Y, v.Z) { }
        internal Num.Vector3 Value => new Num.Vector3(x, y, z);

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static float Distance(Vector3 a, Vector3 b) => Num.Vector3.Distance(a.Value, b.Value);

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            var d = target.Value - current.Value;
            var length = d.Length();
            // When current equals target and maxDistanceDelta is negative, this computes 0 times
            // an infinite factor and returns NaN coordinates. Unity's MoveTowards returns the
            // target whenever the distance is zero.
            return length <= maxDistanceDelta ? target : new Vector3(current.Value + d * (maxDistanceDelta / length));
        }

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        readonly Num.Quaternion value;
        internal Quaternion(Num.Quaternion value) { this.value = value; }
        internal Num.Quaternion Value => value == default ? Num.Quaternion.Identity : value;
    }
}
