// Stand-in for Unity's SphereCollider (no real engine here): a circle in the x-y plane, scaled by the largest scale.
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public Vector3 center;

        internal override Physics.Shape Shape()
        {
            Vector3 s = transform.lossyScale;
            float scale = Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            return new Physics.Shape { C = Physics.Flat(transform.TransformPoint(center)), R = radius * scale };
        }
    }
}
