/*
 * Loads the localized string table for the language EtceteraFacade detected and serves strings by
 * numeric id. Start picks the TextAsset for that language. LoadResource parses its
 * resources/string elements into a dictionary keyed by the number in each name attribute, and
 * GetString reads from that dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Text;
/// <summary>
/// Guarantees that the EtceteraFacade, which Start reads the language from, is on the same
/// GameObject.
/// </summary>
[RequireComponent(typeof(EtceteraFacade))]
public class ResourceStringManager : MonoBehaviour
{
    private EtceteraFacade FetceteraFacade;

    /// <summary>
    /// Filled once in Start; it stays empty if the asset is missing or fails to parse.
    /// </summary>
    private Dictionary<uint, string> FDic = new Dictionary<uint, string>();

    public TextAsset ENGLISH;
    public TextAsset ZH_HANT;
    public TextAsset ZH_HANS;
    public TextAsset JAPAN;
    public TextAsset KOREA;

    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        FetceteraFacade = gameObject.GetComponent<EtceteraFacade>();
        if (FetceteraFacade == null)
        {
            Debug.LogError("No "+typeof(EtceteraFacade).Name+" can't work");
            return;
        }

        TextAsset ta = null;

        switch (FetceteraFacade.CurrentLanguage)
        {
            case EtceteraFacade.SysLanguage.English:
                ta = ENGLISH;
                break;
            case EtceteraFacade.SysLanguage.Zh_hant:
                ta = ZH_HANT;
                break;
            case EtceteraFacade.SysLanguage.Zh_hans:
                ta = ZH_HANS;
                break;
            case EtceteraFacade.SysLanguage.Japan:
                ta = JAPAN;
                break;
            case EtceteraFacade.SysLanguage.Korea:
                ta = KOREA;
                break;
        }

        LoadResource(ta);
    }

    private void LoadResource(TextAsset ta)
    {
        if (ta == null)
        {
            Debug.LogError("No resource asset.");
            return;
        }

        try
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, external DTDs or entities referenced by the file are not fetched.
            doc.XmlResolver = null;
            using (StringReader sr = new StringReader(GetXMLText(ta)))
            {
                doc.Load(sr);
            }

            XmlNodeList nodeList = doc.SelectNodes("resources/string");
            foreach (XmlNode node in nodeList)
            {
                string name = node.Attributes["name"].Value;
                // The first character of the name is dropped and the rest is parsed as the id, so
                // name="s42" gives key 42. A non-numeric rest or a repeated id throws; the catch
                // below logs it, and entries added before that point stay.
                uint idx = uint.Parse(name.Substring(1));
                FDic.Add(idx, node.InnerText);
            }


        }
        catch
        {
            Debug.LogError("解析" + ta.name + "錯誤, 國際化字串無法使用.");
        }

    }

    private string GetXMLText(TextAsset ta)
    {
        // Checks for the UTF-8 byte order mark EF BB BF and, if present, decodes the raw bytes as
        // UTF-8; otherwise Unity's text property is used.
        bool isUtf8 = (ta.bytes[0] == 0xEF && ta.bytes[1] == 0xBB && ta.bytes[2] == 0xBF);
        string txt = string.Empty;
        if (isUtf8)
        {
            using (StreamReader reader = new StreamReader(
                new MemoryStream(ta.bytes), Encoding.UTF8))
            {
                txt = reader.ReadToEnd();
            }
            return txt;
        }
        else
        {
            return ta.text;
        }
    }

    public string GetString(uint id)
    {
        // FetceteraFacade is set only in Start, so calls made before Start, or without the
        // component, return an empty string.
        if (FetceteraFacade == null)
        {
            Debug.LogError("Didn't initialize correctly, no string found.");
            return string.Empty;
        }

        // A missing id yields the literal "No Value" rather than an error.
        if (!FDic.ContainsKey(id))
            return "No Value";

        return FDic[id];
    }
}
