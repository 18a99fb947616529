// Stand-in for the Etcetera iOS binding (no device here): reports the device language the host set.
using System;
using UnityEngine;

public static class EtceteraBinding
{
    private static string FLanguage = "en";

    public static void Reset()
    {
        FLanguage = "en";
    }

    /// <summary>
    /// Sets the device language (en, ja, ko, zh-hant, zh-hans): iOS reports the code, Android Unity's systemLanguage.
    /// </summary>
    public static void SetLanguage(string pCode)
    {
        switch (pCode)
        {
            case "en": Application.systemLanguage = SystemLanguage.English; break;
            case "ja": Application.systemLanguage = SystemLanguage.Japanese; break;
            case "ko": Application.systemLanguage = SystemLanguage.Korean; break;
            case "zh-hant":
            case "zh-hans": Application.systemLanguage = SystemLanguage.Chinese; break;
            default: throw new ArgumentException("unknown language " + pCode + " (en, ja, ko, zh-hant, zh-hans)");
        }
        FLanguage = pCode;
    }

    public static string getCurrentLanguage()
    {
        return FLanguage;
    }
}
