// Stand-in for the Unity engine's API: a transform with a parent, children, position and rotation (no scale).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using Quaternion = System.Numerics.Quaternion;
using Numeric = System.Numerics.Vector3;

namespace UnityEngine
{
    public class Transform : Component
    {
        const float degree = MathF.PI / 180;
        public Vector3 localPosition;
        internal Quaternion localRotation = Quaternion.Identity;
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        // Setting the parent keeps the local values.
        public Transform parent
        {
            get => parentTransform;
            // Unity's setter keeps the world position and rotation instead, changing the local
            // ones.
            set
            {
                if (parentTransform != null) parentTransform.children.Remove(this); else SceneManager.roots.Remove(gameObject);
                parentTransform = value;
                if (value != null) value.children.Add(this); else SceneManager.roots.Add(gameObject);
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        internal Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + ToVector(Numeric.Transform(ToNumeric(localPosition), parent.rotation));
            set => localPosition = parent == null ? value : ToVector(Numeric.Transform(ToNumeric(value) - ToNumeric(parent.position), Quaternion.Inverse(parent.rotation)));
        }

        public Vector3 eulerAngles
        {
            get => ToEuler(rotation);
            set => rotation = FromEuler(value);
        }

        public Vector3 localEulerAngles
        {
            get => ToEuler(localRotation);
            set => localRotation = FromEuler(value);
        }

        // Rotations in the object's own space, in degrees.
        public void Rotate(Vector3 eulers)
        {
            localRotation *= FromEuler(eulers);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle));
        }

        public void Rotate(Vector3 axis, float angle)
        {
            localRotation *= Quaternion.CreateFromAxisAngle(Numeric.Normalize(ToNumeric(axis)), angle * degree);
        }

        // Turns forward (+z) toward the target, keeping the world's up.
        public void LookAt(Transform target)
        {
            var direction = ToNumeric(target.position) - ToNumeric(position);
            var level = MathF.Sqrt(direction.X * direction.X + direction.Z * direction.Z);
            rotation = Quaternion.CreateFromYawPitchRoll(MathF.Atan2(direction.X, direction.Z), -MathF.Atan2(direction.Y, level), 0);
        }

        // Unity's order: z first, then x, then y.
        static Quaternion FromEuler(Vector3 e) => Quaternion.CreateFromYawPitchRoll(e.y * degree, e.x * degree, e.z * degree);

        static Vector3 ToEuler(Quaternion q)
        {
            var right = Numeric.Transform(Numeric.UnitX, q);
            var up = Numeric.Transform(Numeric.UnitY, q);
            var forward = Numeric.Transform(Numeric.UnitZ, q);
            var x = MathF.Asin(Math.Clamp(-forward.Y, -1, 1));
            // Looking straight up or down, the roll is folded into the yaw.
            var level = MathF.Abs(forward.Y) < 0.99999f;
            var y = level ? MathF.Atan2(forward.X, forward.Z) : MathF.Atan2(-right.Z, right.X);
            var z = level ? MathF.Atan2(right.Y, up.Y) : 0;
            return new Vector3(Angle(x), Angle(y), Angle(z));
        }

        static float Angle(float radians) => (radians / degree % 360 + 360) % 360;

        static Numeric ToNumeric(Vector3 v) => new Numeric(v.x, v.y, v.z);

        static Vector3 ToVector(Numeric v) => new Vector3(v.X, v.Y, v.Z);
    }
}
