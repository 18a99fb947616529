// Stand-in for Unity's Rigidbody (no real engine here): mass 1, gravity -9.81 on y, moved by Physics each frame.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public bool detectCollisions = true;
        internal Vector3 Velocity;
        private bool FSleeping;

        /// A force acting over one fixed step (0.02 s) on a mass of 1; it wakes the body.
        public void AddForce(float pX, float pY, float pZ)
        {
            FSleeping = false;
            Velocity += new Vector3(pX, pY, pZ) * Time.fixedDeltaTime;
        }

        /// The body stops and stays where it is until it is woken.
        public void Sleep()
        {
            FSleeping = true;
            Velocity = Vector3.zero;
        }

        public void WakeUp() { FSleeping = false; }
        public bool IsSleeping() { return FSleeping; }

        public void MoveRotation(Quaternion pRotation) { transform.rotation = pRotation; }

        public override string ToString() { return FSleeping ? "asleep" : Velocity == Vector3.zero ? string.Empty : "v" + (Vector2)Velocity; }
    }
}
