// Stand-in for Unity's Renderer (no real engine here): holds its material; nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public Material material;
    }
}
