// Stand-in for Unity's Collision (no real engine here): the other collider of an OnCollisionEnter.
namespace UnityEngine
{
    public class Collision
    {
        internal Collision(Collider pOther) { collider = pOther; }

        public Collider collider { get; private set; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }
}
