/*
 * Runs the game's screens, music, ads and store purchases of skill points from one scene object,
 * reachable through the static Instance(). Awake detects the platform and language, then LoadLogo
 * starts WaitAndPlay. That coroutine swaps between a menu panel set (LoadMainUI) and a play panel
 * set (LoadStagePlay) behind a loading screen, keyed by FUIStatus. Menu and pause buttons are
 * bound by method name to the private handlers here. Each handler picks a panel through
 * FUIPanelMag.BringIn and a visible camera layer through SetCameraMask. FGameKind is set when a
 * mode starts and survives each swap, so it decides which controller gets pause, retry and home
 * actions and which mode restarts after a reload.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// True while GamePause has frozen play. GamePause flips it; PauseHome clears it directly
    /// before leaving play.
    /// </summary>
    private bool FIsPause = false;
    /// <summary>
    /// Set by MainPlay to start the countdown in Update, which clears it once FPrologueTime runs
    /// out.
    /// </summary>
    private bool FIsPrologue = false;
    /// <summary>
    /// Whether the btn_I, btn_audio and btn_Bar2 buttons on the main menu are shown. The
    /// parameterless ClickWheel inverts it.
    /// </summary>
    private bool FIsWheel = false;
    /// <summary>
    /// Time.timeScale saved when GamePause pauses and restored on resume, so a scale other than 1
    /// survives a pause.
    /// </summary>
    private float FTimeScale = 0.0f;

    //-------GameUI--------	
    private string[] FVersionNameAy = {"IOS", "Android", "IOS_phone" };	

    //-------GameData-------
    private string[] FStageNameAy = {"StageSelect_WM_1","StageSelect_WM_2","StageSelect_WM_3",
         "StageSelect_WM_4","StageSelect_WM_5","StageSelect_WM_6",
         "StageSelect_WM_7","StageSelect_WM_8","StageSelect_WM_9","StageSelect_WM_10"};
     /// <summary>
     /// Child names of the hidden-stage buttons in the SelStage prefab. They are bound to
     /// SelHideStage instead of SelStage.
     /// </summary>
     private string[] FHideStageNameAy = {"StageSelect_CM_A", "StageSelect_CM_B"};
     //-------String-------
     private string[] FBuyMaxPointString = {"※請注意購買技能點數上限最多至999！",
     "※point limit : 999!!!",
     "＊スキルポイントの購入上限は最大999ポイントまで！",
     "주의! 스킬포인트 구매 상한수치는 999!!!",
     "※请注意购买技能点数上限最多至999！"};
        /// <summary>
        /// Prefab instances from either the menu set (LoadMainUI) or the play set (LoadStagePlay).
        /// Each set is destroyed by DelMainUI or DelStagePlay before the other is built, so a field
        /// of the set that is not loaded refers to a destroyed object.
        /// </summary>
        private GameObject FMainUI = null;
        private GameObject FPrologueUI = null;
        private GameObject FSelSeasonUI = null;
        private GameObject FSelStageUI = null;
        private GameObject FStagePlayUI = null;
        private GameObject FStagePauseUI = null;
        private GameObject FStageInvestUI = null;
        private GameObject FStageEndUI = null;
        private GameObject FStageRulesUI = null;
        private GameObject FSelModeUI = null;
        private GameObject FStageChallenge = null;
        private GameObject FStageAddItem = null;
        private GameObject FStageAddMonster = null;
        private GameObject FWaterRulesUI = null;
        private GameObject FHarvestRulesUI = null;
        private GameObject FCompletedUI = null;
        private GameObject FStoreUI = null;
        /// <summary>
        /// Loading screen, created hidden in Awake from the version folder. WaitAndPlay and
        /// LoadLoading show it while the panels are swapped.
        /// </summary>
        private GameObject FLoadIngUI = null;
        /// <summary>
        /// Main camera under this object. Awake positions and sizes it per version, and
        /// SetCameraMask installs it as UI camera 0.
        /// </summary>
        private GameObject FCameraObj = null;
        private GameObject FShowScoreMag = null;
        private GameObject FAudioMag = null;
        private EtceteraFacade FEtceteraFacade = null;
        /// <summary>
        /// Audio toggle on the main menu. State 0 means sound on and state 1 means off, matching
        /// the volume that MainAudio sets.
        /// </summary>
        private UIStateToggleBtn FAudioBtn;
        private StoreFacade FStoreFacade = null;
        private SocialManager FSocialMag = null;
        private CGFacebook FCGFacebook = null;
        private AdFacade FAdMob = null;	
        /// <summary>
        /// Scratch reference reused while looking up child objects. Its value carries no meaning
        /// between calls.
        /// </summary>
        private GameObject FObj = null;
        private Camera FUICamera = null;	
        private UIButton FBtn;	
        private UIManager FUIManager;
        /// <summary>
        /// Panel manager component, replaced by LoadMainUI and LoadStagePlay. BringIn(n) switches
        /// to the panel that SetPanel registered with index n.
        /// </summary>
        private UIPanelManager FUIPanelMag;
        /// <summary>
        /// Current mode, chosen in Stage, StageWatering or StageHarvest. It is kept across panel
        /// swaps so WaitAndPlay and ClickHome can restart or leave the right mode.
        /// </summary>
        private GameData.GameKind FGameKind;	
        /// <summary>
        /// Which panel set is loaded: Logo, Main or StagePlay. LoadLoading, WaitAndPlay, ClickHome
        /// and the Stage* methods all branch on it.
        /// </summary>
        private GameData.GameUIStatus FUIStatus;
        /// <summary>
        /// When true, the Android Escape key opens the exit dialog. It is cleared while a submenu
        /// or the dialog is open, and set again by ReturnMain or ExitNo.
        /// </summary>
        private bool FIsExit = true;
        private bool FIsAudio = true;
        /// <summary>
        /// Assigned in Awake and returned by Instance(); it stays null until that Awake has run.
        /// </summary>
        private static GameManager FInstance = null;
        /// <summary>
        /// Seconds the prologue panel stays up before season select appears. Update counts it down
        /// and resets it to 6 for the next run.
        /// </summary>
        private float FPrologueTime = 6.0f;

    //---------------- Main ------------------

    private void MainPlay()
    {
        BtnAudio();
        // Arms the countdown in Update, which later brings in panel 2, the SelSeason prefab. Index
        // 1, brought in below, is the Prologue prefab.
        FIsPrologue = true;
        // Escape handling is off while away from the main panel; ReturnMain turns it back on.
        FIsExit = false;
        FUIPanelMag.BringIn(1);
        SetMusic("6026");
    }

    private void MainChallenge()
    {
        BtnAudio();
        // Index 9 is the SelMode panel, whose buttons start Hero, Watering or Harvest play.
        FUIPanelMag.BringIn(9);
        FIsExit = false;
    }

    private void MainMoreGame()
    {
        Application.OpenURL("http://www.quamelix.example/");
    }

    private void MainAudio()
    {
        BtnAudio();
        // Toggles sound. Volume goes to 1 or 0, and the toggle button is set to state 0 for on or
        // 1 for off.
        FIsAudio = !FIsAudio;

        if (FIsAudio)
        {
            FAudioMag.GetComponent<AudioMag>().SetVolume(1.0f);
            FMainUI.transform.Find("btn_audio").GetComponent<UIStateToggleBtn>().SetState(0);
        }
        else
        {
            FAudioMag.GetComponent<AudioMag>().SetVolume(0.0f);
            FMainUI.transform.Find("btn_audio").GetComponent<UIStateToggleBtn>().SetState(1);
        }
    }

    private void Facebook()
    {
        FCGFacebook.Login();
    }

    private void ClickGame()
    {	 
        // FSocialMag comes from GetComponent in Awake and may be missing, so each social launcher
        // returns without doing anything when it is null.
        if(!FSocialMag)
        return;	
        FSocialMag.LaunchAchievements();
    }

    private void ClickFlower()
    {	
        if(!FSocialMag)
        return;
        FSocialMag.LaunchLeaderboards(GameCenterLeaderboardTimeScope.Today);
    }

    private void ClickOpen()
    {	
        if(!FSocialMag)
        return;	
        FSocialMag.LaunchDashboard();
    }

    private void ClickWheel()
    {
        // Button entry point. UIButton calls handlers by name with no arguments, so this overload
        // only inverts the current visibility.
        ClickWheel(!FIsWheel);		
    }	


    private void ClickWheel(bool pBol)
    {
        // The audio button is activated before its state is set. Its final visibility then follows
        // FIsWheel together with the other two buttons.
        FMainUI.transform.Find("btn_audio").gameObject.SetActiveRecursively(true);

        FIsWheel = pBol;
        if (FIsAudio)
        {
            FAudioBtn.SetState(0);		
        }
        else
        {
            FAudioBtn.SetState(1);
        }

        FMainUI.transform.Find("btn_I").gameObject.SetActiveRecursively(FIsWheel);
        FMainUI.transform.Find("btn_audio").gameObject.SetActiveRecursively(FIsWheel);
        FMainUI.transform.Find("btn_Bar2").gameObject.SetActiveRecursively(FIsWheel);
    }

    private void ClickI()
    {
        BtnAudio();
        // Index 8 is the StageRules panel; in the menu set its skip button calls RulesBack. Layer
        // 19 is shown on the UI camera while the rules are up.
        FUIPanelMag.BringIn(8);
        FIsExit = false;
        SetCameraMask(19);
    }

    private void RulesBack()
    {
        // Returns to the main panel, then switches back to layer 18, undoing the layer change made
        // by ClickI.
        ReturnMain();
        SetCameraMask(18);
    }

    private void ReturnMain()
    {
        BtnAudio();

        // Clears the season and stage so the next menu visit starts with nothing selected.
        GameInfo.Instance().SetSelSeason(-1);
        GameInfo.Instance().SetSelStage(-1);

        FUIPanelMag.BringIn(0);
        SetMusic(GameData.MusicUINameAy[0]);

        // Social buttons depend on the platform: btn_OpenFeint is shown only on Android, and
        // btn_GameCenter and btn_Flower only on iPhone. LoadMainUI applies the same rule when the
        // menu is built.
        FObj = FMainUI.transform.Find("btn_OpenFeint").gameObject;
        FObj.active = (Application.platform == RuntimePlatform.Android) ? true : false;
        FObj = FMainUI.transform.Find("btn_GameCenter").gameObject;
        FObj.active = (Application.platform == RuntimePlatform.IPhonePlayer) ? true : false;
        FObj = FMainUI.transform.Find("btn_Flower").gameObject;
        FObj.active = (Application.platform == RuntimePlatform.IPhonePlayer) ? true : false;

        if (FIsAudio)
        {
            FAudioBtn.SetState(0);
        }
        else
        {
            FAudioBtn.SetState(1);
        }

        // Hides the wheel buttons, so the menu comes back with them collapsed and FIsWheel false.
        ClickWheel(false);

        FIsExit = true;
    }

    private void SelSeasonBack()
    {
        BtnAudio();

        // The season and stage handlers forward to the SelSeason component on the season panel.
        FSelSeasonUI.GetComponent<SelSeason>().Back();
    }

    private void SelSeasonNext()
    {
        BtnAudio();

        FSelSeasonUI.GetComponent<SelSeason>().Next();
    }

    private void SelStageReturn()
    {
        BtnAudio();

        FSelSeasonUI.GetComponent<SelSeason>().SelStageReturn();
    }

    private void SelStage(IUIObject pObj)
    {
        // Receives the pressed stage button through the value-changed delegate set in LoadMainUI.
        // The cast expects that sender to be a UIButton.
        FSelSeasonUI.GetComponent<SelSeason>().SelStage((UIButton)pObj);
    }

    private void SelHideStage(IUIObject pObj)
    {
        FSelSeasonUI.GetComponent<SelSeason>().SelHideStage((UIButton)pObj);
    }

    //---------------- Play ------------------

    private void PauseReturn()
    {
        BtnAudio();
        SetCameraMask(18);

        // Routes resume to the controller of the current mode: GameControl for Stage and Hero,
        // GameChallenge for the four watering and harvest kinds. Any other kind does nothing.
        switch (FGameKind)
        {
            case GameData.GameKind.Stage:
                GameControl.Instance().ClickPause();
                break;
            case GameData.GameKind.Hero:
                GameControl.Instance().ClickPause();
                break;
            case GameData.GameKind.Watering:
                GameChallenge.Instance().ClickPause();
                break;
            case GameData.GameKind.HideWatering:
                GameChallenge.Instance().ClickPause();
                break;
            case GameData.GameKind.Harvest:
                GameChallenge.Instance().ClickPause();
                break;
            case GameData.GameKind.HideHarvest:
                GameChallenge.Instance().ClickPause();
                break;
        }
    }

    private void PauseRetry()
    {
        BtnAudio();
        SetCameraMask(18);
        // The pause menu is up, so FIsPause is true and this call unpauses. It restores the saved
        // time scale and the play panel before the controller restarts the round.
        GamePause();

        switch (FGameKind)
        {
            case GameData.GameKind.Stage:
                GameControl.Instance().ReTry();
                break;
            case GameData.GameKind.Hero:
                GameControl.Instance().ReTry();
                break;
            case GameData.GameKind.Watering:
                GameChallenge.Instance().ReTry();
                break;
            case GameData.GameKind.HideWatering:
                GameChallenge.Instance().ReTry();
                break;
            case GameData.GameKind.Harvest:
                GameChallenge.Instance().ReTry();
                break;
            case GameData.GameKind.HideHarvest:
                GameChallenge.Instance().ReTry();
                break;
        }

        FAudioMag.GetComponent<AudioMag>().PlayMusic();

    }

    private void PauseHome()
    {
        BtnAudio();
        SetCameraMask(18);
        // ClickHome does not go through GamePause, so the pause flag and time scale are reset here
        // by hand. The scale is set to 1, not to the saved FTimeScale.
        FIsPause = false;
        Time.timeScale = 1;

        ClickHome();
    }

    private void RulesNext()
    {
        BtnAudio();
        SetCameraMask(18);

        // Index 4 is the StagePlay panel. GameControl's ReadRules(true) is called once the rules
        // are skipped.
        FUIPanelMag.BringIn(4);
        GameControl.Instance().ReadRules(true);
    }

    private void WRulesNext()
    {
        BtnAudio();
        SetCameraMask(18);

        // Index 10 is the StageChallenge panel. Its GameChallenge child starts play, and the panel
        // is set to deactivate everything when it is next dismissed.
        FUIPanelMag.BringIn(10);
        FStageChallenge.transform.Find("GameChallenge").GetComponent<GameChallenge>().StartGame();
        FStageChallenge.GetComponent<UIPanel>().deactivateAllOnDismiss = true;
    }

    private void HRulesNext()
    {
        BtnAudio();
        SetCameraMask(18);

        // Same steps as WRulesNext, reached from the harvest rules skip button.
        FUIPanelMag.BringIn(10);
        FStageChallenge.transform.Find("GameChallenge").GetComponent<GameChallenge>().StartGame();
        FStageChallenge.GetComponent<UIPanel>().deactivateAllOnDismiss = true;
    }


    private void CompletedNext()
    {
        BtnAudio();
        // Leaves the Completed panel through ClickHome, which reloads the menu when the play set
        // is loaded.
        ClickHome();
    }

    private void Stage()
    {
        // Season and stage of -1 make Stage(int, int) pick Hero mode.
        Stage(-1, -1);
    }
    private void StageWatering()
    {
        // Kind 1 selects normal Watering; 0 would select HideWatering.
        StageWatering(1);
    }
    private void StageHarvest()
    {
        StageHarvest(1);
    }



    private void AddItem()
    {
        // CallAddItem turned this flag off while the add-item popup covered the invest panel. It
        // is restored here before the invest panel (index 6) comes back.
        FStageInvestUI.GetComponent<UIPanel>().deactivateAllOnDismiss = true;

        FUIPanelMag.BringIn(6);
        SetCameraMask(19);
    }

    private void AddMonster()
    {
        // Returns to the StagePlay panel and layer 18, then calls GameControl's ReadRules(true),
        // as RulesNext does.
        FUIPanelMag.BringIn(4);
        SetCameraMask(18);
        GameControl.Instance().ReadRules(true);
    }

    private void ClickStore()
    {
        // The store goes up on layer 20 over the invest panel. The invest panel is kept active on
        // dismiss so StoreReturn finds it as it was, and StoreReturn restores the flag.
        SetCameraMask(20);
        FStageInvestUI.GetComponent<UIPanel>().deactivateAllOnDismiss = false;
        FUIPanelMag.BringIn(16);
    }

    private void StoreReturn()
    {
        FUIPanelMag.BringIn(6);
        FStageInvestUI.GetComponent<UIPanel>().deactivateAllOnDismiss = true;
        SetCameraMask(19);
    }

    /// <summary>
    /// Turns a prefab instance into a managed panel. It adds a UIPanel with the given index and
    /// dismiss behaviour, parents it under the panel manager and sets its first active state. A
    /// null object is skipped.
    /// </summary>
    void SetPanel(GameObject pObj, int pIndex, bool pIsDeAct, bool pIsShow)
    {
        if (pObj)
        {
            pObj.AddComponent<UIPanel>();
            UIPanel aPanelObj = pObj.GetComponent<UIPanel>();
            aPanelObj.index = pIndex;
            aPanelObj.deactivateAllOnDismiss = pIsDeAct;
            pObj.transform.parent = FUIPanelMag.transform;
            pObj.SetActiveRecursively(pIsShow);
        }
    }

    private void ExitYes()
    {
        // Called by the Android exit dialog when the player confirms.
        Application.Quit();
    }

    private void ExitNo()
    {
        // Re-arms the Escape check in Update after the exit dialog is declined.
        FIsExit = true;
    }

    private void ShowAdMob(bool pBol)
    {
        // Ads appear only when requested and GameInfo's GameKey is not 2. Otherwise the ad is
        // hidden, even when true is passed.
        if (pBol && GameInfo.Instance().GameKey != 2)
        {
            FAdMob.ShowAd(pBol);
        }
        else
        {
            FAdMob.ShowAd(false);
        }
    }

    private void Awake()
    {
        Screen.sleepTimeout = 0.0f;
        // Other components can use Instance() only after this Awake has run.
        FInstance = this;

        // GameInfo must be initialised and loaded before Version and Language are written below
        // and before any UI reads them.
        GameInfo.DoInitialize();
        GameInfo.Instance().Load();

        FSocialMag = GetComponent("SocialManager") as SocialManager;
        FAdMob = GetComponent("AdFacade") as AdFacade;
        FCGFacebook = GetComponent("CGFacebook") as CGFacebook;
        FEtceteraFacade = GetComponent("EtceteraFacade") as EtceteraFacade;
        // GameSocia is given the same social and Facebook component references that were just
        // fetched.
        GameSocia.DoInitialize(ref FSocialMag, ref FCGFacebook);

        // These children must exist under this object; otherwise .gameObject throws during Awake.
        FCameraObj = transform.Find("MainCamera").gameObject;
        FShowScoreMag = transform.Find("ShowScoreMag").gameObject;
        FAudioMag = transform.Find("AudioMag").gameObject;


        // The version index selects the prefab folder in FVersionNameAy. An iPhone player with a
        // 1024-pixel-wide screen gives 0, any other iPhone width gives 2, and Android gives 1.
        // Every other platform, including the editor, stays at 0 and loads the IOS folder.
        int aInt = 0;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (Screen.width == 1024)
                aInt = 0; // iPad
            else
                aInt = 2; // iPhone
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            aInt = 1;
        }

        GameInfo.Instance().Version = aInt; // IOS/Android/IOS_phone


        // Camera offset and orthographic size per version, so each version's prefab layout is
        // framed by the same main camera.
        if (aInt == 0) //IOS
        {
            FCameraObj.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
            FCameraObj.GetComponent<Camera>().orthographicSize = 3.82f;
        }
        else if (aInt == 1) //Android
        {
            FCameraObj.transform.position = new Vector3(0.0f, -0.84f, 0.0f);
            FCameraObj.GetComponent<Camera>().orthographicSize = 2.97f;
        }
        else if (aInt == 2) //IOS_phone
        {
            FCameraObj.transform.position = new Vector3(0.0f, -0.41f, 0.0f);
            FCameraObj.GetComponent<Camera>().orthographicSize = 3.39f;
        }

        // The language index names the StageRules_N prefab, picks the Stage_words animation and
        // indexes FBuyMaxPointString. Traditional Chinese maps to 0, English 1, Japanese 2, Korean
        // 3, simplified Chinese 4, and anything else falls back to English.
        aInt = 1;
        switch (FEtceteraFacade.CurrentLanguage)
        {
            case EtceteraFacade.SysLanguage.English: aInt = 1;
                break;
            case EtceteraFacade.SysLanguage.Japan: aInt = 2;
                break;
            case EtceteraFacade.SysLanguage.Korea: aInt = 3;
                break;
            case EtceteraFacade.SysLanguage.Zh_hant: aInt = 0;
                break;
            case EtceteraFacade.SysLanguage.Zh_hans: aInt = 4;
                break;
            default: aInt = 1;
                break;
        }

        GameInfo.Instance().Language = aInt;


        FUIManager = GetComponent<UIManager>();
        // Created and hidden here so the first WaitAndPlay run can show it during the swap from
        // logo to menu.
        FLoadIngUI = Resources.Load("1.Prefabs/GameUI/" + FVersionNameAy[GameInfo.Instance().Version] + "/" + "Loading", typeof(GameObject)) as GameObject;
        FLoadIngUI = Instantiate(FLoadIngUI) as GameObject;
        FLoadIngUI.transform.parent = transform;
        FLoadIngUI.SetActiveRecursively(false);

        FStoreFacade = GetComponent<StoreFacade>();
        // Purchase results arrive through these events. Only the success handler changes saved
        // data.
        FStoreFacade.PurchaseSucceededEvent += OnBuyStageSucceeded;
        FStoreFacade.PurchaseCanceledEvent += OnBuyStageCanceled;
        FStoreFacade.PurchaseFailedEvent += OnBuyStageFailed;


        // Sets FUIStatus to Logo and starts the first swap, which builds the menu.
        LoadLogo();

    }

    private void Start()
    {
        // The UI camera starts showing layer 18 only.
        SetCameraMask(18);

        // AdMob
        if ( Application.platform == RuntimePlatform.IPhonePlayer )  
       {
       }
       else if ( Application.platform == RuntimePlatform.Android )
        {
            // Android ad placement uses integer math. With a 720-pixel-wide screen and a 320-pixel
            // ad, X = (720 - 320) / 2 = 200. Y is the screen height minus the ad height.
            FAdMob.androidBannerType = AdMobAndroidAd.SmartBannerTop;
            FAdMob.X = (Screen.width - (int)FAdMob.Width) / 2;
            FAdMob.Y = Screen.height - (int)FAdMob.Height;

            Debug.Log(Screen.width + "  " + Screen.height);
            Debug.Log(FAdMob.X + "  " + FAdMob.Y);

        }

        // Ads are requested while the menu is shown; WaitAndPlay hides them when play starts.
        ShowAdMob(true);


    }

    private void Update()
    {

        if (FIsPrologue )
        {
            // Counts scaled frame time: at 60 fps about 360 frames pass before the timer reaches
            // 0. A time scale of 0 would hold the prologue in place.
            if (FPrologueTime <= 0.0f)
            {
                FIsPrologue = false;
                FPrologueTime = 6.0f;
                FUIPanelMag.BringIn(2);
                // Season select is prepared by SelSeason.SetStart each time it appears, as
                // ClickHome also does.
                FSelSeasonUI.GetComponent<SelSeason>().SetStart();                
                SetMusic(GameData.MusicUINameAy[1]);
            }
            else
            {
                FPrologueTime -= Time.deltaTime;
            }
        }
        else
        {
            if (FIsExit)
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    if (Input.GetKeyDown(KeyCode.Escape))
                    { 
                        // Cleared before the dialog opens so repeated Escape presses do not stack
                        // dialogs. ExitNo sets it back.
                        FIsExit = false;
                        EtceteraFacade.ShowMessageBox("FruitHeroes", "Exit Game", ExitYes, ExitNo);
                    }
                }
            }
        }


    }

    public static GameManager Instance()
    {
        return FInstance;
    }

    public void LoadLogo()
    {
        FUIStatus = GameData.GameUIStatus.Logo;
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            // The logo movie plays only on device platforms. The coroutine below starts either
            // way, after a 0.5-second wait.
            iPhoneUtils.PlayMovie("Logo.mp4", Color.black, iPhoneMovieControlMode.CancelOnInput, iPhoneMovieScalingMode.Fill);
        }

        StartCoroutine(WaitAndPlay(0.5f));
    }

    public void LoadLoading()
    {
        int aInt = GameInfo.Instance().Version;

        // Tears down the current panel set. Leaving play also requests ads again.
        switch (FUIStatus)
        {
            case GameData.GameUIStatus.Main:
                DelMainUI();
                break;
            case GameData.GameUIStatus.StagePlay:
                DelStagePlay();
                ShowAdMob(true);
                break;
            default:
                break;
        }


        // WaitAndPlay builds the other set: Main leads to LoadStagePlay and StagePlay to
        // LoadMainUI. Its first step is a wait, so the loading screen below is shown before any
        // panel is built.
        StartCoroutine(WaitAndPlay(2.0f));

        // If the loading screen object is gone, it is recreated from the version folder; otherwise
        // the existing one is reactivated.
        if (FLoadIngUI == null)
        {
            FLoadIngUI = Resources.Load("1.Prefabs/GameUI/" + FVersionNameAy[aInt] + "/" + "Loading", typeof(GameObject)) as GameObject;
            FLoadIngUI = Instantiate(FLoadIngUI) as GameObject;
        }
        else
        {
            FLoadIngUI.SetActiveRecursively(true);
        }


    }




    public void LoadMainUI()
    {
        // Builds the menu set with index 0 Main, 1 Prologue, 2 SelSeason, 3 SelStage, 8 StageRules
        // and 9 SelMode, and makes Main the initial panel.
        FUIStatus = GameData.GameUIStatus.Main;

        // UIManager stays disabled while the panels are rebuilt; WaitAndPlay enables it again at
        // the end of the swap.
        GetComponent<UIManager>().enabled = false;
        if (FUIPanelMag != null)
        {
            // Destroy removes only the old UIPanelManager component, not its object, so a fresh
            // manager is added to the same named object below.
            Destroy(FUIPanelMag);
        }
        FObj = GameObject.Find("UIPanelManager");
        FUIPanelMag = FObj.AddComponent<UIPanelManager>();
        FUIPanelMag.deactivateAllButInitialAtStart = true;
        // Layer 18 is the layer that SetCameraMask(18) makes visible.
        FUIPanelMag.gameObject.layer = 18;

        int aInt = GameInfo.Instance().Version;

        FMainUI = Resources.Load("1.Prefabs/GameUI/" + FVersionNameAy[aInt] + "/" + "Main", typeof(GameObject)) as GameObject;
        FMainUI = Instantiate(FMainUI) as GameObject;
        SetPanel(FMainUI, 0, true, true);
        // The play, challenge and more-game buttons sit at different child paths in each version's
        // Main prefab.
        if (aInt == 0)
        {
            FObj = FMainUI.transform.Find("btn_play").gameObject;
        }
        else if (aInt == 1)
        {
            FObj = FMainUI.transform.Find("btn_play_Andriod/btn_play").gameObject;
        }
        else if (aInt == 2)
        {
            FObj = FMainUI.transform.Find("Opening_Logo_iphone/btn_play").gameObject;
        }
        FBtn = FObj.GetComponent("UIButton") as UIButton;
        // UIButton calls its handler by the method name string. Renaming MainPlay or any other
        // handler named in these strings breaks the button without a compile error.
        FBtn.scriptWithMethodToInvoke = this;
        FBtn.methodToInvoke = "MainPlay";

        if (aInt == 0)
        {
            FObj = FMainUI.transform.Find("btn_challenge").gameObject;
        }
        else if (aInt == 1)
        {
            FObj = FMainUI.transform.Find("btn_play_Andriod/btn_challenge").gameObject;
        }
        else if (aInt == 2)
        {
            FObj = FMainUI.transform.Find("Opening_Logo_iphone/btn_challenge").gameObject;
        }
        FBtn = FObj.GetComponent("UIButton") as UIButton;
        FBtn.scriptWithMethodToInvoke = this;
        FBtn.methodToInvoke = "MainChallenge";

        if (aInt == 0)
        {
            FObj = FMainUI.transform.Find("btn_moregame").gameObject;
        }
        else if (aInt == 1)
        {
            FObj = FMainUI.transform.Find("btn_play_Andriod/btn_moregame").gameObject;
        }
        else if (aInt == 2)
        {
            FObj = FMainUI.transform.Find("Opening_Logo_iphone/btn_moregame").gameObject;
        }
        FBtn = FObj.GetComponent("UIButton") as UIButton;
        FBtn.scriptWithMethodToInvoke = this;
        FBtn.methodToInvoke = "MainMoreGame";

        FObj = FMainUI.transform.Find("btn_audio").gameObject;
        FAudioBtn = FObj.GetComponent("UIStateToggleBtn") as UIStateToggleBtn;
        FAudioBtn.scriptWithMethodToInvoke = this;
        FAudioBtn.methodToInvoke = "MainAudio";

        FObj = FMainUI.transform.Find("btn_FB").gameObject;
        FBtn = FObj.GetComponent("UIButton") as UIButton;
        FBtn.scriptWithMethodToInvoke = this;
        FBtn.methodToInvoke = "Facebook";

        FObj = FMainUI.transform.Find("btn_wheel").gameObject;
        FBtn = FObj.GetComponent("UIButton") as UIButton;
        FBtn.scriptWithMethodToInvoke = this;
        FBtn.methodToInvoke = "ClickWheel";

        FObj = FMainUI.transform.Find("btn_I").gameObject;
        FBtn = FObj.GetComponent("UIButton") as UIButton;
        FBtn.scriptWithMethodToInvoke = this;
        FBtn.methodToInvoke = "ClickI";

        FObj = FMainUI.transform.Find("btn_OpenFeint").gameObject;
        FBtn = FObj.GetComponent("UIButton") as UIButton;
        FBtn.scriptWithMethodToInvoke = this;
        FBtn.methodToInvoke = "ClickOpen";
        FObj.active = (Application.platform == RuntimePlatform.Android) ? true : false;

        FObj = FMainUI.transform.Find("btn_GameCenter").gameObject;
        FBtn = FObj.GetComponent("UIButton") as UIButton;
        FBtn.scriptWithMethodToInvoke = this;
        FBtn.methodToInvoke = "ClickGame";
        FObj.active = (Application.platform == RuntimePlatform.IPhonePlayer) ? true : false;

        FObj = FMainUI.transform.Find("btn_Flower").gameObject;
        FBtn = FObj.GetComponent("UIButton") as UIButton;
        FBtn.scriptWithMethodToInvoke = this;
        FBtn.methodToInvoke = "ClickFlower";
        FObj.active = (Application.platform == RuntimePlatform.IPhonePlayer) ? true : false;

        FPrologueUI = Resources.Load("1.Prefabs/GameUI/" + FVersionNameAy[aInt] + "/" + "Prologue", typeof(GameObject)) as GameObject;
        FPrologueUI = Instantiate(FPrologueUI) as GameObject;
        SetPanel(FPrologueUI, 1, true, false);

        FSelSeasonUI = Resources.Load("1.Prefabs/GameUI/" + FVersionNameAy[aInt] + "/" + "SelSeason", typeof(GameObject)) as GameObject;
        FSelSeasonUI = Instantiate(FSelSeasonUI) as GameObject;

        FObj = FSelSeasonUI.transform.Find("SS_return").gameObject;
        FBtn = FObj.GetComponent("UIButton") as UIButton;
        FBtn.scriptWithMethodToInvoke = this;
        FBtn.methodToInvoke = "ReturnMain";

        FObj = FSelSeasonUI.transform.Find("SS_back").gameObject;
        FBtn = FObj.GetComponent("UIButton") as UIButton;
        FBtn.scriptWithMethodToInvoke = this;
        FBtn.methodToInvoke = "SelSeasonBack";

        FObj = FSelSeasonUI.transform.Find("SS_next").gameObject;
        FBtn = FObj.GetComponent("UIButton") as UIButton;
        FBtn.scriptWithMethodToInvoke = this;
        FBtn.methodToInvoke = "SelSeasonNext";

        SetPanel(FSelSeasonUI, 2, true, false);

        FSelStageUI = Resources.Load("1.Prefabs/GameUI/" + FVersionNameAy[aInt] + "/" + "SelStage", typeof(GameObject)) as GameObject;
        FSelStageUI = Instantiate(FSelStageUI) as GameObject;

        FObj = FSelStageUI.transform.Find("ST_return").gameObject;
        FBtn = FObj.GetComponent("UIButton") as UIButton;
        FBtn.scriptWithMethodToInvoke = this;
        FBtn.methodToInvoke = "SelStageReturn";

        // Every name in FStageNameAy must exist as a child of SelStage. The pressed button reaches
        // SelStage through the value-changed delegate.
        for (int i = 0; i < FStageNameAy.Length; i++)
        {
            FObj = FSelStageUI.transform.Find(FStageNameAy[i]).gameObject;
            FBtn = FObj.GetComponent("UIButton") as UIButton;
            FBtn.SetValueChangedDelegate(SelStage);
        }

        for (int i = 0; i < FHideStageNameAy.Length; i++)
        {
            FObj = FSelStageUI.transform.Find(FHideStageNameAy[i]).gameObject;
            FBtn = FObj.GetComponent("UIButton") as UIButton;
            FBtn.SetValueChangedDelegate(SelHideStage);
        }

        SetPanel(FSelStageUI, 3, true, false);

        FSelModeUI = Resources.Load("1.Prefabs/GameUI/" + FVersionNameAy[aInt] + "/" + "SelMode", typeof(GameObject)) as GameObject;
        FSelModeUI = Instantiate(FSelModeUI) as GameObject;

        FObj = FSelModeUI.transform.Find("btn_return").gameObject;
        FBtn = FObj.GetComponent("UIButton") as UIButton;
        FBtn.scriptWithMethodToInvoke = this;
        FBtn.methodToInvoke = "ReturnMain";

        FObj = FSelModeUI.transform.Find("btn_hero").gameObject;
        FBtn = FObj.GetComponent("UIButton") as UIButton;
        FBtn.scriptWithMethodToInvoke = this;
        FBtn.methodToInvoke = "Stage";

        FObj = FSelModeUI.transform.Find("btn_watering").gameObject;
        FBtn = FObj.GetComponent("UIButton") as UIButton;
        FBtn.scriptWithMethodToInvoke = this;
        FBtn.methodToInvoke = "StageWatering";

        FObj = FSelModeUI.transform.Find("btn_harvest").gameObject;
        FBtn = FObj.GetComponent("UIButton") as UIButton;
        FBtn.scriptWithMethodToInvoke = this;
        FBtn.methodToInvoke = "StageHarvest";

        SetPanel(FSelModeUI, 9, true, false);

        // The rules prefab name carries the language index: a Japanese device, for example, loads
        // StageRules_2.
        FStageRulesUI = Resources.Load("1.Prefabs/GameUI/" + FVersionNameAy[aInt] + "/" + "StageRules_" + GameInfo.Instance().Language, typeof(GameObject)) as GameObject;
        FStageRulesUI = Instantiate(FStageRulesUI) as GameObject;

        FObj = FStageRulesUI.transform.Find("btn_skip").gameObject;
        FBtn = FObj.GetComponent("UIButton") as UIButton;
        FBtn.scriptWithMethodToInvoke = this;
        // In the menu set the skip button returns to the main menu (RulesBack). The play set binds
        // the same button to RulesNext.
        FBtn.methodToInvoke = "RulesBack";

        SetPanel(FStageRulesUI, 8, true, false);

        // Main is the panel shown first, because deactivateAllButInitialAtStart hides the rest.
        FUIPanelMag.initialPanel = FMainUI.GetComponent<UIPanel>();

    }

    /// <summary>
    /// Destroys only the menu set's objects. The UIPanelManager component is replaced by the next
    /// Load call.
    /// </summary>
    public void DelMainUI()
    {
        Destroy(FMainUI);
        Destroy(FPrologueUI);
        Destroy(FSelSeasonUI);
        Destroy(FSelStageUI);
        Destroy(FSelModeUI);
        Destroy(FStageRulesUI);
    }

    public void LoadStagePlay()
    {
        // Builds the play set with index 4 StagePlay, 5 StagePause, 6 StageInvest, 7 StageEnd, 8
        // StageRules, 10 StageChallenge, 11 StageAddItem, 12 StageAddMonster, 13 WaterRules, 14
        // HarvestRules, 15 Completed and 16 Store. FUIStatus changes first so WaitAndPlay sees
        // StagePlay afterwards.
        FUIStatus = GameData.GameUIStatus.StagePlay;

        GetComponent<UIManager>().enabled = false;
        if (FUIPanelMag != null)
        {
            Destroy(FUIPanelMag);
        }
        FObj = GameObject.Find("UIPanelManager");
        FUIPanelMag = FObj.AddComponent<UIPanelManager>();
        FUIPanelMag.deactivateAllButInitialAtStart = true;

        int aInt = GameInfo.Instance().Version;

        FStagePlayUI = Resources.Load("1.Prefabs/GameUI/" + FVersionNameAy[aInt] + "/" + "StagePlay", typeof(GameObject)) as GameObject;
        FStagePlayUI = Instantiate(FStagePlayUI) as GameObject;
        // StagePlay is the only panel in this set registered without deactivate-on-dismiss.
        SetPanel(FStagePlayUI, 4, false, false);

        FStagePauseUI = Resources.Load("1.Prefabs/GameUI/" + FVersionNameAy[aInt] + "/" + "StagePause", typeof(GameObject)) as GameObject;
        FStagePauseUI = Instantiate(FStagePauseUI) as GameObject;

        FObj = FStagePauseUI.transform.Find("SP_return").gameObject;
        FBtn = FObj.GetComponent("UIButton") as UIButton;
        FBtn.scriptWithMethodToInvoke = this;
        FBtn.methodToInvoke = "PauseReturn";

        FObj = FStagePauseUI.transform.Find("SP_retry").gameObject;
        FBtn = FObj.GetComponent("UIButton") as UIButton;
        FBtn.scriptWithMethodToInvoke = this;
        FBtn.methodToInvoke = "PauseRetry";

        FObj = FStagePauseUI.transform.Find("SP_home").gameObject;
        FBtn = FObj.GetComponent("UIButton") as UIButton;
        FBtn.scriptWithMethodToInvoke = this;
        FBtn.methodToInvoke = "PauseHome";

        SetPanel(FStagePauseUI, 5, true, false);

        FStageInvestUI = Resources.Load("1.Prefabs/GameUI/" + FVersionNameAy[aInt] + "/" + "StageInvest", typeof(GameObject)) as GameObject;
        FStageInvestUI = Instantiate(FStageInvestUI) as GameObject;
        // The Stage_words sprite plays the animation numbered by the language index.
        FStageInvestUI.transform.Find("Stage_words").GetComponent<PackedSprite>().PlayAnim(GameInfo.Instance().Language);

        FObj = FStageInvestUI.transform.Find("btn_Store").gameObject;
        FBtn = FObj.GetComponent("UIButton") as UIButton;
        FBtn.scriptWithMethodToInvoke = this;
        FBtn.methodToInvoke = "ClickStore";

        SetPanel(FStageInvestUI, 6, true, false);

        FStageEndUI = Resources.Load("1.Prefabs/GameUI/" + FVersionNameAy[aInt] + "/" + "StageEnd", typeof(GameObject)) as GameObject;
        FStageEndUI = Instantiate(FStageEndUI) as GameObject;
        SetPanel(FStageEndUI, 7, true, false);

        FStageRulesUI = Resources.Load("1.Prefabs/GameUI/" + FVersionNameAy[aInt] + "/" + "StageRules_" + GameInfo.Instance().Language, typeof(GameObject)) as GameObject;
        FStageRulesUI = Instantiate(FStageRulesUI) as GameObject;

        FObj = FStageRulesUI.transform.Find("btn_skip").gameObject;
        FBtn = FObj.GetComponent("UIButton") as UIButton;
        FBtn.scriptWithMethodToInvoke = this;
        FBtn.methodToInvoke = "RulesNext";

        SetPanel(FStageRulesUI, 8, true, false);

        FStageChallenge = Resources.Load("1.Prefabs/GameUI/" + FVersionNameAy[aInt] + "/" + "StageChallenge", typeof(GameObject)) as GameObject;
        FStageChallenge = Instantiate(FStageChallenge) as GameObject;
        SetPanel(FStageChallenge, 10, true, false);

        FStageAddItem = Resources.Load("1.Prefabs/GameUI/" + FVersionNameAy[aInt] + "/" + "StageAddItem", typeof(GameObject)) as GameObject;
        FStageAddItem = Instantiate(FStageAddItem) as GameObject;

        FObj = FStageAddItem.transform.Find("btn_yes").gameObject;
        FBtn = FObj.GetComponent("UIButton") as UIButton;
        FBtn.scriptWithMethodToInvoke = this;
        FBtn.methodToInvoke = "AddItem";

        SetPanel(FStageAddItem, 11, true, false);

        FStageAddMonster = Resources.Load("1.Prefabs/GameUI/" + FVersionNameAy[aInt] + "/" + "StageAddMonster", typeof(GameObject)) as GameObject;
        FStageAddMonster = Instantiate(FStageAddMonster) as GameObject;

        FObj = FStageAddMonster.transform.Find("btn_yes").gameObject;
        FBtn = FObj.GetComponent("UIButton") as UIButton;
        FBtn.scriptWithMethodToInvoke = this;
        FBtn.methodToInvoke = "AddMonster";

        SetPanel(FStageAddMonster, 12, true, false);

        FWaterRulesUI = Resources.Load("1.Prefabs/GameUI/" + FVersionNameAy[aInt] + "/" + "WaterRules", typeof(GameObject)) as GameObject;
        FWaterRulesUI = Instantiate(FWaterRulesUI) as GameObject;

        FObj = FWaterRulesUI.transform.Find("btn_skip").gameObject;
        FBtn = FObj.GetComponent("UIButton") as UIButton;
        FBtn.scriptWithMethodToInvoke = this;
        FBtn.methodToInvoke = "WRulesNext";

        SetPanel(FWaterRulesUI, 13, true, false);

        FHarvestRulesUI = Resources.Load("1.Prefabs/GameUI/" + FVersionNameAy[aInt] + "/" + "HarvestRules", typeof(GameObject)) as GameObject;
        FHarvestRulesUI = Instantiate(FHarvestRulesUI) as GameObject;

        FObj = FHarvestRulesUI.transform.Find("btn_skip").gameObject;
        FBtn = FObj.GetComponent("UIButton") as UIButton;
        FBtn.scriptWithMethodToInvoke = this;
        FBtn.methodToInvoke = "HRulesNext";

        SetPanel(FHarvestRulesUI, 14, true, false);

        FCompletedUI = Resources.Load("1.Prefabs/GameUI/" + FVersionNameAy[aInt] + "/" + "Completed", typeof(GameObject)) as GameObject;
        FCompletedUI = Instantiate(FCompletedUI) as GameObject;

        FObj = FCompletedUI.transform.Find("btn_next").gameObject;
        FBtn = FObj.GetComponent("UIButton") as UIButton;
        FBtn.scriptWithMethodToInvoke = this;
        FBtn.methodToInvoke = "CompletedNext";

        SetPanel(FCompletedUI, 15, true, false);


        FStoreUI = Resources.Load("1.Prefabs/GameUI/" + FVersionNameAy[aInt] + "/" + "Store", typeof(GameObject)) as GameObject;
        FStoreUI = Instantiate(FStoreUI) as GameObject;

        FObj = FStoreUI.transform.Find("btn_return").gameObject;
        FBtn = FObj.GetComponent("UIButton") as UIButton;
        FBtn.scriptWithMethodToInvoke = this;
        FBtn.methodToInvoke = "StoreReturn";

        SetPanel(FStoreUI, 16, true, false);

        // SetPanel created StagePlay inactive; it is activated here and made the initial panel.
        FStagePlayUI.SetActiveRecursively(true);
        FUIPanelMag.initialPanel = FStagePlayUI.GetComponent<UIPanel>();

    }

    public void DelStagePlay()
    {
        Destroy(FStagePlayUI);
        Destroy(FStagePauseUI);
        Destroy(FStageInvestUI);
        Destroy(FStageEndUI);
        Destroy(FStageRulesUI);
        Destroy(FStageChallenge);
        Destroy(FStageAddItem);
        Destroy(FStageAddMonster);
        Destroy(FWaterRulesUI);
        Destroy(FHarvestRulesUI);
        Destroy(FCompletedUI);
        Destroy(FStoreUI);
    }

    public void Stage(int pSeason, int pStage)
    {
        GameInfo.Instance().SetSelSeason(pSeason);
        GameInfo.Instance().SetSelStage(pStage);
        // Season and stage both -1 mean Hero mode; any other pair is a regular stage.
        if (pSeason == -1 && pStage == -1)
        {
            FGameKind = GameData.GameKind.Hero;
        }
        else
        {
            FGameKind = GameData.GameKind.Stage;
        }

        // From the menu this only starts the reload. WaitAndPlay later calls Stage again with the
        // stored season and stage, and with FUIStatus now StagePlay the else branch starts play.
        if (FUIStatus == GameData.GameUIStatus.Main)
        {
            LoadLoading();
        }
        else
        {
            // Hero uses stage track 5; a regular stage uses the track at its season index.
            if (pSeason == -1 && pStage == -1)
            {
                SetMusic(GameData.StageMusicNameAy[5]);
            }
            else
            {
                SetMusic(GameData.StageMusicNameAy[pSeason]);
            }
            // The play panel is not deactivated when overlays replace it. It is brought in before
            // GameControl starts the game.
            FStagePlayUI.GetComponent<UIPanel>().deactivateAllOnDismiss = false;
            FUIPanelMag.BringIn(4);
            GameControl.Instance().GameStart();
        }
    }

    public void StageWatering(int pKind)
    {
        // Kind 0 selects the hidden variant; any other value selects the normal one.
        if (pKind == 0)
        {
            FGameKind = GameData.GameKind.HideWatering;
        }
        else
        {
            FGameKind = GameData.GameKind.Watering;
        }

        if (FUIStatus == GameData.GameUIStatus.Main)
        {
            LoadLoading();
        }
        else
        {
            // Hidden watering uses the selected season's track, and normal watering uses track 5.
            if (pKind == 0)
            {
                SetMusic(GameData.StageMusicNameAy[GameInfo.Instance().GetSelSeason()]);
            }
            else
            {
                SetMusic(GameData.StageMusicNameAy[5]);
            }

            FStagePlayUI.GetComponent<UIPanel>().deactivateAllOnDismiss = true;
            FUIPanelMag.BringIn(10);
            // Loads the challenge game, then shows the watering rules panel (13) on layer 19. Its
            // skip button calls WRulesNext, which starts play.
            FStageChallenge.transform.Find("GameChallenge").GetComponent<GameChallenge>().LoadGame();
            FStageChallenge.GetComponent<UIPanel>().deactivateAllOnDismiss = false;
            CallRules(13);
        }
    }

    public void StageHarvest(int pKind)
    {
        if (pKind == 0)
        {
            FGameKind = GameData.GameKind.HideHarvest;
        }
        else
        {
            FGameKind = GameData.GameKind.Harvest;
        }

        if (FUIStatus == GameData.GameUIStatus.Main)
        {
            LoadLoading();
        }
        else
        {
            if (pKind == 0)
            {
                SetMusic(GameData.StageMusicNameAy[GameInfo.Instance().GetSelSeason()]);
            }
            else
            {
                SetMusic(GameData.StageMusicNameAy[5]);
            }

            FStagePlayUI.GetComponent<UIPanel>().deactivateAllOnDismiss = true;
            FUIPanelMag.BringIn(10);
            FStageChallenge.transform.Find("GameChallenge").GetComponent<GameChallenge>().LoadGame();
            FStageChallenge.GetComponent<UIPanel>().deactivateAllOnDismiss = false;
            // Harvest rules are panel 14, and their skip button calls HRulesNext.
            CallRules(14);
        }
    }

    public void HideStageVisible(bool pBol)
    {
        // Shows or hides the whole challenge panel hierarchy.
        FStageChallenge.SetActiveRecursively(pBol);
    }


    public void GameEnd(int pKind, int pScore)
    {
        // The shorter overloads stop the challenge panel from deactivating on dismiss, then pass
        // -1 for time and point.
        FStageChallenge.GetComponent<UIPanel>().deactivateAllOnDismiss = false;
        GameEnd(pKind, pScore, -1, -1, false);
    }
    public void GameEnd(int pKind, int pScore, bool pBol)
    {
        FStageChallenge.GetComponent<UIPanel>().deactivateAllOnDismiss = false;
        GameEnd(pKind, pScore, -1, -1, pBol);
    }
    public void GameEnd(int pKind, int pScore, int pTime, int pPoint, bool pBol)
    {
        FUIPanelMag.BringIn(7);
        FStageEndUI.GetComponent<StageEnd>().SetEnd(pKind, pScore, pTime, pPoint, pBol);


        // End music by kind: 0, 10 and 20 use UI track 3, while 1, 2, 3, 11 and 21 use track 2.
        // Any other kind leaves the music unchanged.
        switch (pKind)
        {
            case 0:
                SetMusic(GameData.MusicUINameAy[3]);
                break;
            case 1:
            case 2:
            case 3:
                SetMusic(GameData.MusicUINameAy[2]);
                break;
            case 10:
                SetMusic(GameData.MusicUINameAy[3]);
                break;
            case 11:
                SetMusic(GameData.MusicUINameAy[2]);
                break;
            case 20:
                SetMusic(GameData.MusicUINameAy[3]);
                break;
            case 21:
                SetMusic(GameData.MusicUINameAy[2]);
                break;
        }

    }

    public void ClickHome()
    {

        // Works in two phases. From play it clears the controller's objects, hides the play panel
        // and reloads the menu. WaitAndPlay then calls ClickHome again with FUIStatus Main, and
        // that call picks the menu: season select for Stage, HideWatering and HideHarvest, mode
        // select for Hero, Watering and Harvest.
        switch (FGameKind)
        {
            case GameData.GameKind.Stage:
                if (FUIStatus == GameData.GameUIStatus.StagePlay)
                {
                    GameControl.Instance().DelAllGameObject();
                    FStagePlayUI.gameObject.SetActiveRecursively(false);
                    LoadLoading();
                }
                else
                {
                    FUIPanelMag.BringIn(2);
                    FSelSeasonUI.GetComponent<SelSeason>().SetStart();
                    SetMusic(GameData.MusicUINameAy[1]);
                }
                break;
            case GameData.GameKind.Hero:
                if (FUIStatus == GameData.GameUIStatus.StagePlay)
                {
                    GameControl.Instance().DelAllGameObject();
                    FStagePlayUI.gameObject.SetActiveRecursively(false);
                    LoadLoading();
                }
                else
                {
                    FUIPanelMag.BringIn(9);
                    SetMusic(GameData.MusicUINameAy[0]);
                }
                break;
            case GameData.GameKind.Watering:
                if (FUIStatus == GameData.GameUIStatus.StagePlay)
                {
                    GameChallenge.Instance().DelAllGameObject();
                    FStageChallenge.gameObject.SetActiveRecursively(false);
                    LoadLoading();
                }
                else
                {
                    FUIPanelMag.BringIn(9);
                    SetMusic(GameData.MusicUINameAy[0]);
                }
                break;
            case GameData.GameKind.HideWatering:
                if (FUIStatus == GameData.GameUIStatus.StagePlay)
                {
                    GameChallenge.Instance().DelAllGameObject();
                    FStageChallenge.gameObject.SetActiveRecursively(false);
                    LoadLoading();
                }
                else
                {
                    FUIPanelMag.BringIn(2);
                    FSelSeasonUI.GetComponent<SelSeason>().SetStart();
                    SetMusic(GameData.MusicUINameAy[1]);
                }
                break;
            case GameData.GameKind.Harvest:
                if (FUIStatus == GameData.GameUIStatus.StagePlay)
                {
                    GameChallenge.Instance().DelAllGameObject();
                    FStageChallenge.gameObject.SetActiveRecursively(false);
                    LoadLoading();
                }
                else
                {
                    FUIPanelMag.BringIn(9);
                    SetMusic(GameData.MusicUINameAy[0]);
                }
                break;
            case GameData.GameKind.HideHarvest:
                if (FUIStatus == GameData.GameUIStatus.StagePlay)
                {
                    GameChallenge.Instance().DelAllGameObject();
                    FStageChallenge.gameObject.SetActiveRecursively(false);
                    LoadLoading();
                }
                else
                {
                    FUIPanelMag.BringIn(2);
                    FSelSeasonUI.GetComponent<SelSeason>().SetStart();
                    SetMusic(GameData.MusicUINameAy[1]);
                }
                break;
            default:
                break;
        }

    }

    public void ShowAddScore(int pKind, Vector3 pPos, int pScore)
    {
        // Score pop-ups are delegated to the ShowScoreMag child found in Awake.
        FShowScoreMag.GetComponent<ShowScoreMag>().Show(pKind, pPos, pScore);
    }

    public void SetMusic(string pString)
    {
        FAudioMag.GetComponent<AudioMag>().PlayMusic(pString);
    }

    public void SetAudio(string pString)
    {
        FAudioMag.GetComponent<AudioMag>().PlayAudio(pString);
    }

    public void CallInvestUI()
    {
        FUIPanelMag.BringIn(6);
        // The invest panel is always brought in, but layer 19 is switched on only when
        // SetInvestData returns true.
        if (FStageInvestUI.GetComponent<StageInvest>().SetInvestData())
        {
            SetCameraMask(19);
        }
    }

    public void CallAddItem(int pKind)
    {
        // Keeps the invest panel active under the add-item popup; AddItem restores the flag.
        FStageInvestUI.GetComponent<UIPanel>().deactivateAllOnDismiss = false;
        FUIPanelMag.BringIn(11);
        FStageAddItem.GetComponent<StageAddItem>().ShowAddItem(pKind);
        SetCameraMask(20);

        SetAudio("0964");
    }

    public void CallAddMonster(int pKind)
    {
        // The add-monster popup (12) is brought in on layer 19. Its yes button leads to
        // AddMonster, which returns to play.
        FUIPanelMag.BringIn(12);
        FStageAddMonster.GetComponent<StageAddMonster>().ShowAddMonster(pKind);
        SetCameraMask(19);

        SetAudio("0795");

    }

    public void CallCompleted()
    {
        // Completed panel (15), whose next button calls CompletedNext.
        FUIPanelMag.BringIn(15);
        SetMusic(GameData.MusicUINameAy[4]);
    }

    public void CallRules(int pKind)
    {
        // pKind is a panel index, such as 13 for watering rules or 14 for harvest rules.
        SetCameraMask(19);
        FUIPanelMag.BringIn(pKind);
    }

    public bool GamePause()
    {
        // Toggles pause and returns the new state. Resuming restores the saved scale, returns to
        // layer 18 and brings back panel 4 or panel 10 by mode. An FGameKind outside the six kinds
        // changes the flags but no panel.
        if (FIsPause)
        {
            FIsPause = false;
            Time.timeScale = FTimeScale;
            SetCameraMask(18);

            switch (FGameKind)
            {
                case GameData.GameKind.Stage:
                    FUIPanelMag.BringIn(4);
                    break;
                case GameData.GameKind.Hero:
                    FUIPanelMag.BringIn(4);
                    break;
                case GameData.GameKind.Watering:
                    FUIPanelMag.BringIn(10);
                    break;
                case GameData.GameKind.HideWatering:
                    FUIPanelMag.BringIn(10);
                    break;
                case GameData.GameKind.Harvest:
                    FUIPanelMag.BringIn(10);
                    break;
                case GameData.GameKind.HideHarvest:
                    FUIPanelMag.BringIn(10);
                    break;
            }
        }
        else
        {
            BtnAudio();
            FIsPause = true;
            // Pausing saves the current scale before stopping time. The pause panel (5) is then
            // shown on layer 19.
            FTimeScale = Time.timeScale;
            Time.timeScale = 0;
            SetCameraMask(19);

            switch (FGameKind)
            {
                case GameData.GameKind.Stage:
                    // The play panel is not deactivated when the pause panel replaces it, so the
                    // game state is intact on resume.
                    FStagePlayUI.GetComponent<UIPanel>().deactivateAllOnDismiss = false;
                    FUIPanelMag.BringIn(5);
                    break;
                case GameData.GameKind.Hero:
                    FStagePlayUI.GetComponent<UIPanel>().deactivateAllOnDismiss = false;
                    FUIPanelMag.BringIn(5);
                    break;
                case GameData.GameKind.Watering:
                    FStageChallenge.GetComponent<UIPanel>().deactivateAllOnDismiss = false;
                    FUIPanelMag.BringIn(5);
                    break;
                case GameData.GameKind.HideWatering:
                    FStageChallenge.GetComponent<UIPanel>().deactivateAllOnDismiss = false;
                    FUIPanelMag.BringIn(5);
                    break;
                case GameData.GameKind.Harvest:
                    FStageChallenge.GetComponent<UIPanel>().deactivateAllOnDismiss = false;
                    FUIPanelMag.BringIn(5);
                    break;
                case GameData.GameKind.HideHarvest:
                    FStageChallenge.GetComponent<UIPanel>().deactivateAllOnDismiss = false;
                    FUIPanelMag.BringIn(5);
                    break;
            }
        }
        return FIsPause;
    }

    public GameData.GameKind GetGameKind()
    {
        return FGameKind;
    }

    public UIPanelManager GetUIPanelMag()
    {
        return FUIPanelMag;
    }

    public void BtnAudio()
    {
        SetAudio("0049");
    }

    public void SetCameraMask(int pKind)
    {
        // Shows one layer only: SetCameraMask(19) gives mask 1 << 19 = 524288. The main camera is
        // then installed as UI camera 0.
        FUIManager.uiCameras[0].mask = 1 << pKind;
        FUIManager.ReplaceCamera(0, FCameraObj.GetComponent<Camera>());
    }

    #region Store

    // Called when the user makes a successful purchase
    void OnBuyStageSucceeded(string productId, string receipt, int quantity)
    {
        // Linear search of product ids, with BuyPointAy read at the same index. For example, 990
        // points owned plus a 20-point product gives 1010, which is clamped to 999. An unknown id
        // changes and saves nothing.
        for (int i = 0; i < GameData.StorePointAy.Length; i++)
        {
            if (GameData.StorePointAy[i] == productId)
            {
                GameInfo.Instance().Stage.BuyPoint += GameData.BuyPointAy[i];
                if (GameInfo.Instance().Stage.BuyPoint > 999)
                {
                    GameInfo.Instance().Stage.BuyPoint = 999;
                }
                // The invest panel exists only while the play set is loaded, so the on-screen
                // point refresh is skipped elsewhere.
                if (FStageInvestUI)
                {
                    FStageInvestUI.GetComponent<StageInvest>().ReSetPoint(GameData.BuyPointAy[i]);
                }
                GameInfo.Instance().Save(1);
                return;
            }
        }
    }

    // Called when a user cancels a transaction
    void OnBuyStageCanceled(string error)
    {
        Debug.Log(error);
    }

    // Called when a purchase fails for one reason or another
    void OnBuyStageFailed(string error)
    {
        Debug.Log(error);
    }

    public void BuyPoint(int pNum)
    {
        // In the Windows editor the store is bypassed and the success handler runs directly with
        // an empty receipt. The 999 pre-check is skipped there, but the handler still clamps.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            OnBuyStageSucceeded(GameData.StorePointAy[pNum], string.Empty, 0);
        }
        else
        {

            // On other platforms a purchase that would exceed 999 points is refused, and a message
            // in the device language is shown instead.
            if (GameInfo.Instance().Stage.BuyPoint + GameData.BuyPointAy[pNum] > 999)
            {
                EtceteraFacade.ShowMessageBox("FruitHeroes", FBuyMaxPointString[GameInfo.Instance().Language]);
            }
            else
            {
                FStoreFacade.PurchaseProduct(GameData.StorePointAy[pNum]);
            }
        }
    }

    #endregion

    private IEnumerator WaitAndPlay(float waitTime)
    {
        // FBol remembers the Logo case, because LoadMainUI changes FUIStatus before the final
        // branch is reached.
        bool FBol = false;

        yield return new WaitForSeconds(waitTime);

        // First run only: shows the loading screen with the far clip plane narrowed to 9, then
        // waits a second before the swap.
        if (FUIStatus == GameData.GameUIStatus.Logo)
        {
            FBol = true;
            FLoadIngUI.SetActiveRecursively(true);
            FCameraObj.GetComponent<Camera>().farClipPlane = 9;
            yield return new WaitForSeconds(1.0f);
        }

        if (FUIPanelMag != null)
        {
            Destroy(FUIPanelMag);
        }
        // Unloads assets left unreferenced by the destroyed panels before the new prefabs load.
        yield return Resources.UnloadUnusedAssets();

        yield return new WaitForSeconds(1.0f);

        // Each Load call changes FUIStatus: Logo or StagePlay becomes Main, and Main becomes
        // StagePlay. The later switch sees the new value.
        switch (FUIStatus)
        {
            case GameData.GameUIStatus.Logo:
                LoadMainUI();
                break;
            case GameData.GameUIStatus.Main:
                LoadStagePlay();
                break;
            case GameData.GameUIStatus.StagePlay:
                LoadMainUI();
                break;
            default:
                break;
        }

        yield return new WaitForSeconds(1.0f);
        yield return Resources.UnloadUnusedAssets();
        yield return new WaitForSeconds(1.0f);

        //程序刚开始的一些设置.
        if (FBol)
        {
            // Startup completion: plays menu music, re-enables UI input, syncs the audio button
            // and collapses the wheel. It hides the loading screen, restores the far clip plane to
            // 300 and initialises social services, then ends the coroutine early.
            SetMusic(GameData.MusicUINameAy[0]);
            GetComponent<UIManager>().enabled = true;

            if (FIsAudio)
            {
                FAudioBtn.SetState(0);
            }
            else
            {
                FAudioBtn.SetState(1);
            }

            ClickWheel(false);
            FLoadIngUI.SetActiveRecursively(false);
            FCameraObj.GetComponent<Camera>().farClipPlane = 300;

            FSocialMag.Init();
            yield break;
        }
        else
        {
            //for Play and return to Play
            switch (FUIStatus)
            {
                case GameData.GameUIStatus.Main:
                    // Status Main here means play was just left. ClickHome now takes its menu
                    // branch and shows the menu for the stored mode.
                    ClickHome();
                    break;
                case GameData.GameUIStatus.StagePlay:
                    // Ads are hidden in play, then the stored mode is restarted. With FUIStatus
                    // now StagePlay, Stage, StageWatering or StageHarvest takes its start-play
                    // branch.
                    ShowAdMob(false);
                    switch (FGameKind)
                    {
                        case GameData.GameKind.Stage:
                            Stage(GameInfo.Instance().GetSelSeason(), GameInfo.Instance().GetSelStage());
                            break;
                        case GameData.GameKind.Hero:
                            Stage();
                            break;
                        case GameData.GameKind.HideWatering:
                            StageWatering(0);
                            break;
                        case GameData.GameKind.Watering:
                            StageWatering();
                            break;
                        case GameData.GameKind.HideHarvest:
                            StageHarvest(0);
                            break;
                        case GameData.GameKind.Harvest:
                            StageHarvest();
                            break;
                    }
                    break;
                default:
                    break;
            }
        }

        // One more second passes before the loading screen hides, the far clip plane returns to
        // 300 and UI input is re-enabled.
        yield return new WaitForSeconds(1.0f);
        FLoadIngUI.SetActiveRecursively(false);
        FCameraObj.GetComponent<Camera>().farClipPlane = 300;
        GetComponent<UIManager>().enabled = true;

    }

}
