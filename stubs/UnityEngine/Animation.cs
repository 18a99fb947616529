// Stand-in for Unity's Animation (no real engine here): plays one clip at a time in scaled time (Engine.StepAnimation),
// sets its curves on its object and calls its events by name as their times pass; a clip stops at its end.
// Prefab form (a component entry of a .prefab file):
//   { "type": "Animation", "clip": "PassA", "play": true,
//     "clips": [ { "name": "PassA", "len": 1,
//                  "curves": { "localPosition.x": [[0, 0], [1, 2]], "Child/Path:localScale.y": [[0, 1], [0.5, 2]] },
//                  "events": [[1, "TimeEnd"]] } ] }
// "clip" is the default clip (Play() with no name), "play" plays it whenever the object becomes active (default true);
// a curve is straight lines through [time, value] points, its key is "property" or "relative/path:property";
// "len" (optional) is the least length: a clip lasts to its last key or event.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public partial class Animation : Behaviour, IPrefabReader
    {
        private readonly Dictionary<string, AnimationState> FStates = new Dictionary<string, AnimationState>();
        private AnimationClip FClip;
        private bool FPlayAutomatically = true;
        private AnimationState FPlaying;
        private string FPlayingName;

        public AnimationState this[string pName] { get { return FStates.TryGetValue(pName, out AnimationState s) ? s : null; } }

        public void AddClip(AnimationClip pClip, string pName)
        {
            RemoveClip(pName);
            FStates[pName] = new AnimationState(pClip);
        }

        public void RemoveClip(string pName)
        {
            if (FStates.Remove(pName, out AnimationState s) && s == FPlaying) FPlaying = null;
        }

        public AnimationClip GetClip(string pName) { return FStates.TryGetValue(pName, out AnimationState s) ? s.Clip : null; }

        /// Plays the default clip.
        public void Play()
        {
            string name = FStates.FirstOrDefault(p => p.Value.Clip == FClip).Key;
            if (FClip != null && name != null) Play(name);
        }

        /// Stops the others; a clip already playing goes on from where it is.
        public void Play(string pName)
        {
            if (!FStates.TryGetValue(pName, out AnimationState s) || s == FPlaying) return;
            Stop();
            s.Begin();
            FPlaying = s;
            FPlayingName = pName;
        }

        /// Stops and rewinds.
        public void Stop()
        {
            if (FPlaying != null) FPlaying.time = 0;
            FPlaying = null;
        }

        private void OnEnable()
        {
            if (FPlayAutomatically) Play();
        }

        /// One frame: sample the curves, call the events passed, stop at the end.
        internal void Step(float pDt)
        {
            AnimationState s = FPlaying;
            if (s == null) return;
            s.Advance(pDt);
            float from = s.Last, to = s.time, length = s.Clip.Length;
            s.Last = to;
            s.Clip.Sample(transform, Mathf.Min(to, length));
            foreach (AnimationEvent e in s.Clip.Events.OrderBy(e => e.time).ToList())
            {
                if (FPlaying != s || !gameObject.IsActiveForUpdate) break;
                if (e.time > from && e.time <= to) gameObject.SendMessage(e.functionName, null, SendMessageOptions.RequireReceiver);
            }
            if (FPlaying == s && to >= length) Stop();
        }

        public void ReadPrefab(JsonElement pData)
        {
            if (pData.TryGetProperty("clips", out JsonElement clips))
            {
                foreach (JsonElement c in clips.EnumerateArray())
                {
                    var clip = new AnimationClip { name = c.GetProperty("name").GetString() };
                    if (c.TryGetProperty("len", out JsonElement len)) clip.MinLength = len.GetSingle();
                    if (c.TryGetProperty("curves", out JsonElement curves))
                    {
                        foreach (JsonProperty p in curves.EnumerateObject())
                        {
                            int i = p.Name.LastIndexOf(':');
                            var points = p.Value.EnumerateArray().Select(k => (k[0].GetSingle(), k[1].GetSingle())).ToList();
                            clip.SetCurve(i < 0 ? string.Empty : p.Name.Substring(0, i), typeof(Transform), p.Name.Substring(i + 1), AnimationCurve.Polyline(points));
                        }
                    }
                    if (c.TryGetProperty("events", out JsonElement events))
                    {
                        foreach (JsonElement e in events.EnumerateArray()) clip.AddEvent(new AnimationEvent { time = e[0].GetSingle(), functionName = e[1].GetString() });
                    }
                    AddClip(clip, clip.name);
                }
            }
            if (pData.TryGetProperty("clip", out JsonElement d)) FClip = GetClip(d.GetString());
            if (pData.TryGetProperty("play", out JsonElement play)) FPlayAutomatically = play.GetBoolean();
        }

        protected internal override void CopyFrom(Component pSource)
        {
            var a = (Animation)pSource;
            foreach (var p in a.FStates) FStates[p.Key] = new AnimationState(p.Value.Clip);
            FClip = a.FClip;
            FPlayAutomatically = a.FPlayAutomatically;
        }

        public override string ToString() { return FPlaying == null ? string.Empty : string.Format("clip {0} {1:F2}s", FPlayingName, FPlaying.time); }
    }
}
