/*
 * A fresh save folder per test keeps runs apart; a second Start over the same folder reads back
 * what the first run saved. The checks rest on panel indexes seen here: 0 is the main menu, 3 is
 * stage selection, 6 is invest, 7 is the end screen, 8 is the rules and 9 is the challenge menu.
 * Play is driven either by command strings, or by stepping the engine a frame at a time while
 * moving thrown objects into their targets. Outcomes are read from the music clip name, from
 * Debug.History lines, and from what the service classes recorded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The game's jobs through the scene as the start program builds it (GameHost), its commands and tests/commands walks.
public class JobTests
{
    private static string NewSave() { return Path.Combine(Path.GetTempPath(), "jobs-" + Guid.NewGuid().ToString("N")); }

    private static void Start(string pSave, string pPlatform = "android")
    {
        // Debug.History is still filled while quiet, and Logged reads it.
        Debug.Quiet = true;
        // "en" maps to language index 1.
        GameHost.Start(pPlatform, "en", 1, pSave);
    }

    /// <summary>
    /// The command text is the assertion message, so a failure names the command that was refused.
    /// </summary>
    private static void Run(params string[] pCommands) { foreach (string c in pCommands) Assert.True(GameHost.Command(c), c); }

    private static bool Walk(string pFile)
    {
        // The result is returned rather than asserted, because exit.txt ends false once the game
        // has quit.
        using (var r = new StreamReader(Path.Combine(AppContext.BaseDirectory, "commands", pFile))) return GameHost.Run(r);
    }

    private static int Panel() { return GameManager.Instance().GetUIPanelMag().CurrentPanel.index; }

    private static GameStage Stage { get { return GameInfo.Instance().Stage; } }

    /// <summary>
    /// A new snapshot of the scene on each call, so objects created or destroyed between frames are
    /// seen.
    /// </summary>
    private static T[] All<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

    private static string Music() { return GameObject.Find("AudioMag").GetComponent<AudioSource>().clip.name; }

    private static bool Logged(string pLine) { return Debug.History.Contains(pLine); }

    /// Plays until the end screen shows: each rock a monster throws goes back into a monster that has
    /// arrived, as a line would send it (layer 13).
    private static void PlayBack(float pSeconds)
    {
        var sent = new HashSet<Rock>();
        // The loop stops on the time limit or on reaching the end panel; the assert after it fails
        // if only the time ran out.
        for (float t = 0; t < pSeconds && Panel() != 7; t += GameHost.FRAME)
        {
            // Layer 14 marks monsters that have arrived, and dead ones are excluded so rocks
            // aren't sent into them.
            Monster target = All<Monster>().FirstOrDefault(m => m.gameObject.layer == 14 && m.GetStatus() != GameData.ActStatus.DEATH);
            foreach (Rock r in All<Rock>())
            {
                // The test short-circuits before sent.Add when there is no target, so the rock
                // stays unsent and can be sent on a later frame; Add returning false skips rocks
                // already moved.
                if (target == null || r.gameObject.layer != 9 || !sent.Add(r)) continue;
                r.transform.position = target.transform.position;
                r.gameObject.layer = 13;
            }
            Engine.Step(GameHost.FRAME);
        }
        Assert.Equal(7, Panel());
    }

    /// Stage 2 reached with 5 points and a hurt first crop, then its invest screen.
    private static void ToStageTwoInvest()
    {
        Start(NewSave());
        // Scoring 800 on stage 0 opens stage 2, and the saved info gives it 5 points and a first
        // crop at 3 of 5 lives.
        Stage.SaveStageData(0, 0, 800, 60);
        Stage.SaveStageInfo(0, 5, new int[] { 3, 5, 5, 5, 5, 5, 0, 0, 0, 0 });
        // Wait 8 covers the logo and loading screen, and the panel check confirms the taps reached
        // invest.
        Run("wait 8", "tap btn_play", "wait 7", "touch 400 240", "tap StageSelect_WM_2", "tap StageSelect_WM_2", "wait 7");
        Assert.Equal(6, Panel());
    }

    [Theory]
    [InlineData("android", 1, "btn_OpenFeint")]
    [InlineData("iphone", 2, "btn_GameCenter")]
    [InlineData("ipad", 0, "btn_GameCenter")]
    public void StartUpShowsTheLogoTheLoadingScreenAndTheMainMenu(string pPlatform, int pVersion, string pService)
    {
        Start(NewSave(), pPlatform);
        // The logo movie is logged by Start itself, before any time has passed.
        Assert.True(Logged("[movie] Logo.mp4"));
        Run("wait 1");
        Assert.NotNull(GameObject.Find("Loading(Clone)"));
        // One second in, the loading screen exists; seven more seconds remove it and leave the
        // main menu.
        Run("wait 7");
        Assert.Null(GameObject.Find("Loading(Clone)"));
        Assert.Equal(0, Panel());
        Assert.Equal(pVersion, GameInfo.Instance().Version);
        Assert.NotNull(GameObject.Find(pService));
        // Only the platform's own service button exists.
        Assert.Null(GameObject.Find(pService == "btn_OpenFeint" ? "btn_GameCenter" : "btn_OpenFeint"));
        Assert.Equal("Main", Music());
        // The banner (Android only) shows on the main menu and is removed in play.
        Assert.Equal(pPlatform == "android", AdMobAndroid.BannerShown);
        // Tap returns false when the named control takes no tap, so both menu steps must succeed.
        Assert.True(UIManager.instance.Tap("btn_challenge") && UIManager.instance.Tap("btn_hero"));
        Run("wait 7");
        Assert.Equal(GameData.GameKind.Hero, GameManager.Instance().GetGameKind());
        Assert.False(AdMobAndroid.BannerShown);
    }

    [Fact]
    public void MainMenuButtonsReachTheirServices()
    {
        Start(NewSave());
        Assert.True(Walk("menu.txt"));
        // menu.txt leaves the music muted, and exactly one link was opened.
        Assert.Equal(0f, GameObject.Find("AudioMag").GetComponent<AudioSource>().volume);
        Assert.Single(Application.OpenedURLs);
        Assert.True(Logged("Facebook: logged in to app 000000000000000"));
        Assert.Equal(new[] { "dashboard" }, OpenFeintAndroid.Screens);
        // The info screen and the challenge menu were shown and left.
        Assert.True(Logged("EZ GUI: panel 8 StageRules_1(Clone)"));
        Assert.True(Logged("EZ GUI: panel 9 SelMode(Clone)"));
        Assert.Equal(0, Panel());
    }

    [Fact]
    public void StorySelectionRefusesALockedStageAndStartsAnOpenOne()
    {
        Start(NewSave());
        // Stage 2 and hidden stage A are locked: their taps change nothing.
        Run("wait 8", "tap btn_play", "wait 7", "touch 400 240", "tap StageSelect_WM_2", "tap StageSelect_WM_2", "tap StageSelect_CM_A", "tap StageSelect_CM_A", "wait 7");
        Assert.Equal(3, Panel());
        // -1 means no stage was chosen.
        Assert.Equal(-1, GameInfo.Instance().GetSelStage());
        // A fresh save and scene, so select.txt starts from the same state as a first launch.
        Start(NewSave());
        Assert.True(Walk("select.txt"));
        Assert.Equal(GameData.GameKind.Stage, GameManager.Instance().GetGameKind());
        Assert.Equal(0, GameInfo.Instance().GetSelSeason());
        Assert.Equal(0, GameInfo.Instance().GetSelStage());
        // The first stage opens on its rules.
        Assert.Equal(8, Panel());
    }

    [Fact]
    public void StageIsWonWithDrawnLinesAndTheResultIsSaved()
    {
        string save = NewSave();
        Start(save);
        Assert.True(Walk("select.txt"));
        Run("tap btn_skip", "tap btn_yes");
        // Lines through the spots where the monsters throw send each rock back into its thrower, as
        // story.txt draws them; a kill's points rise from the monster. Each line's collider runs from
        // its start over the segments placed.
        bool popup = false, fitted = true;
        // At most 40 rounds of three drags, each followed by 1.2 seconds of waits; the third drag
        // alternates sides on even and odd rounds, and the popup and collider checks run after
        // every single command.
        for (int i = 0; i < 40 && Panel() != 7; i++)
            foreach (string c in new[] { "drag 739 197 667 318", "drag 61 197 133 318", i % 2 == 0 ? "drag 731 348 731 397" : "drag 69 348 69 397", "wait 0.4", "wait 0.4", "wait 0.4" })
            {
                Run(c);
                popup |= All<ShowScore>().Any(p => p.IsShow());
                // center.x being half of size.x puts the box's near edge at local x 0; for
                // example, size 3 needs center 1.5.
                fitted &= All<Line>().All(l => Mathf.Abs(l.GetComponent<BoxCollider>().center.x * 2 - l.GetComponent<BoxCollider>().size.x) < 0.001f);
            }
        Assert.Equal(7, Panel());
        Assert.True(popup);
        Assert.True(fitted);
        int score = Stage.StageDataAy[0].MaxScore;
        // Beating the first threshold means at least one star.
        Assert.True(score > Stage.StageDataAy[0].StarScoreAy[0]);
        Assert.True(Stage.StageDataAy[1].IsOpen);
        Assert.Equal("Win", Music());
        // A second start reads the win's score.
        Start(save);
        Assert.Equal(score, Stage.StageDataAy[0].MaxScore);
        Assert.True(Stage.StageDataAy[1].IsOpen);
    }

    [Fact]
    public void SoundEffectsStillPlayAfterTwentyInARow()
    {
        Start(NewSave());
        Run("wait 8");
        // Twenty-five plays of one clip, then a different clip must still find an AudioSource.
        for (int i = 0; i < 25; i++) GameManager.Instance().SetAudio("0049");
        GameManager.Instance().SetAudio("0795");
        Assert.Contains(All<AudioSource>(), a => a.clip != null && a.clip.name == "0795");
    }

    [Fact]
    public void InvestScreenSpendsPointsOnCropsAndRefusesFullOnes()
    {
        ToStageTwoInvest();
        Run("tap btn_Stage_V04", "tap btn_Stage_V04", "tap btn_Stage_V02", "tap btn_Stage_W01", "tap btn_next");
        // Crop 0 went from 3 to 5 for two points; the full crop 5 and the locked skill cost nothing.
        Assert.Equal(3, GameInfo.Instance().GetGamePoints());
        // The six crops end full and the four unused entries stay 0.
        Assert.Equal(new int[] { 5, 5, 5, 5, 5, 5, 0, 0, 0, 0 }, GameControl.Instance().GetLifeAy());
    }

    [Fact]
    public void StorePurchaseIsAnsweredUnpaidAndTheBuyLimitIsShown()
    {
        ToStageTwoInvest();
        Run("tap btn_Store", "tap btn_buySP01");
        Assert.True(Logged("Billing: purchase point_010 not paid, cancelled"));
        // The cancelled purchase adds nothing.
        Assert.Equal(0, Stage.BuyPoint);
        // At 900 the next pack would pass the limit, so the notice shows 999 and no purchase
        // request is logged.
        Stage.BuyPoint = 900;
        Run("tap btn_buySP05");
        Assert.Contains("999", EtceteraAndroid.Current.Message);
        Assert.False(Logged("Got request, id=point_300"));
        // Answering OK dismisses the notice, and returning goes back to invest.
        Run("answer OK", "tap btn_return");
        Assert.Null(EtceteraAndroid.Current);
        Assert.Equal(6, Panel());
    }

    [Fact]
    public void HeroModeEndsWhenItsTimeRunsOutAndKeepsItsBest()
    {
        string save = NewSave();
        Start(save);
        Run("wait 8", "tap btn_challenge", "tap btn_hero", "wait 7", "tap btn_skip");
        // 600 seconds is only a ceiling; PlayBack returns when the end screen shows.
        PlayBack(600);
        Assert.Equal(GameData.GameKind.Hero, GameManager.Instance().GetGameKind());
        Assert.Equal("Win", Music());
        int best = Stage.GameSocialData.ChallengeScore[0];
        Assert.True(best > 0);
        // The best is submitted as a long under that leaderboard key.
        Assert.Contains(new KeyValuePair<string, long>("889447", best), OpenFeintAndroid.Scores);
        // Home from a challenge leads to the challenge menu, not the main menu.
        Run("tap btn_home", "wait 8");
        Assert.Equal(9, Panel());
        Start(save);
        Assert.Equal(best, Stage.GameSocialData.ChallengeScore[0]);
    }

    [Fact]
    public void WateringAndHarvestEndWithTheirScores()
    {
        Start(NewSave());
        Run("wait 8", "tap btn_challenge", "tap btn_watering", "wait 7", "tap btn_skip");
        // Each fort bomb is sent into the tap the finger shows, as a line would send it (layer 17).
        var sent = new HashSet<Bomb>();
        // Ten seconds past the mode's time bound the loop, in case the end screen is late.
        for (float t = 0; t < GameData.HIDESTAGE_TIME[1] + 10 && Panel() != 7; t += GameHost.FRAME)
        {
            // The tap to aim at is the one whose finger sprite is showing.
            WaterBtn tap = All<WaterBtn>().FirstOrDefault(w => !w.transform.Find("Btn_finger").GetComponent<PackedSprite>().IsHidden());
            foreach (Bomb b in All<Bomb>())
            {
                // Layer 16 marks thrown fort bombs; as in PlayBack, nothing is recorded while no
                // tap is shown.
                if (tap == null || b.gameObject.layer != 16 || !sent.Add(b)) continue;
                b.transform.position = tap.transform.position;
                b.gameObject.layer = 17;
            }
            Engine.Step(GameHost.FRAME);
        }
        Assert.Equal(7, Panel());
        int watering = Stage.GameSocialData.ChallengeScore[1];
        Assert.True(watering > 0);
        // Harvest needs no input: waiting past its time reaches the end screen.
        Run("tap btn_home", "wait 8", "tap btn_harvest", "wait 7", "tap btn_skip", "wait " + (GameData.HIDESTAGE_TIME[1] + 5));
        Assert.Equal(7, Panel());
        int harvest = Stage.GameSocialData.ChallengeScore[2];
        Assert.True(harvest > 0);
        // Exactly two scores, in this order, so hero mode submitted nothing here.
        Assert.Equal(new[] { new KeyValuePair<string, long>("889457", watering), new KeyValuePair<string, long>("889467", harvest) }, OpenFeintAndroid.Scores);
    }

    [Fact]
    public void AchievementsReachGameCenterAndTheirMilestoneIsPosted()
    {
        Start(NewSave(), "iphone");
        Run("wait 8", "tap btn_FB", "tap btn_GameCenter");
        Assert.Equal(new[] { "achievements" }, GameCenterBinding.Screens);
        // Two earlier losses make the loss below the third.
        Stage.GameSocialData.LossNum = 2;
        Run("tap btn_play", "wait 7", "touch 400 240", "tap StageSelect_WM_1", "tap StageSelect_WM_1", "wait 7", "tap btn_skip", "tap btn_yes", "wait 1");
        // Taking every crop's full life forces the loss; wait 3 lets the end screen run.
        GameControl.Instance().KillAllCrop(GameData.CROP_MAXLIFE);
        Run("wait 3");
        // The third loss and the Facebook link unlock theirs; the first achievement posts its milestone.
        Assert.Equal(new[] { "1203792", "1203842" }, GameCenterBinding.Achievements);
        Assert.Single(FacebookBinding.Posts);
    }

    [Fact]
    public void BackKeyAsksToExitOnTheMainMenu()
    {
        Start(NewSave());
        // False because exit.txt ends with the game quitting.
        Assert.False(Walk("exit.txt"));
        Assert.True(Application.QuitRequested);
        // Cancel kept the menu; the key did nothing on the season screen; OK quit.
        Assert.Equal(2, Debug.History.Count(l => l.StartsWith("Etcetera: shows Alert")));
        Assert.Single(Debug.History, l => l.StartsWith("Etcetera: Alert") && l.EndsWith("cancelled"));
        Assert.Single(Debug.History, l => l.StartsWith("Etcetera: Alert") && l.EndsWith("pressed OK"));
        Assert.Equal(0, Panel());
    }
}
