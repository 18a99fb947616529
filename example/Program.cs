// The library's short example: plays the host for the facades of 001_part on a stand-in Android device.
using System;
using UnityEngine;

static class Program
{
    /// <summary>
    /// Runs every facade in turn on one host object and prints the state each one leaves, then
    /// hands over to UiExample.Run for the second half.
    /// </summary>
    static void Main()
    {
        // Both values are set before the host is activated, so the components already see them
        // when they wake.
        Application.platform = RuntimePlatform.Android;
        AdMobAndroid.Density = 2.0f;

        // As a scene load does: the object wakes after its components' fields are set.
        GameObject host = new GameObject("Facades");
        host.active = false;
        AdMobAndroidAdapter adapter = host.AddComponent<AdMobAndroidAdapter>();
        adapter.adMobPubliserId = "pub-0000000000000000";
        AdFacade ad = host.AddComponent<AdFacade>();
        ad.ID = "pub-0000000000000000";
        ad.androidBannerType = AdMobAndroidAd.phone320x50;
        CGFacebook facebook = host.AddComponent<CGFacebook>();
        facebook.FACEBOOK_ID = "100000000000001";
        EtceteraFacade etcetera = host.AddComponent<EtceteraFacade>();
        ResourceStringManager strings = host.AddComponent<ResourceStringManager>();
        strings.ENGLISH = LoadTable("strings_en");
        StoreFacade store = host.AddComponent<StoreFacade>();
        store.AndroidPublcKey = "example-public-key";
        // Activating the host wakes all six components with their fields already filled. One
        // 0.02-second step then runs a frame before anything is printed.
        host.active = true;
        Engine.Step(0.02f);

        Title("AdMobAndroidAdapter");
        Print("banner " + AdMobAndroid.BannerType + " at (" + AdMobAndroid.BannerX + ", " + AdMobAndroid.BannerY + ") on an " +
              Screen.width + "x" + Screen.height + " screen, density " + AdMobAndroid.Density);

        Title("AdFacade");
        // Centres the banner across the screen and sets it against the bottom edge. For example, a
        // 320-wide banner on an 800-wide screen gets X = (800 - 320) / 2 = 240.
        ad.X = (Screen.width - (int)ad.Width) / 2;
        ad.Y = Screen.height - (int)ad.Height;
        Print("size " + ad.Width + "x" + ad.Height + ", placed at (" + ad.X + ", " + ad.Y + ")");
        ad.ShowAd(true);
        Print("shown: " + AdMobAndroid.BannerShown + ", ad loaded: " + AdMobAndroid.AdLoaded);
        ad.ShowAd(false);
        Print("shown after hide: " + AdMobAndroid.BannerShown);

        Title("CGFacebook");
        // The handlers are attached before Login is called, so a result raised during the call
        // still gets printed.
        facebook.LoginSuccessEvent += () => Print("login succeeded");
        facebook.LoginFailedEvent += e => Print("login failed: " + e);
        facebook.Login();
        Print("logged in: " + facebook.GetIsLoggedIn());
        facebook.PostMessage("I just cleared stage 3!");
        facebook.PostMessageOnWallDialog("", "http://example.com/pic.jpg", "http://example.com", "Example", "Stage 3 cleared", "");
        Print("posts sent: " + FacebookPlugin.Posts.Count);

        Title("EtceteraFacade");
        Print("language: " + etcetera.CurrentLanguage + " (" + etcetera.CurrentLanguageStr + ")");
        // The two callbacks print whichever button the following EtceteraAndroid.Answer call
        // picks.
        EtceteraFacade.ShowMessageBox("Quit", "Leave the game?", "Yes", "No", () => Print("answered Yes"), () => Print("answered No"));
        Print("on screen: " + EtceteraAndroid.Current);
        EtceteraAndroid.Answer("Yes");
        EtceteraFacade.ShowPromptBoxWithOneField("Name", "Your name?", "name", "", "OK", "Cancel",
                                                 t => Print("entered name: " + t), () => Print("prompt cancelled"));
        EtceteraAndroid.AnswerText("Ann");
        EtceteraFacade.ShowProcessBox("Store", "Connecting...");
        Engine.Step(0.02f);
        Print("on screen: " + EtceteraAndroid.Current);
        EtceteraFacade.HideProcessBox();
        // Current can be null once nothing is on screen, so it is checked before ToString is
        // called.
        Print("on screen after hide: " + (EtceteraAndroid.Current == null ? "nothing" : EtceteraAndroid.Current.ToString()));

        Title("ResourceStringManager");
        // Reads ids 1 to 4 from the table that was loaded into ENGLISH.
        for (uint id = 1; id <= 4; id++)
            Print("string " + id + ": " + strings.GetString(id));

        Title("StoreFacade");
        Engine.Step(0.02f);
        Print("market: " + store.CurMarket);
        // All three handlers are attached before the purchase starts. The step after it lets a
        // result that arrives on a later frame be printed.
        store.PurchaseSucceededEvent += (id, receipt, q) => Print("purchase paid: " + id + " x" + q);
        store.PurchaseCanceledEvent += id => Print("purchase cancelled: " + id);
        store.PurchaseFailedEvent += id => Print("purchase failed: " + id);
        store.PurchaseProduct("points_100");
        Engine.Step(0.02f);

        UiExample.Run();
    }

    // The example's own string table, read as a TextAsset from the program's folder.
    private static TextAsset LoadTable(string pName)
    {
        // Resources.Root is pointed at the program's folder for this one load only. The finally
        // block puts the old root back even if the load or the cast throws.
        string root = Resources.Root;
        Resources.Root = AppContext.BaseDirectory;
        try { return (TextAsset)Resources.Load(pName, typeof(TextAsset)); }
        finally { Resources.Root = root; }
    }

    private static void Title(string pName)
    {
        Console.WriteLine();
        Console.WriteLine("== " + pName + " ==");
    }

    private static void Print(string pLine)
    {
        Console.WriteLine("-> " + pLine);
    }
}
