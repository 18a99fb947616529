// Stand-in for Unity's AnimationEvent (no real engine here): a method called by name when its clip passes its time.
namespace UnityEngine
{
    public class AnimationEvent
    {
        public string functionName;
        public float time;
    }
}
