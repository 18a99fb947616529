/*
 * Each control test builds its own small scene: a UIManager, buttons wired by name to a Counter,
 * or a prefab read from JSON. It taps by object name and steps the engine to see when a control
 * acts. The SocialManager tests set the platform before Init, make one call of each kind, and
 * check which service recorded them.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The EZ GUI stand-in under the 002_part controls and helpers, and SocialManager over the game services.
public class UiTests
{
    /// <summary>
    /// Hit is private and is reached only by its name through methodToInvoke; Calls counts those
    /// calls.
    /// </summary>
    private class Counter : MonoBehaviour
    {
        public int Calls;
        private void Hit() { Calls++; }
    }

    private static UIManager Ui() { return new GameObject("UI").AddComponent<UIManager>(); }

    private static T Button<T>(string pName, Counter pTarget) where T : UIButton
    {
        T b = new GameObject(pName).AddComponent<T>();
        b.scriptWithMethodToInvoke = pTarget;
        b.methodToInvoke = "Hit";
        return b;
    }

    // Loads a prefab written from pJson, as Resources.Load reads the game's own.
    private static GameObject Prefab(string pName, string pJson)
    {
        // The prefab is written to a unique folder, Resources.Root points there only for the load,
        // and the finally block restores Root and deletes the folder even if the load throws.
        string dir = Path.Combine(Path.GetTempPath(), "ui-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, pName + ".prefab"), pJson);
        string root = Resources.Root;
        Resources.Root = dir;
        try { return (GameObject)Resources.Load(pName, typeof(GameObject)); }
        finally { Resources.Root = root; Directory.Delete(dir, true); }
    }

    #region Controls

    [Fact]
    public void ActionButtonSetsTheRayOnlyWhenEnabledAndVisible()
    {
        Engine.Reset();
        UIManager ui = Ui();
        Counter c = new GameObject("Target").AddComponent<Counter>();
        UIActionBtn b = Button<UIActionBtn>("btn", c);
        // Deleted, disabled and hidden are tried one at a time; none may call the target or leave
        // the ray momentary.
        b.deleted = true;
        ui.Tap("btn");
        b.deleted = false;
        b.controlIsEnabled = false;
        ui.Tap("btn");
        b.controlIsEnabled = true;
        b.Hide(true);
        ui.Tap("btn");
        Assert.Equal(UIManager.RAY_ACTIVE_STATE.Constant, ui.RayActive);
        Assert.Equal(0, c.Calls);
        b.Hide(false);
        // Only the live, visible button is tapped, and it makes the single call.
        Assert.True(ui.Tap("btn"));
        Assert.Equal(UIManager.RAY_ACTIVE_STATE.Momentary, ui.RayActive);
        Assert.Equal(1, c.Calls);
    }

    [Fact]
    public void WeblinkOpensAfterItsDelayOnlyFromALiveButton()
    {
        Engine.Reset();
        UIManager ui = Ui();
        UIBtnWWW b = UIBtnWWW.Create("btn_link", Vector3.zero);
        b.URL = "http://example.com/";
        b.delay = 0.5f;
        b.deleted = true;
        ui.Tap("btn_link");
        b.deleted = false;
        b.controlIsEnabled = false;
        ui.Tap("btn_link");
        b.controlIsEnabled = true;
        b.Hide(true);
        ui.Tap("btn_link");
        // A full second after the refused taps, nothing has opened.
        Engine.Run(1.0f);
        Assert.Empty(Application.OpenedURLs);
        b.Hide(false);
        ui.Tap("btn_link");
        // With a 0.5 s delay nothing opens at 0.4 s; by 0.6 s the link has opened once.
        Engine.Run(0.4f);
        Assert.Empty(Application.OpenedURLs);
        Engine.Run(0.2f);
        Assert.Equal(new[] { "http://example.com/" }, Application.OpenedURLs);
    }

    [Fact]
    public void TestShowsTheUmbrellaOnlyWhileItIsHidden()
    {
        Engine.Reset();
        UIManager ui = Ui();
        GameObject test = (GameObject)UnityEngine.Object.Instantiate(Prefab("Test", @"{ ""name"": ""Test"", ""c"": [{ ""type"": ""Test"" }],
            ""children"": [ { ""name"": ""btn_hero"", ""c"": [{ ""type"": ""UIButton"" }] },
              { ""name"": ""Umbrella"", ""c"": [{ ""type"": ""PackedSprite"", ""hideAtStart"": true,
                ""anims"": [{ ""name"": ""open"", ""frames"": 6, ""onEnd"": ""Hide"" }] }] } ] }"));
        PackedSprite umbrella = test.transform.Find("Umbrella").GetComponent<PackedSprite>();
        // One frame lets hideAtStart hide the sprite.
        Engine.Step(0.02f);
        Assert.True(umbrella.IsHidden());
        ui.Tap("btn_hero");
        Assert.Equal("PackedSprite open 1/6", umbrella.ToString());
        Engine.Run(0.22f);
        // A tap while the animation plays doesn't restart it; it has moved on to frame 4.
        ui.Tap("btn_hero");
        Assert.Equal("PackedSprite open 4/6", umbrella.ToString());
        Engine.Run(0.3f);
        // The animation's end calls Hide, so the next tap starts it again from frame 1.
        Assert.True(umbrella.IsHidden());
        ui.Tap("btn_hero");
        Assert.Equal("PackedSprite open 1/6", umbrella.ToString());
    }

    #endregion

    #region SocialManager

    private static SocialManager Social(RuntimePlatform pPlatform)
    {
        OpenFeintAndroid.Reset();
        GameCenterBinding.Reset();
        Application.platform = pPlatform;
        SocialManager s = new GameObject("GameManager").AddComponent<SocialManager>();
        s.OPENFEINT_ID = "1";
        Assert.False(s.GetIsLink());
        s.Init();
        s.UnlockAchievement("a1");
        s.SubmitScore("b1", 120);
        s.LaunchAchievements();
        // On iPhone the dashboard call also shows leaderboards, with the AllTime scope.
        s.LaunchLeaderboards(GameCenterLeaderboardTimeScope.Today);
        s.LaunchDashboard();
        return s;
    }

    [Fact]
    public void SocialManagerUsesOpenFeintOnAndroid()
    {
        Engine.Reset();
        Assert.True(Social(RuntimePlatform.Android).GetIsLink());
        Assert.Equal(new[] { "a1" }, OpenFeintAndroid.Achievements);
        Assert.Equal("b1", OpenFeintAndroid.Scores[0].Key);
        Assert.Equal(120, OpenFeintAndroid.Scores[0].Value);
        Assert.Equal(new[] { "achievements", "leaderboards", "dashboard" }, OpenFeintAndroid.Screens);
        // The other platform's service is left untouched.
        Assert.False(GameCenterBinding.Authenticated);
    }

    [Fact]
    public void SocialManagerUsesGameCenterOnIPhone()
    {
        Engine.Reset();
        Assert.True(Social(RuntimePlatform.IPhonePlayer).GetIsLink());
        Assert.Equal(new[] { "a1" }, GameCenterBinding.Achievements);
        Assert.Equal(120, GameCenterBinding.Scores[0].Value);
        Assert.Equal(new[] { "achievements", "leaderboards Today", "leaderboards AllTime" }, GameCenterBinding.Screens);
        Assert.False(OpenFeintAndroid.LoggedIn);
    }

    #endregion
}
