// Stand-in for Unity's PhysicMaterial (no real engine here): loaded from a .physicMaterial JSON resource
// {"bounciness":x,"bounceCombine":"Maximum"}; two materials bounce by the average unless either combines by maximum.
namespace UnityEngine
{
    public enum PhysicMaterialCombine { Average, Maximum }

    public class PhysicMaterial : Object
    {
        public float bounciness;
        public PhysicMaterialCombine bounceCombine;
    }
}
