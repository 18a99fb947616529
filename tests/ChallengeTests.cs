using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The watering and harvest challenges' rules, in the hidden stages as the stage-select screen starts them.
public class ChallengeTests
{
    private static T[] All<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

    private static void Run(params string[] pCommands) { foreach (string c in pCommands) GameHost.Command(c); }

    /// Season 1's hidden stage pHide (0 watering, 1 harvest), opened, from the main menu to play.
    private static void StartHidden(int pHide)
    {
        GameHost.Start("android", "en", 1, Path.Combine(Path.GetTempPath(), "challenge-" + Guid.NewGuid().ToString("N")));
        GameInfo.Instance().Stage.HideStageAy[pHide].IsOpen = true;
        string stage = pHide == 0 ? "StageSelect_CM_A" : "StageSelect_CM_B";
        Run("wait 8", "tap btn_play", "wait 7", "touch 400 240", "wait 3", "tap " + stage, "tap " + stage, "wait 8", "tap btn_skip");
    }

    private static string Px(Vector3 pWorld)
    {
        Camera cam = Camera.main;
        float halfW = cam.orthographicSize * Screen.width / Screen.height;
        float x = ((pWorld.x - cam.transform.position.x) / halfW + 1) / 2 * Screen.width;
        float y = ((pWorld.y - cam.transform.position.y) / cam.orthographicSize + 1) / 2 * Screen.height;
        return string.Format(CultureInfo.InvariantCulture, "{0:F0} {1:F0}", x, y);
    }

    [Fact]
    public void LineTurnsAFortBombIntoAHiddenWaterTap()
    {
        StartHidden(0);
        const float G = 9.81f, STEP = 0.02f;
        Vector3 last = Vector3.zero, p = Vector3.zero, v = Vector3.zero;
        Bomb bomb = null, seen = null;
        WaterBtn tap = null;
        float t = 0;
        // A bomb thrown hard enough to rise to a tap once a line turns it straight up (a full bounce keeps its speed).
        for (int i = 0; i < 2000 && tap == null; i++)
        {
            Engine.Step(STEP);
            bomb = All<Bomb>().FirstOrDefault(b => b.gameObject.layer == 16 && b.transform.position.y > -2.35f);
            if (bomb == null || bomb != seen) { seen = bomb; if (bomb != null) last = bomb.transform.position; continue; }
            p = bomb.transform.position;
            v = (p - last) / STEP;
            v.y -= G * STEP / 2;
            seen = null;
            if (p.y + v.sqrMagnitude / (2 * G) < 1.0f) continue;
            tap = All<WaterBtn>().Where(w => !w.GetIsFull() && (w.transform.position.x - p.x) / v.x > 0.4f)
                .OrderBy(w => (w.transform.position.x - p.x) / v.x).FirstOrDefault();
            if (tap != null) t = (tap.transform.position.x - p.x) / v.x;
        }
        Assert.NotNull(tap);
        Vector3 hit = p + v * t + Vector3.up * (-G * t * t / 2), u = v + Vector3.up * (-G * t);
        Vector3 n = (Vector3.up * u.magnitude - u).normalized, along = new Vector3(n.y, -n.x, 0) * 0.8f, mid = hit - n * 0.3f;
        // The drag's line is down 0.26 s after it starts and the drag command lasts 0.32 s.
        Engine.Run(t - 0.3f, STEP);
        Run("drag " + Px(mid - along) + " " + Px(mid + along));
        Assert.Equal(17, bomb.gameObject.layer);
        Engine.Run(2.0f, STEP);
        Assert.Equal(1, tap.GetCatchNum());
        Assert.False(tap.GetIsFull());
    }

    [Fact]
    public void HiddenWateringGivesItsPointsOnlyTheFirstTimeItsTargetIsReached()
    {
        StartHidden(0);
        for (int round = 0; round < 2; round++)
        {
            WaterBtn[] shown = All<WaterBtn>().Where(w => !w.GetIsFull()).ToArray();
            Assert.Equal(3, shown.Length);
            // Each tap fills once its water has fallen; the stage ends when every shown tap is full.
            for (int i = 0; i < 3; i++)
            {
                foreach (WaterBtn w in shown) w.ClickBtn();
                Engine.Run(1.5f);
            }
            Engine.Run(1.5f);
            Assert.NotNull(GameObject.Find("StageEnd(Clone)"));
            Assert.NotNull(GameObject.Find("btn_next"));
            Assert.Equal(round == 0, GameObject.Find("Sum_words") != null);
            Assert.True(GameInfo.Instance().Stage.HideStageAy[0].IsAddPoint);
            Assert.Equal(GameData.HIDESTAGE_ADDSCORE[0], GameInfo.Instance().Stage.HideStageAy[0].GameScore);
            Run("tap btn_retry", "wait 1");
        }
    }

    [Fact]
    public void HiddenHarvestBelowItsTargetEndsAsALoss()
    {
        StartHidden(1);
        Bucket[] shown = All<Bucket>().Where(b => !b.GetIsFull()).ToArray();
        Assert.Equal(3, shown.Length);
        // Crops of every kind into each bucket: only its own kind counts (50), the bad crop (6) costs 30.
        for (int i = 0; i < shown.Length; i++)
        {
            if (i == 2) { shown[0].ClickBucket(6); shown[1].ClickBucket(6); }
            for (int n = 0; n < 3; n++) for (int kind = 0; kind < 6; kind++) shown[i].ClickBucket(kind);
        }
        Engine.Run(1.5f);
        Assert.NotNull(GameObject.Find("StageEnd(Clone)"));
        Assert.Null(GameObject.Find("btn_next"));
        Assert.Null(GameObject.Find("Sum_words"));
        Assert.False(GameInfo.Instance().Stage.HideStageAy[1].IsAddPoint);
        Assert.Equal(9 * 50 - 2 * 30, GameInfo.Instance().Stage.HideStageAy[1].GameScore);
    }
}
