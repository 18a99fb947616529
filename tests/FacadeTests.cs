using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The facades of 001_part on one object, as the example joins them, over the plug-in stand-ins.
public class FacadeTests
{
    /// <summary>
    /// Plug-in classes keep their state in statics, so each test clears them all first; otherwise
    /// one test's banner, posts or open dialog would still be there in the next.
    /// </summary>
    private static void ResetPlugins()
    {
        AdMobAndroid.Reset();
        EtceteraAndroid.Reset();
        EtceteraAndroidManager.Reset();
        EtceteraBinding.Reset();
        IABAndroid.Reset();
        IABAndroidManager.Reset();
        HamiAppsManager.Reset();
        FacebookPlugin.Reset();
        FacebookEventManager.Reset();
        FacebookBinding.Reset();
        SocialNetworkingManager.Reset();
    }

    // Adds T to an inactive object, lets pSetup fill it, then wakes the object as a scene load does.
    private static T Load<T>(RuntimePlatform pPlatform, Action<T> pSetup = null) where T : Component
    {
        // Set before the component exists, because each facade chooses its Android or iOS plug-in
        // by the platform.
        Application.platform = pPlatform;
        GameObject go = new GameObject("Facades");
        // Kept inactive so the component's start-up sees the fields pSetup writes, not their
        // defaults such as an empty id.
        go.active = false;
        T c = go.AddComponent<T>();
        if (pSetup != null)
            pSetup(c);
        go.active = true;
        return c;
    }

    private static TextAsset Table(string pName)
    {
        string root = Resources.Root;
        // Points loads at the FacadeData folder for this one load only; finally puts the shared
        // root back even when the load throws.
        Resources.Root = Path.Combine(AppContext.BaseDirectory, "FacadeData");
        // A table that is not found comes back as null, since the cast of a null reference
        // succeeds.
        try { return (TextAsset)Resources.Load(pName, typeof(TextAsset)); }
        finally { Resources.Root = root; }
    }

    #region AdMob

    // A tablet by its shorter side in density-independent pixels: a 1080x1920 phone is none.
    [Theory]
    [InlineData(800, 480, 1.5f, AdMobAndroidAd.phone320x50, 160f)]
    [InlineData(1280, 800, 1.0f, AdMobAndroidAd.tablet300x250, 490f)]
    [InlineData(1080, 1920, 3.0f, AdMobAndroidAd.phone320x50, 60f)]
    public void AdapterCentresItsBannerAtTheTop(int pWidth, int pHeight, float pDensity, AdMobAndroidAd pType, float pX)
    {
        Engine.Reset(); ResetPlugins();
        Screen.width = pWidth;
        Screen.height = pHeight;
        AdMobAndroid.Density = pDensity;
        Load<AdMobAndroidAdapter>(RuntimePlatform.Android, a => a.adMobPubliserId = "pub-1");
        // One 0.02 s frame lets the adapter place its banner before the checks.
        Engine.Step(0.02f);
        Assert.True(AdMobAndroid.BannerShown);
        Assert.Equal(pType, AdMobAndroid.BannerType);
        // X = (screen width - banner width x density) / 2: (800 - 320 x 1.5) / 2 = 160, (1280 -
        // 300 x 1.0) / 2 = 490, (1080 - 320 x 3) / 2 = 60.
        Assert.Equal(pX, AdMobAndroid.BannerX);
        Assert.Equal(0f, AdMobAndroid.BannerY);
    }

    [Fact]
    public void AdFacadeShowsAndHidesTheBanner()
    {
        Engine.Reset(); ResetPlugins();
        AdFacade ad = Load<AdFacade>(RuntimePlatform.Android, a => { a.ID = "pub-1"; a.androidBannerType = AdMobAndroidAd.tablet468x60; a.X = 10; a.Y = 20; });
        ad.ShowAd(true);
        Assert.True(AdMobAndroid.AdLoaded);
        Assert.Equal((AdMobAndroidAd.tablet468x60, 10f, 20f), (AdMobAndroid.BannerType, AdMobAndroid.BannerX, AdMobAndroid.BannerY));
        ad.ShowAd(false);
        Assert.False(AdMobAndroid.BannerShown);
        ad.ShowAd(true);
        // Disabling the component hides a shown banner, not only ShowAd(false).
        ad.enabled = false;
        Assert.False(AdMobAndroid.BannerShown);
    }

    // Android scales its type's size by the density and knows no smart banner's; iOS keeps the type's points.
    [Theory]
    [InlineData(RuntimePlatform.Android, AdMobAndroidAd.tablet728x90, 1092f, 135f)]
    [InlineData(RuntimePlatform.Android, AdMobAndroidAd.SmartBannerTop, 0f, 0f)]
    [InlineData(RuntimePlatform.IPhonePlayer, AdMobAndroidAd.tablet728x90, 468f, 60f)]
    public void BannerSizeFollowsTypeAndPlatform(RuntimePlatform pPlatform, AdMobAndroidAd pType, float pWidth, float pHeight)
    {
        Engine.Reset(); ResetPlugins();
        AdMobAndroid.Density = 1.5f;
        AdFacade ad = Load<AdFacade>(pPlatform, a => { a.androidBannerType = pType; a.iOSBannerType = AdMobBannerType.iPad_468x60; });
        // 728 x 1.5 = 1092 and 90 x 1.5 = 135; the iPad type's 468x60 is kept as is, whatever the
        // Android type.
        Assert.Equal((pWidth, pHeight), (ad.Width, ad.Height));
    }

    #endregion

    #region Facebook

    [Theory]
    [InlineData(RuntimePlatform.Android)]
    [InlineData(RuntimePlatform.IPhonePlayer)]
    public void FacebookLogsInAndPosts(RuntimePlatform pPlatform)
    {
        Engine.Reset(); ResetPlugins();
        CGFacebook fb = Load<CGFacebook>(pPlatform, f => f.FACEBOOK_ID = "1234");
        Engine.Step(0.02f);
        int logins = 0;
        fb.LoginSuccessEvent += () => logins++;
        fb.Login();
        Assert.Equal(1, logins);
        Assert.True(fb.GetIsLoggedIn());
        fb.PostMessage("Hi");
        fb.PostMessageOnWallDialog("Look", "pic.jpg", "http://example.com", "Game", "Score 5", "desc");
        // Android posts go through FacebookPlugin, iOS posts through FacebookBinding.
        List<string> posts = pPlatform == RuntimePlatform.Android ? FacebookPlugin.Posts : FacebookBinding.Posts;
        Assert.Equal(2, posts.Count);
        Assert.StartsWith("wall post: \"Hi\"", posts[0]);
        Assert.StartsWith("post dialog", posts[1]);
        // The caption argument reaches the dialog as caption=.
        Assert.Contains("caption=Score 5", posts[1]);
        fb.Loginout();
        Assert.False(fb.GetIsLoggedIn());
    }

    [Fact]
    public void SecondFacebookDestroysItsObject()
    {
        Engine.Reset(); ResetPlugins();
        Load<CGFacebook>(RuntimePlatform.Android);
        CGFacebook second = Load<CGFacebook>(RuntimePlatform.Android);
        Engine.Step(0.02f);
        // == here is the engine's equality, under which a destroyed object equals null;
        // Assert.Null would test the plain reference.
        Assert.True(second.gameObject == null);
        // The first CGFacebook survives, so exactly one stays in the scene.
        Assert.NotNull(UnityEngine.Object.FindObjectOfType(typeof(CGFacebook)));
    }

    #endregion

    #region Etcetera

    [Theory]
    [InlineData(RuntimePlatform.Android, "ja", EtceteraFacade.SysLanguage.Japan, "ja")]
    [InlineData(RuntimePlatform.Android, "zh-hans", EtceteraFacade.SysLanguage.Zh_hant, "zh-hant")]
    [InlineData(RuntimePlatform.IPhonePlayer, "zh-hans", EtceteraFacade.SysLanguage.Zh_hans, "zh-hans")]
    public void LanguageComesFromTheDevice(RuntimePlatform pPlatform, string pDevice, EtceteraFacade.SysLanguage pLanguage, string pCode)
    {
        Engine.Reset(); ResetPlugins();
        // Android reports every Chinese variant as zh-hant, so its zh-hans device reads as
        // Zh_hant; iOS keeps zh-hans.
        EtceteraBinding.SetLanguage(pDevice);
        EtceteraFacade ef = Load<EtceteraFacade>(pPlatform);
        Assert.Equal((pLanguage, pCode), (ef.CurrentLanguage, ef.CurrentLanguageStr));
    }

    [Theory]
    [InlineData("Yes", "yes")]
    [InlineData("No", "no")]
    public void AlertAnswerCallsItsButton(string pButton, string pCalled)
    {
        Engine.Reset(); ResetPlugins();
        Load<EtceteraFacade>(RuntimePlatform.Android);
        string called = null;
        EtceteraFacade.ShowMessageBox("Quit", "Leave the game?", "Yes", "No", () => called = "yes", () => called = "no");
        // The buttons appear in the order passed, positive first.
        Assert.Equal(new[] { "Yes", "No" }, EtceteraAndroid.Current.Buttons);
        EtceteraAndroid.Answer(pButton);
        Assert.Equal(pCalled, called);
        // Answering closes the dialog.
        Assert.Null(EtceteraAndroid.Current);
    }

    [Fact]
    public void PromptAnswerSendsTheText()
    {
        Engine.Reset(); ResetPlugins();
        Load<EtceteraFacade>(RuntimePlatform.Android);
        string name = null;
        EtceteraFacade.ShowPromptBoxWithOneField("Name", "Your name?", "name", "", "OK", "Cancel", t => name = t, null);
        Assert.Equal(EtceteraAndroid.DialogKind.Prompt, EtceteraAndroid.Current.Kind);
        EtceteraAndroid.AnswerText("Ann");
        Assert.Equal("Ann", name);
    }

    [Fact]
    public void CancelledAlertAndPromptCallTheNegative()
    {
        Engine.Reset(); ResetPlugins();
        Load<EtceteraFacade>(RuntimePlatform.Android);
        var calls = new List<string>();
        EtceteraFacade.ShowMessageBox("Quit", "Leave the game?", () => calls.Add("yes"), () => calls.Add("alert no"));
        // Backing out of an alert calls the negative, as pressing the prompt's Cancel button does
        // below.
        EtceteraAndroid.AnswerCancel();
        EtceteraFacade.ShowPromptBoxWithOneField("Name", "Your name?", "name", "", "OK", "Cancel", t => calls.Add(t), () => calls.Add("prompt no"));
        EtceteraAndroid.Answer("Cancel");
        Assert.Equal(new[] { "alert no", "prompt no" }, calls);
    }

    [Fact]
    public void ProgressBoxStaysUntilHidden()
    {
        Engine.Reset(); ResetPlugins();
        Load<EtceteraFacade>(RuntimePlatform.Android);
        EtceteraFacade.ShowProcessBox("Store", "Connecting...");
        // The progress box stays open across frames until HideProcessBox.
        Engine.Step(0.02f);
        Assert.Equal(EtceteraAndroid.DialogKind.Progress, EtceteraAndroid.Current.Kind);
        EtceteraFacade.HideProcessBox();
        Assert.Null(EtceteraAndroid.Current);
    }

    #endregion

    #region ResourceStringManager

    private static ResourceStringManager Strings(string pDevice, string pEnglish, string pJapanese)
    {
        EtceteraBinding.SetLanguage(pDevice);
        Application.platform = RuntimePlatform.Android;
        GameObject go = new GameObject("Facades");
        go.active = false;
        // EtceteraFacade goes on first, ahead of the string manager, which picks its table by the
        // device language.
        go.AddComponent<EtceteraFacade>();
        ResourceStringManager rs = go.AddComponent<ResourceStringManager>();
        // A null name leaves that language's table unset.
        rs.ENGLISH = pEnglish == null ? null : Table(pEnglish);
        rs.JAPAN = pJapanese == null ? null : Table(pJapanese);
        go.active = true;
        Engine.Step(0.02f);
        return rs;
    }

    [Fact]
    public void StringTableOfTheDeviceLanguage()
    {
        Engine.Reset(); ResetPlugins();
        ResourceStringManager rs = Strings("ja", "strings_en", "strings_ja");
        Assert.Equal("こんにちは", rs.GetString(1));
        // An id the table lacks gives "No Value".
        Assert.Equal("No Value", rs.GetString(99));
    }

    [Theory]
    [InlineData("en", "strings_bad", "Hello", "Error: 解析strings_bad錯誤, 國際化字串無法使用.")]
    [InlineData("en", "strings_cut", "No Value", "Error: 解析strings_cut錯誤, 國際化字串無法使用.")]
    [InlineData("ko", "strings_en", "No Value", "Error: No resource asset.")]
    public void BrokenOrMissingTableFailsSoft(string pDevice, string pTable, string pFirst, string pError)
    {
        Engine.Reset(); ResetPlugins();
        ResourceStringManager rs = Strings(pDevice, pTable, null);
        // A table that fails to parse logs the parse error and keeps what it read before:
        // strings_bad still gives id 1, strings_cut gives nothing. A language with no table, ko
        // here, logs the missing asset.
        Assert.Contains(pError, Debug.History);
        Assert.Equal(pFirst, rs.GetString(1));
        Assert.Equal("No Value", rs.GetString(2));
    }

    #endregion

    #region StoreFacade

    [Fact]
    public void PurchaseIsAnsweredUnpaid()
    {
        Engine.Reset(); ResetPlugins();
        StoreFacade store = Load<StoreFacade>(RuntimePlatform.Android, s => s.AndroidPublcKey = "KEY");
        var results = new List<string>();
        store.PurchaseSucceededEvent += (id, receipt, q) => results.Add("paid " + id);
        store.PurchaseCanceledEvent += id => results.Add("cancelled " + id);
        store.PurchaseFailedEvent += id => results.Add("failed " + id);
        // Two frames pass before the market is settled.
        Engine.Step(0.02f);
        Engine.Step(0.02f);
        Assert.Equal(StoreFacade.Market.AndroidMarket, store.CurMarket);
        store.PurchaseProduct("points_100");
        Engine.Step(0.02f);
        // A purchase request is answered as cancelled, not paid.
        Assert.Equal(new[] { "cancelled points_100" }, results);
        IABAndroid.CompletePurchase("points_100");
        // A completion that arrives later still raises the succeeded event.
        Assert.Equal("paid points_100", results[1]);
    }

    [Fact]
    public void EmptyPublicKeyMeansNoMarket()
    {
        Engine.Reset(); ResetPlugins();
        StoreFacade store = Load<StoreFacade>(RuntimePlatform.Android);
        int answers = 0;
        store.PurchaseCanceledEvent += id => answers++;
        store.PurchaseFailedEvent += id => answers++;
        Engine.Step(0.02f);
        store.PurchaseProduct("points_100");
        Engine.Step(0.02f);
        // With no public key the store picks no market, logs the error, creates no
        // IABAndroidManager, and answers a purchase with neither event.
        Assert.Equal(StoreFacade.Market.None, store.CurMarket);
        Assert.Contains("Error: Need valid public key.", Debug.History);
        Assert.Null(GameObject.Find("IABAndroidManager"));
        Assert.Equal(0, answers);
    }

    [Fact]
    public void HamiPurchaseEventReachesTheStore()
    {
        Engine.Reset(); ResetPlugins();
        StoreFacade store = Load<StoreFacade>(RuntimePlatform.Android);
        Engine.Step(0.02f);
        // No Java here to report a Hami device, so the Hami branch is entered directly.
        typeof(StoreFacade).GetMethod("InitHami", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(store, null);
        Assert.Equal(StoreFacade.Market.Hami, store.CurMarket);
        var results = new List<string>();
        store.PurchaseSucceededEvent += (id, receipt, q) => results.Add(id + " " + receipt + " " + q);
        store.PurchaseProduct("points_100", 2);
        // A Hami purchase stays unanswered until HamiAppsManager completes it; the receipt and the
        // quantity 2 then reach the event.
        Assert.Empty(results);
        HamiAppsManager.CompletePurchase("points_100", 2, "r-1");
        Assert.Equal(new[] { "points_100 r-1 2" }, results);
    }

    #endregion
}
