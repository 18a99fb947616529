// Stand-in for Unity's BoxCollider (no real engine here): a box turned and scaled with its transform, seen in the x-y plane.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center;

        internal override Physics.Shape Shape()
        {
            Vector3 c = transform.TransformPoint(center);
            return new Physics.Shape
            {
                C = Physics.Flat(c),
                A = Physics.Flat(transform.TransformPoint(center + new Vector3(size.x / 2, 0, 0)) - c),
                B = Physics.Flat(transform.TransformPoint(center + new Vector3(0, size.y / 2, 0)) - c),
                Box = true
            };
        }
    }
}
