/*
 * Keeps one in-memory object per save category and stores each one as a JSON string in
 * PlayerPrefs. Init loads every category under its type name. When nothing is stored, it falls
 * back to a fresh object whose Init supplies the defaults. The static getters hand out those
 * shared instances, so callers change them in place. SaveData writes all of them back and flushes
 * PlayerPrefs. ClearData wipes PlayerPrefs, rebuilds every category from its defaults and deletes
 * a separate XML file.
 */
using System.IO;
using UnityEngine;

public class SaveTest : SaveBase
{
    public int Count;
    public string Name;
    public float Progrees;
    public System.Collections.Generic.List<string> DesList;
    public System.Collections.Generic.Dictionary<string, string> DesDict;
}

public class SaveBase
{
    /// <summary>
    /// Hook for default values. GetObject calls it only on objects created because no stored JSON
    /// exists, never on deserialised ones.
    /// </summary>
    public virtual void Init()
    {
    }
}


public class Save : ManagerBase
{
    /// <summary>
    /// The single shared instance that every getter reads. Its fields stay null until Init has run.
    /// </summary>
    public static readonly Save Instance = new Save();

    public static void SaveData()
    {
        Instance.DoSave();
    }

    public static void ClearData()
    {
        PlayerPrefs.DeleteAll();
        // PlayerPrefs is emptied first, so every GetObject call in Init finds no JSON and each
        // category is replaced by a freshly initialised object. Calling Init before DeleteAll
        // would reload the old data.
        Instance.Init();
        // File.Delete does not throw when the file is absent, so this also runs on a fresh
        // install.
        System.IO.File.Delete(Application.persistentDataPath + "/GongGao.xml");
    }


    private SaveTest m_SaveTest;

    public static SaveTest GetSaveTest()
    {
        return Instance.m_SaveTest;
    }
    /**************道具数据************/
    private PackData m_PackData;

    public static PackData GetPackData()
    {
        return Instance.m_PackData;
    }

    //-----------关卡数据

    private GKData m_GKData;

    public static GKData GetGKData()
    {
        return Instance.m_GKData;
    }

    
    //---------------战车数据
    private CarSave m_CarData;
    public static CarSave GetCarData()
    {
        return Instance.m_CarData;
    }

    //---------------美女数据
	private GirlSave m_girlData;
    public static GirlSave GetGirlData()
    {
        return Instance.m_girlData;
    }
	
	 //---------------成就话数据
    private AchSaveData m_AchSaveData;
    public static AchSaveData GetAchSaveData()
    {
        return Instance.m_AchSaveData;
    }
	//----------------商店数据
	private StoreSave m_storeData;
	 public static StoreSave GetStoreData()
    {
        return Instance.m_storeData;
    }

    //----------------每日登录数据
    private LoginSave m_loginData;
    public static LoginSave GetLoginData()
    {
        return Instance.m_loginData;
    }

    //------------------故事数据
    private StorySave m_StorySave;
    public static StorySave GetStoryData()
    {
        return Instance.m_StorySave;
    }

    //------------------章节对话
    private ChapterSave m_chapterSave;
    public static ChapterSave GetChapterData()
    {
        return Instance.m_chapterSave;
    }
    //------------------公告数据
    public static Settings GetSettingsData()
    {
        return Instance.m_Settings;
    }
    private Settings m_Settings;

    //--------------------礼包
    public static GiftBagData GetGiftBagData()
    {
        return Instance.m_GiftBagData;
    }
    private GiftBagData m_GiftBagData;
    //---------------------每日任务
    public static MissionData GetMissionData() 
    {
        return Instance.m_MissionData;
    }
    private MissionData m_MissionData;



    public override void Init()
    {
        base.Init();
        // Each category loads on its own. The new object passed in is used, and gets Init called
        // on it, only when nothing is stored under that type name.
        m_SaveTest = GetObject<SaveTest>(new SaveTest());
        m_PackData = GetObject<PackData>(new PackData());
        m_GKData = GetObject<GKData>(new GKData());
        m_CarData = GetObject<CarSave>(new CarSave());
        m_girlData = GetObject<GirlSave>(new GirlSave());
        m_AchSaveData = GetObject<AchSaveData>(new AchSaveData());
        m_storeData =GetObject<StoreSave>(new StoreSave());
        m_loginData = GetObject<LoginSave>(new LoginSave());
        m_StorySave = GetObject<StorySave>(new StorySave());
        m_chapterSave = GetObject<ChapterSave>(new ChapterSave());
        m_Settings = GetObject<Settings>(new Settings());
        m_GiftBagData = GetObject<GiftBagData>(new GiftBagData());
        m_MissionData = GetObject<MissionData>(new MissionData());
    }

    private void DoSave()
    {
        // Writes every category with SetString, then PlayerPrefs.Save flushes them all to disk in
        // one step.
        SaveTo(m_SaveTest);
        SaveTo(m_PackData);
        SaveTo(m_GKData);
        SaveTo(m_CarData);
		SaveTo(m_girlData);
		SaveTo(m_AchSaveData);
        SaveTo(m_StorySave);
        SaveTo(m_loginData);
        SaveTo(m_chapterSave);
        SaveTo(m_storeData);
        SaveTo(m_Settings);
        SaveTo(m_GiftBagData);
        SaveTo(m_MissionData);
        PlayerPrefs.Save();
		

    }

    private T GetObject<T>(SaveBase pNewObject) where T : SaveBase
    {
        // The key is the simple type name, for example "GKData" for GKData. Missing or empty JSON
        // is treated as first use.
        string json = PlayerPrefs.GetString(typeof(T).Name);
        if (string.IsNullOrEmpty(json))
        {
            pNewObject.Init();
            // This cast holds because each call site passes a new instance of the same T.
            return (T)pNewObject;
        }

        return JsonManager.StringToObject<T>(json);
    }

    private void SaveTo(System.Object pSaveData)
    {
        // A category that is still null is skipped rather than written.
        if (pSaveData == null)
        {
            return;
        }
        // The key comes from ToString, which for a type without an override is its full type name.
        // GetObject reads with typeof(T).Name, so stored data is found again only while these two
        // strings match.
        string key = pSaveData.ToString();
        string value = JsonManager.ObjectToString<System.Object>(pSaveData);
        PlayerPrefs.SetString(key, value);
    }
}
