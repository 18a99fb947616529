// Stand-in for Unity's Keyframe (no real engine here): a curve key with its in and out slopes.
namespace UnityEngine
{
    public struct Keyframe
    {
        internal float time, value, inTangent, outTangent;

        public Keyframe(float pTime, float pValue) : this(pTime, pValue, 0, 0) { }
        internal Keyframe(float pTime, float pValue, float pIn, float pOut) { time = pTime; value = pValue; inTangent = pIn; outTangent = pOut; }
    }
}
