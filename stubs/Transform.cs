// Stand-in for the Unity engine's Transform, written from the scripts' calls. Positions are kept in
// double, so quarter turns leave whole-number cube positions whole.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World,
        Self
    }

    public class Transform : Component
    {
        internal Point local;
        Quaternion localrotation = Quaternion.identity;
        Transform parenttransform;
        internal List<Transform> children = new List<Transform>();

        internal Point world
        {
            get { return parent == null ? local : parent.world + parent.rotation.Turn(local); }
            set { local = parent == null ? value : parent.rotation.Inverse().Turn(value - parent.world); }
        }

        public Vector3 position
        {
            get { return world.ToVector3(); }
            set { world = new Point(value); }
        }

        public Vector3 localPosition
        {
            get { return local.ToVector3(); }
            set { local = new Point(value); }
        }

        public Quaternion localRotation
        {
            get { return localrotation; }
            set { localrotation = value.Normalized(); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localrotation : parent.rotation * localrotation; }
            set { localRotation = parent == null ? value : parent.rotation.Inverse() * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        /// <summary>Setting it keeps the world position and rotation.</summary>
        public Transform parent
        {
            get { return parenttransform; }
            set
            {
                Point keptposition = world;
                Quaternion keptrotation = rotation;
                if (parenttransform != null)
                    parenttransform.children.Remove(this);
                parenttransform = null;
                if (value != null)
                    Attach(value);
                rotation = keptrotation;
                world = keptposition;
            }
        }

        internal void Attach(Transform newparent)
        {
            parenttransform = newparent;
            newparent.children.Add(this);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRotation = localrotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
        {
            if (relativeTo == Space.World)
                rotation = Quaternion.Euler(xAngle, yAngle, zAngle) * rotation;
            else
                Rotate(xAngle, yAngle, zAngle);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            Point centre = new Point(point);
            world = centre + turn.Turn(world - centre);
            rotation = turn * rotation;
        }

        /// <summary>Moves along the axes of relativeTo.</summary>
        public void Translate(float x, float y, float z, Transform relativeTo)
        {
            // relativeTo is dereferenced here, so null throws, unlike Unity, where a null
            // relativeTo moves along the world axes.
            world = world + relativeTo.rotation.Turn(new Point(x, y, z));
        }

        /// <summary>Points +z at the target, keeping the world up.</summary>
        public void LookAt(Transform target)
        {
            Point toward = target.world - world;
            double length = Math.Sqrt(toward.x * toward.x + toward.y * toward.y + toward.z * toward.z);
            rotation = Quaternion.Euler(-Math.Asin(toward.y / length) * 180 / Math.PI, Math.Atan2(toward.x, toward.z) * 180 / Math.PI, 0);
        }
    }

    /// <summary>A position in double, for the Transform's own sums.</summary>
    internal struct Point
    {
        public double x, y, z;

        public Point(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public Point(Vector3 v) : this(v.x, v.y, v.z)
        {
        }

        /// <summary>Rounded to 9 places first, so that a turn's error near 0 does not survive in float.</summary>
        public Vector3 ToVector3()
        {
            return new Vector3((float) Math.Round(x, 9), (float) Math.Round(y, 9), (float) Math.Round(z, 9));
        }

        public static Point operator +(Point a, Point b)
        {
            return new Point(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Point operator -(Point a, Point b)
        {
            return new Point(a.x - b.x, a.y - b.y, a.z - b.z);
        }
    }
}
