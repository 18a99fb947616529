// Stand-in for EZ GUI's PackedSprite (no renderer here): plays named frame animations in scaled time; the text view shows the animation and frame.
// Prefab form (the component's JSON entry), read by ReadPrefab:
//   { "type": "PackedSprite", "hideAtStart": true, "width": 1.5,
//     "anims": [ { "name": "walk", "frames": 4, "loop": true },
//                { "name": "pop", "frames": 6, "fps": 12, "onEnd": "Hide" } ] }
// "name" and "frames" are required; "fps" defaults to 15, "loop" to false; "onEnd" (Hide, Deactivate or Destroy) is what a
// non-looping animation does when it ends (default: stays on its last frame). PlayAnim(i) plays the i-th entry.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public class PackedSprite : SpriteBase, IPrefabReader
{
    private enum EndAction { None, Hide, Deactivate, Destroy }

    private class Anim
    {
        public string Name;
        public int Frames;
        public float Fps;
        public bool Loop;
        public EndAction OnEnd;
    }

    private List<Anim> FAnims = new List<Anim>();
    private int FCur = -1;
    private int FFrame;
    private float FTime;
    private bool FPlaying;
    private bool FPaused;

    public void ReadPrefab(JsonElement pData)
    {
        if (!pData.TryGetProperty("anims", out JsonElement anims)) return;
        FAnims = new List<Anim>();
        foreach (JsonElement a in anims.EnumerateArray())
        {
            FAnims.Add(new Anim
            {
                Name = a.GetProperty("name").GetString(),
                Frames = Math.Max(1, a.GetProperty("frames").GetInt32()),
                Fps = a.TryGetProperty("fps", out JsonElement fps) ? fps.GetSingle() : 15.0f,
                Loop = a.TryGetProperty("loop", out JsonElement loop) && loop.GetBoolean(),
                OnEnd = a.TryGetProperty("onEnd", out JsonElement end) ? Enum.Parse<EndAction>(end.GetString(), true) : EndAction.None
            });
        }
    }

    protected override void CopyFrom(Component pSource)
    {
        base.CopyFrom(pSource);
        var s = (PackedSprite)pSource;
        FAnims = s.FAnims;
        FCur = s.FCur;
        FFrame = s.FFrame;
        FTime = s.FTime;
        FPlaying = s.FPlaying;
        FPaused = s.FPaused;
    }

    public void PlayAnim(int pIndex)
    {
        if (pIndex < 0 || pIndex >= FAnims.Count)
        {
            Debug.LogWarning("PackedSprite " + name + " has no animation " + pIndex + " (it has " + FAnims.Count + ")");
            return;
        }
        FCur = pIndex;
        FFrame = 0;
        FTime = 0;
        FPlaying = true;
        FPaused = false;
    }

    /// Stops on the frame showing.
    public void StopAnim() { FPlaying = false; }
    public void PauseAnim() { FPaused = true; }
    public void UnpauseAnim() { FPaused = false; }

    private void Update()
    {
        if (!FPlaying || FPaused) return;
        Anim a = FAnims[FCur];
        FTime += Time.deltaTime;
        int frame = (int)(FTime * a.Fps);
        if (a.Loop) { FFrame = frame % a.Frames; return; }
        if (frame < a.Frames) { FFrame = frame; return; }
        FFrame = a.Frames - 1;
        FPlaying = false;
        if (a.OnEnd == EndAction.Hide) Hide(true);
        else if (a.OnEnd == EndAction.Deactivate) gameObject.active = false;
        else if (a.OnEnd == EndAction.Destroy) Destroy(gameObject);
        if (FAnimComplete != null) FAnimComplete(this);
    }

    protected override string Details()
    {
        if (FCur < 0) return string.Empty;
        Anim a = FAnims[FCur];
        return " " + a.Name + " " + (FFrame + 1) + "/" + a.Frames + (FPaused ? " paused" : FPlaying ? string.Empty : " stopped");
    }
}
