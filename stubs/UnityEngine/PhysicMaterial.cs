// Stand-in for Unity's PhysicMaterial (no real engine here): loaded from a .physicMaterial JSON resource {"bounciness":x}.
namespace UnityEngine
{
    public class PhysicMaterial : Object
    {
        public float bounciness;
    }
}
