/*
 * Builds a map from each row's Chinese text to its English or HK column in the MulLanguage table,
 * chosen by Config.LanguageType, and translates strings through it. Init must run before GetText.
 * Until then, or for any other language type, the map is null or empty and GetText hands back its
 * input normalized. Both log helpers print only while isShowLog is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class LanguageManager
{
    private Dictionary<string, string> dic;

    // 是否显示log
    private bool isShowLog = false;

    public LanguageManager() { }

    // 实例化 LanguageManager
    public static readonly LanguageManager Instance = new LanguageManager();

    // 初始化
    public void Init()
    {
        dic = new Dictionary<string, string>();
        Dictionary<int, MulLanguage> csv = CsvTable<MulLanguage>.GetTable();

        if (Config.LanguageType == "EN")
        {
            foreach (KeyValuePair<int, MulLanguage> value in csv)
            {

                // When two rows share the same CH text, the first row's translation is kept and
                // later ones are only logged.
                if (!dic.ContainsKey(value.Value.CH))
                {
                    dic.Add(value.Value.CH, value.Value.EN);
                }
                else
                {
                    DebugLogErr("Diactional has " + value.Value.CH);
                }
            }
        }
        else if(Config.LanguageType == "HK")
        {
            foreach (KeyValuePair<int, MulLanguage> value in csv)
            {

                if (!dic.ContainsKey(value.Value.CH))
                {
                    dic.Add(value.Value.CH, value.Value.HK);
                }
                else
                {
                    DebugLogErr("Diactional has " + value.Value.CH);
                }
            }
        }
    }

    // 获取语言包文字
    public string GetText(string text)
    {
        DebugLog("GetText = " + text);
        // The fallback result is the Unicode-normalized input, and null or empty text passes
        // through as it is.
        string result = string.IsNullOrEmpty(text) ? text : text.Normalize();

        // Without a loaded map the caller gets the normalized text back and no lookup happens.
        if (string.IsNullOrEmpty(text) || dic == null || dic.Count <= 0)
        {
            return result;
        }

        if (dic.ContainsKey(text))
        {
            result = dic[result];
            DebugLog("result = " + result);
        }
        else
        {
            // An untranslated string comes back as the normalized input rather than failing.
            DebugLogErr("Error = " + result);
        }

        return result;
    }


    private void DebugLog(string text)
    {
        if (isShowLog)
        {
            Debug.Log(text);
        }
    }

    private void DebugLogErr(string text)
    {
        if (isShowLog)
        {
            Debug.LogError(text);
        }
    }
}
