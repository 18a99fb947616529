// Stand-in for Unity's Collider (no real engine here): a flat shape in the x-y plane for Physics.
namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool isTrigger;
        public PhysicMaterial material;

        internal abstract Physics.Shape Shape();

        /// The Rigidbody on this object or the nearest parent.
        internal Rigidbody Body()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                Rigidbody b = t.GetComponent<Rigidbody>();
                if (b != null) return b;
            }
            return null;
        }
    }
}
