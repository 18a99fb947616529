// Stand-in for Unity's Quaternion (no real engine here): Euler angles in degrees, Z then X then Y as Unity does.
using System;

namespace UnityEngine
{
    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float pX, float pY, float pZ, float pW) { x = pX; y = pY; z = pZ; w = pW; }

        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        public static Quaternion AngleAxis(float pAngle, Vector3 pAxis)
        {
            Vector3 n = pAxis.normalized;
            double half = pAngle * Math.PI / 360.0;
            float s = (float)Math.Sin(half);
            return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(half));
        }

        public static Quaternion Euler(float pX, float pY, float pZ)
        {
            return AngleAxis(pY, Vector3.up) * AngleAxis(pX, Vector3.right) * AngleAxis(pZ, Vector3.forward);
        }
        public static Quaternion Euler(Vector3 pEuler) { return Euler(pEuler.x, pEuler.y, pEuler.z); }

        public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var p = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
            return new Vector3(p.x, p.y, p.z);
        }
    }
}
