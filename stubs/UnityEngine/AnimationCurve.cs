// Stand-in for Unity's AnimationCurve (no real engine here): Hermite segments between keys, held flat outside them.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationCurve
    {
        internal readonly List<Keyframe> Keys = new List<Keyframe>();

        public static AnimationCurve Linear(float pStart, float pStartValue, float pEnd, float pEndValue)
        {
            float s = pEnd == pStart ? 0 : (pEndValue - pStartValue) / (pEnd - pStart);
            return Of(new Keyframe(pStart, pStartValue, s, s), new Keyframe(pEnd, pEndValue, s, s));
        }

        public static AnimationCurve EaseInOut(float pStart, float pStartValue, float pEnd, float pEndValue)
        {
            return Of(new Keyframe(pStart, pStartValue), new Keyframe(pEnd, pEndValue));
        }

        /// Straight lines through (time, value) points: the prefab form.
        internal static AnimationCurve Polyline(List<(float T, float V)> pPoints)
        {
            var c = new AnimationCurve();
            for (int i = 0; i < pPoints.Count; i++)
            {
                // Unity has no such builder. Each key's tangents equal the slopes of its
                // neighbouring segments, so every Hermite segment is straight; for example, the
                // points (0,0) and (1,2) give both keys a slope of 2.
                float sIn = i > 0 ? Slope(pPoints[i - 1], pPoints[i]) : 0, sOut = i + 1 < pPoints.Count ? Slope(pPoints[i], pPoints[i + 1]) : 0;
                c.Keys.Add(new Keyframe(pPoints[i].T, pPoints[i].V, sIn, sOut));
            }
            return c;
        }

        private static float Slope((float T, float V) a, (float T, float V) b) { return b.T == a.T ? 0 : (b.V - a.V) / (b.T - a.T); }

        private static AnimationCurve Of(params Keyframe[] pKeys)
        {
            var c = new AnimationCurve();
            foreach (Keyframe k in pKeys) c.AddKey(k);
            return c;
        }

        /// Adds a key in time order; a key at a time already taken is refused, as in Unity.
        public void AddKey(Keyframe pKey)
        {
            int i = Keys.FindIndex(k => k.time >= pKey.time);
            if (i < 0) Keys.Add(pKey);
            else if (Keys[i].time != pKey.time) Keys.Insert(i, pKey);
        }

        internal float End { get { return Keys.Count == 0 ? 0 : Keys[Keys.Count - 1].time; } }

        internal float Evaluate(float pTime)
        {
            // Unity's preWrapMode and postWrapMode do not exist here: times outside the keys
            // always hold the end values.
            if (Keys.Count == 0) return 0;
            if (pTime <= Keys[0].time) return Keys[0].value;
            for (int i = 1; i < Keys.Count; i++)
            {
                Keyframe a = Keys[i - 1], b = Keys[i];
                if (pTime > b.time) continue;
                float d = b.time - a.time, s = (pTime - a.time) / d, s2 = s * s, s3 = s2 * s;
                return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * d * a.outTangent + (3 * s2 - 2 * s3) * b.value + (s3 - s2) * d * b.inTangent;
            }
            return Keys[Keys.Count - 1].value;
        }
    }
}
