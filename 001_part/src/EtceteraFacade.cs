/*
 * Detects the device language and shows native Android alerts, text prompts and progress dialogs,
 * routing the user's answer to callbacks given by the caller. Awake adds the Android event manager
 * and stores the detected language. OnEnable subscribes the handlers for button clicks, cancels
 * and prompt text, and OnDisable unsubscribes them. ShowMessageBox and ShowPromptBoxWithOneField
 * store their callbacks in static fields, and ShowMessageBox also stores its button titles. The
 * matching handler invokes one of these callbacks, and every handler clears all of them
 * afterwards, so only one set of callbacks is held at a time and a new call replaces the previous
 * one.
 */
using UnityEngine;

public class EtceteraFacade : MonoBehaviour
{
    /// <summary>
    /// Languages the string resources exist for; any other language resolves to English.
    /// </summary>
    public enum SysLanguage
    {
        Zh_hant,
        Zh_hans,
        English,
        Japan,
        Korea
    }
    /// <summary>
    /// Lowercase tags; they are matched against the lowercased iOS language string and returned by
    /// CurrentLanguageStr.
    /// </summary>
    private const string ZH_HANT = "zh-hant";
    private const string ZH_HANS = "zh-hans";
    private const string ENGLISH = "en";
    private const string JAPAN = "ja";
    private const string KOREA = "ko";

    /// <summary>
    /// Set once in Awake; ResourceStringManager reads it through CurrentLanguage.
    /// </summary>
    private SysLanguage FCurrentLanguage;

    public SysLanguage CurrentLanguage
    {
        get { return FCurrentLanguage; }
    }
    /// <summary>
    /// Maps the stored language back to its tag; for example, Japan gives "ja".
    /// </summary>
    public string CurrentLanguageStr
    {
        get
        {
            switch (FCurrentLanguage)
            {
                case SysLanguage.Zh_hant:
                    return ZH_HANT;
                case SysLanguage.Zh_hans:
                    return ZH_HANS;
                case SysLanguage.English:
                    return ENGLISH;
                case SysLanguage.Japan:
                    return JAPAN;
                case SysLanguage.Korea:
                    return KOREA;
                default:
                    return ENGLISH;
            }
        }
    }

    /// <summary>
    /// Titles of the pending dialog's buttons. An Android click reports the clicked title, and it
    /// is matched against these to tell the positive answer from the negative one.
    /// </summary>
    private static string FPositiveStr = string.Empty;
    private static string FNegativeStr = string.Empty;

    /// <summary>
    /// Callbacks of the pending dialog. They are static, so the handlers of every instance see the
    /// same values, and a new dialog overwrites those of one still open.
    /// </summary>
    private static SysFacadeEmptyDelegate FSysPositiveFunc = null;
    private static SysFacadeEmptyDelegate FSysNegativeFunc = null;
    private static SysFacadeOneStringDelegate FOneFieldFinishedFunc = null;

    void OnEnable()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                EtceteraAndroidManager.alertButtonClickedEvent += _ShowMessageBoxButtonClicked;
                EtceteraAndroidManager.alertCancelledEvent += _ShowMessageBoxCancel;
                EtceteraAndroidManager.promptFinishedWithTextEvent += _OneFieldPromptBoxFinished;
                EtceteraAndroidManager.promptCancelledEvent += _SysFacadeBoxCancel;
                break;

            case RuntimePlatform.IPhonePlayer:
                break;
            default:
                break;
        }
    }

    void OnDisable()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                EtceteraAndroidManager.alertButtonClickedEvent -= _ShowMessageBoxButtonClicked;
                EtceteraAndroidManager.alertCancelledEvent -= _ShowMessageBoxCancel;
                EtceteraAndroidManager.promptFinishedWithTextEvent -= _OneFieldPromptBoxFinished;
                EtceteraAndroidManager.promptCancelledEvent -= _SysFacadeBoxCancel;
                break;

            case RuntimePlatform.IPhonePlayer:
                break;
            default:
                break;
        }
    }

    void Awake()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                gameObject.AddComponent<EtceteraAndroidManager>();
                break;

            case RuntimePlatform.IPhonePlayer:
                break;
        }

        // Resolved in Awake so that CurrentLanguage is ready when ResourceStringManager.Start
        // reads it, because Awake runs before any Start.
        FCurrentLanguage = getCurrentLanguage();
        Debug.Log(FCurrentLanguage.ToString());
    }

    /// <summary>
    /// 轉換遊戲語言為系統語言
    /// </summary>
    static private SysLanguage _UnityLanguageToSysLanguage()
    {
        // Unity reports Chinese without a script, so it maps to traditional Chinese; Zh_hans can
        // only come from the iOS path.
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Chinese:
                return SysLanguage.Zh_hant;
            case SystemLanguage.English:
                return SysLanguage.English;
            case SystemLanguage.Japanese:
                return SysLanguage.Japan;
            case SystemLanguage.Korean:
                return SysLanguage.Korea;
            default:
                return SysLanguage.English;
        }
    }

    /// <summary>
    /// 轉換ios系統語言為資源管理語言
    /// </summary>
    static private SysLanguage _IOSLanguageToSysLanguage()
    {
        // Lowercased so that a tag such as "ZH-Hant" still matches the constants. A longer tag
        // such as "zh-hant-tw" matches none of them and gives English.
        string systemLanguageStr = EtceteraBinding.getCurrentLanguage().ToLower();
        switch (systemLanguageStr)
        {
            case ZH_HANT:
                return SysLanguage.Zh_hant;
            case ZH_HANS:
                return SysLanguage.Zh_hans;
            case ENGLISH:
                return SysLanguage.English;
            case JAPAN:
                return SysLanguage.Japan;
            case KOREA:
                return SysLanguage.Korea;
            default:
                return SysLanguage.English;
        }
    }

    static private SysLanguage getCurrentLanguage()
    {
        SysLanguage rtnLanguage = SysLanguage.English;
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                rtnLanguage = _UnityLanguageToSysLanguage();
                break;

            case RuntimePlatform.IPhonePlayer:
                rtnLanguage = _IOSLanguageToSysLanguage();
                break;
            // Editor and desktop use Unity's system language, the same as Android.
            default:
                rtnLanguage = _UnityLanguageToSysLanguage();
                break;
        }

        return rtnLanguage;
    }

    /// <summary>
    /// Clears every pending callback and both button titles; it runs after each dialog result so
    /// that a later event cannot fire the callbacks of an earlier dialog.
    /// </summary>
    static private void InitDeletage()
    {
        FSysPositiveFunc = null;
        FSysNegativeFunc = null;
        FOneFieldFinishedFunc = null;
        FPositiveStr = string.Empty;
        FNegativeStr = string.Empty;
    }

    #region 事件回呼
    private void _ShowMessageBoxButtonClicked(string btnTitle)
    {
        Debug.Log("_ShowMessageBoxButtonClicked >> " + btnTitle);
        // The clicked title is compared case-insensitively with the stored ones. Example: with
        // positive "OK" and negative "Cancel", a click reporting "ok" runs the positive callback.
        // If both titles are equal the positive one wins, and a title matching neither runs
        // nothing.
        try
        {
            // positive button
            if (string.Compare(FPositiveStr, btnTitle, true) == 0)
            {
                if (FSysPositiveFunc == null)
                    return;

                FSysPositiveFunc();
                return;
            }

            else if (string.Compare(FNegativeStr, btnTitle, true) == 0)
            {
                if (FSysNegativeFunc == null)
                    return;

                FSysNegativeFunc();
                return;
            }
        }
        finally
        {
            // Runs even when a callback throws or no title matched, so the state is cleared after
            // every click.
            InitDeletage();
        }
    }

    /// <summary>
    /// A dismissed alert counts as the negative answer and runs the negative callback.
    /// </summary>
    private void _ShowMessageBoxCancel()
    {
        Debug.Log("_ShowMessageBoxCancel");
        try
        {
            if (FSysNegativeFunc == null)
                return;
            FSysNegativeFunc();
        }
        finally
        {
            InitDeletage();
        }
    }

    private void _singleFieldPromptTextEntered(string text)
    {
        Debug.Log("_singleFieldPromptTextEntered >> " + text);
        try
        {
            if (FOneFieldFinishedFunc == null)
                return;
            FOneFieldFinishedFunc(text);
        }
        finally
        {
            InitDeletage();
        }
    }

    /// <summary>
    /// Delivers the entered text to the stored finished callback. Cancelling a prompt goes to
    /// _SysFacadeBoxCancel, which runs the stored cancel callback instead.
    /// </summary>
    private void _OneFieldPromptBoxFinished(string fieldStr)
    {
        Debug.Log("_OneFieldPromptBox >> " + fieldStr);

        try
        {
            if (FOneFieldFinishedFunc == null)
                return;
            FOneFieldFinishedFunc(fieldStr);
        }
        finally
        {
            InitDeletage();
        }
    }

    private void _SysFacadeBoxCancel()
    {
        Debug.Log("_SysFacadeBoxCancel");

        try
        {
            if (FSysNegativeFunc == null)
                return;
            FSysNegativeFunc();
        }
        finally
        {
            InitDeletage();
        }
    }

    #endregion

    #region 外部接口
    public delegate void SysFacadeEmptyDelegate();
    public delegate void SysFacadeOneStringDelegate(string param);
    public delegate void SysFacadeTwoStringDelegate(string textField1, string textField2);

    public static void ShowMessageBox(string title, string message)
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                // A single-button alert has no callbacks: those stored from an earlier dialog are
                // cleared so its result reaches none of them.
                InitDeletage();
                EtceteraAndroid.showAlert(title, message, "OK");
                break;
            case RuntimePlatform.IPhonePlayer:
                break;
        }
    }

    /// <summary>
    /// Shows a two-button alert and records its callbacks and titles for
    /// _ShowMessageBoxButtonClicked. On Android the alert is shown before the state is stored. On
    /// iPhone nothing is shown but the state is still stored. On other platforms the state is
    /// cleared and the method returns.
    /// </summary>
    public static void ShowMessageBox(string title, string message, string positiveButton, string negativeButton,
                                        SysFacadeEmptyDelegate positiveFunc, SysFacadeEmptyDelegate negativeFunc)
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                EtceteraAndroid.showAlert(title, message, positiveButton, negativeButton);
                break;
            case RuntimePlatform.IPhonePlayer:
                break;
            default:
                InitDeletage();
                return;
        }

        FSysPositiveFunc = positiveFunc;
        FSysNegativeFunc = negativeFunc;
        FPositiveStr = positiveButton;
        FNegativeStr = negativeButton;
    }

    public static void ShowMessageBox(string title, string message,
                                        SysFacadeEmptyDelegate positiveFunc, SysFacadeEmptyDelegate negativeFunc)
    {
        // Supplies "OK" and "Cancel" as the titles, so those are the strings matched when a button
        // is clicked.
        ShowMessageBox(title, message, "OK", "Cancel", 
                        positiveFunc, negativeFunc);
    }

    /// <summary>
    /// Shows a text prompt on Android. The typed text goes to aFinishedFunc and a cancel goes to
    /// aCancelFunc, both kept in the shared static fields. On other platforms both callbacks are
    /// cleared.
    /// </summary>
    public static void ShowPromptBoxWithOneField(string title, string message, string promptHint, string promptText,
                                                string positiveButton, string negativeButton,
                                                SysFacadeOneStringDelegate aFinishedFunc, SysFacadeEmptyDelegate aCancelFunc)
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                EtceteraAndroid.showAlertPrompt(title, message, promptHint, promptText, positiveButton, negativeButton);
                FOneFieldFinishedFunc = aFinishedFunc;
                FSysNegativeFunc = aCancelFunc;
                break;
            case RuntimePlatform.IPhonePlayer:
                break;
            default:
                FOneFieldFinishedFunc = null;
                FSysNegativeFunc = null;
                break;
        }

    }

    /// <summary>
    /// Pairs with HideProcessBox; neither method touches the stored dialog callbacks.
    /// </summary>
    public static void ShowProcessBox(string title, string message)
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                EtceteraAndroid.showProgressDialog(title, message);
                break;
            case RuntimePlatform.IPhonePlayer:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Closes the dialog opened by ShowProcessBox; it does nothing on platforms other than Android.
    /// </summary>
    public static void HideProcessBox()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                EtceteraAndroid.hideProgressDialog();
                break;
            case RuntimePlatform.IPhonePlayer:
                break;
            default:
                break;
        }
    }

    #endregion
}
