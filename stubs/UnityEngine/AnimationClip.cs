// Stand-in for Unity's AnimationClip (no real engine here): curves on localPosition/localScale and timed events.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        internal readonly List<(string Path, string Property, AnimationCurve Curve)> Curves = new List<(string, string, AnimationCurve)>();
        internal readonly List<AnimationEvent> Events = new List<AnimationEvent>();
        internal float MinLength;

        /// Other properties (material or sprite alpha) are kept but set nothing: there is no renderer.
        public void SetCurve(string pRelativePath, Type pType, string pProperty, AnimationCurve pCurve)
        {
            Curves.RemoveAll(c => c.Path == pRelativePath && c.Property == pProperty);
            Curves.Add((pRelativePath, pProperty, pCurve));
        }

        public void ClearCurves() { Curves.Clear(); }

        public void AddEvent(AnimationEvent pEvent) { Events.Add(pEvent); }

        /// The last key or event time.
        internal float Length
        {
            get { return Math.Max(MinLength, Math.Max(Curves.Select(c => c.Curve.End).DefaultIfEmpty(0).Max(), Events.Select(e => e.time).DefaultIfEmpty(0).Max())); }
        }

        internal void Sample(Transform pRoot, float pTime)
        {
            foreach (var c in Curves.ToList())
            {
                Transform t = string.IsNullOrEmpty(c.Path) ? pRoot : pRoot.Find(c.Path);
                if (t == null || c.Property.Length < 2) continue;
                float v = c.Curve.Evaluate(pTime);
                char axis = c.Property[c.Property.Length - 1];
                string prop = c.Property.Substring(0, c.Property.Length - 2);
                // Only the axes of localPosition and localScale are set; curves on localRotation,
                // which Unity's legacy clips drive, are ignored here as well.
                if (prop == "localPosition") t.localPosition = With(t.localPosition, axis, v);
                else if (prop == "localScale") t.localScale = With(t.localScale, axis, v);
            }
        }

        private static Vector3 With(Vector3 pV, char pAxis, float pValue)
        {
            if (pAxis == 'x') pV.x = pValue;
            else if (pAxis == 'y') pV.y = pValue;
            else if (pAxis == 'z') pV.z = pValue;
            return pV;
        }
    }
}
