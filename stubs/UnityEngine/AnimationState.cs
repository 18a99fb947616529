// Stand-in for Unity's AnimationState (no real engine here): a clip's place in an Animation and its play time.
namespace UnityEngine
{
    public class AnimationState
    {
        internal readonly AnimationClip Clip;
        internal float Last;   // events up to this time have been called
        private float FTime;

        internal AnimationState(AnimationClip pClip) { Clip = pClip; }

        /// Setting the time skips the events before it.
        public float time { get { return FTime; } set { FTime = value; Last = value; } }

        internal void Begin() { FTime = 0; Last = -1; }
        internal void Advance(float pDt) { FTime += pDt; }
    }
}
