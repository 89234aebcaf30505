/*
 * Runtime language selection backed by the MulLanguage CSV table, where each language is a string
 * property and ID is the key. LoadLanguages collects every property name except ID as the list of
 * available languages. LoadUsingLan picks the given language, or else the one stored under the
 * Language player pref, falling back to the first listed language when that is empty or unknown.
 * Setting language loads the table on first use and broadcasts OnLocalize through NGUI. Each
 * UILocalize then fetches its key's text and writes it to its label, an input's default text or a
 * sprite name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
public class Localization : MonoBehaviour
{
    private static string mLanguage = null;
    private static string[] mLanguages;
    private static Dictionary<int,MulLanguage> mDic;
    public static string language
    {
        get { return mLanguage; }
        // Only a changed value triggers a load and broadcast, so assigning the current language
        // does nothing.
        set { if (mLanguage != value) { mLanguage = value; LoadAndSelect(mLanguage); } }
    }
    
    static void LoadAndSelect(string usingLanguage)
    {
        if (mDic == null)
        {
            mDic = CsvTable<MulLanguage>.GetTable();
            if (mLanguages == null)
            {
                LoadLanguages();
            }
        }

        mLanguage = usingLanguage;
        
        UIRoot.Broadcast("OnLocalize");
    }
    
    public static string Get(int key)
    {
        if (mDic != null)
        {
            MulLanguage tmpLanModel = mDic[key];
            // The column is found by reflection, using the current language name as a property
            // name; a key missing from mDic makes the dictionary indexer throw.
            PropertyInfo pro = tmpLanModel.GetType().GetProperty(mLanguage);
            return pro.GetValue(tmpLanModel, null) as string;
        }
        
        // Returns null before any language has been set, and the UILocalize value setter ignores
        // null or empty text.
        return null;
    }
    
    public static void LoadUsingLan(string startLan) 
    {
        string loadLan = (string.IsNullOrEmpty(startLan)) ? PlayerPrefs.GetString("Language", string.Empty) : startLan;
        Debug.Log("startLan = " + startLan);
        if (mLanguages == null)
        {
            LoadLanguages();
        }
        
        if (string.IsNullOrEmpty(loadLan))
        {
            loadLan = mLanguages[0];
        }
        else
        {
            int index = 0;
            for (int i = 0; i < mLanguages.Length; i++)
            {
                if (loadLan == mLanguages[i])
                {
                    break;
                }
                
                index++;
            }
            
            // index reaches the array length only when the loop finished without a match.
            if (index >= mLanguages.Length)
            {
                loadLan = mLanguages[0];
            }
        }
        
        print("默认语言是:" + loadLan);
        language = loadLan;
    }
    
    static void LoadLanguages()
    {
        Type type = typeof(MulLanguage);
        PropertyInfo[] pros = type.GetProperties();
        // Sized for every property except the single ID property.
        int n_length = pros.Length - 1;//Don't include ID process
        mLanguages = new string[n_length];
        int n_index = 0;
        foreach (var item in pros)
        {
            if (item.Name != "ID")
            {
                mLanguages[n_index] = item.Name;
                n_index++;
            }
        }
    }
}

/// <summary>
/// Attach this script to any object and it will localize its UILabel or UISprite based on the Localization key.
/// </summary>

[RequireComponent(typeof(UIWidget))]
[AddComponentMenu("NGUI/UI/Localize")]
class UILocalize : MonoBehaviour
{
    public int key;
    bool mStarted = false;
    
    // Change the value at runtime
    public string value
    {
        set
        {
            if (!string.IsNullOrEmpty(value))
            {
                UIWidget widget = GetComponent<UIWidget>();
                UILabel lbl = widget as UILabel;
                UISprite sp = widget as UISprite;
                
                if (lbl != null)
                {
                    // If this is an input field, also set the default text
                    UIInput input = NGUITools.FindInParents<UIInput>(lbl.gameObject);
                    if (input != null && input.label == lbl)
                    {
                        input.defaultText = value;
                    }
                    else
                    {
                        // Label text goes through LanguageManager.GetText before display, while
                        // input default text and sprite names are used as given.
                        lbl.text = LanguageManager.Instance.GetText(value);
                    }
                }
                else if (sp != null)
                {
                    sp.spriteName = value;
                    sp.MakePixelPerfect();
                }
            }
        }
    }
    
    void Start()
    {
        mStarted = true;
        OnLocalize();
    }
    
    /// <summary>
    /// Runs at Start and again whenever Localization broadcasts OnLocalize.
    /// </summary>
    void OnLocalize() { Debug.Log("OnLocalize = " + key);value = Localization.Get(key); }
}
