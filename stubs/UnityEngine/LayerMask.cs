// Stand-in for Unity's LayerMask (no real engine here): a layer bit mask; layer 0 is named Default.
namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;

        public static implicit operator LayerMask(int pValue) { return new LayerMask { value = pValue }; }

        /// The project names no layer but Default (0); an unknown name is -1.
        public static int NameToLayer(string pName) { return pName == "Default" ? 0 : -1; }
    }
}
