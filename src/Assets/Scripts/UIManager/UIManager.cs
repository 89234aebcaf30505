/*
 * Singleton registry that loads UI prefabs from Resources and caches their UIBase components by
 * type name. LoadUI records a path under the last name of that path and loads it at once only when
 * it is to be shown; GetUIObject returns the cached UI or lazily loads a registered path hidden.
 * Init must run first, since it finds the UI root and creates the dictionaries.
 */
using UnityEngine;
using System.Collections.Generic;
public class UIManager : ManagerBase
{
    public static readonly UIManager Instance = new UIManager();
    private Transform m_UIRoot;
    private Transform m_UIContainer;
    public Dictionary<string, UIBase> m_UIDict;
    private List<LoadUIData> m_LoadUIDataList;
    private Dictionary<string, string> m_PathDict;
    /// <summary>
    /// Set in Init from the UIRoot's active height; both stay 0 if the root has no UIRoot
    /// component.
    /// </summary>
    public static int activeWidth;
    public static int activeHeight;
    public static T GetUI<T>() where T : UIBase
    {
        return Instance.GetUIObject<T>();
    }

    public override void Init()
    {
        m_UIRoot = GameObject.Find("UI Root").transform;
        m_UIContainer = m_UIRoot.FindChild("Camera");
        m_UIDict = new Dictionary<string, UIBase>();
        m_LoadUIDataList = new List<LoadUIData>();
        m_PathDict = new Dictionary<string, string>();
        UIRoot r = m_UIRoot.GetComponent<UIRoot>();
        if (r != null)
        {
            // Scales screen size to UI units: with activeHeight 720 on a 1920 by 1080 screen, temp
            // is 0.667, giving height 720 and width 1920 × 0.667 = 1280.
            float temp = (float)r.activeHeight / (float)Screen.height;
            activeHeight = Mathf.CeilToInt(Screen.height * temp);
            activeWidth = Mathf.CeilToInt(Screen.width * temp);
        }
    }

    public void LoadUI(string pUIPath, bool pShow)
    {
        m_LoadUIDataList.Add(new LoadUIData(pUIPath, pShow));
        string key = ToolDispose.GetLastName(pUIPath);
        // The key must match the UI class's type name for the lazy load in GetUIObject to find
        // this path.
        m_PathDict[key] = pUIPath;
        if(pShow)
        {
            DoLoadUI(pUIPath, true);
        }
    }

    public void StartLoadAllUI()
    {
        UIDispose.LoadAllUI();
    }

    public UIBase DoLoadUI(string pUIPath,bool pShow)
    {
        Object ResObj=Resources.Load(pUIPath);
        if(ResObj==null)
        {
			return null;
		}

        GameObject go=Object.Instantiate(ResObj) as GameObject;
        if(go==null)
        {
			return null;
		}
		go.transform.parent=m_UIContainer;
        Vector3 temp = go.transform.localScale * m_UIRoot.localScale.x;
        Vector3 t = go.transform.localPosition * m_UIRoot.localScale.x;
        go.transform.localScale = temp;
        go.transform.localPosition = t;
		UIBase cls=go.GetComponent<UIBase>();
		if(cls!=null)
        {
            cls.OnLoad();
        }
        
		if(cls!=null){
			if(pShow==false){
				cls.Hide();
			}
			else{
				cls.Show();
			}
		}
		if(cls!=null){
			m_UIDict[cls.GetType().ToString()]=cls;
		}
		return cls;
    }

    public T GetUIObject<T>() where T : UIBase
    {
        string uiName = typeof(T).ToString();
        UIBase tmpUI=GetUIObject(uiName);
		if(tmpUI==null){
			return null;
		}

		return tmpUI as T;
    }

    public static UIBase GetUIObject(string uiName)
    {
		UIBase uiBase = null;
		if (!Instance.m_UIDict.TryGetValue(uiName, out uiBase))
		{
			string path = string.Empty;
			if (Instance.m_PathDict.TryGetValue(uiName, out path))
			{
				uiBase = Instance.DoLoadUI(path, false);
			}
		}

		return uiBase;
    }
}
