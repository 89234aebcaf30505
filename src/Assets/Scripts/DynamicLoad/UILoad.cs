/*
 * Spreads UI work over frames on one helper component that is added to the main camera on first
 * use. One task polls the loading screen every 0.3 seconds until it reports that it is done. The
 * other creates scene elements one per frame under a given parent. AfterLoadUI finishes the
 * startup UI sequence: it registers the UIChange screens, opens Start, notifies Main and starts
 * the bulletin loader.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 异步加载UI
/// </summary>
public class UILoad : MonoBehaviour
{
    List<LoadUIData> m_LoadUIDataList;

    List<SceneElement> m_SceneElementList;

    Transform m_Parent = null;

    #region 单例
    static UILoad m_Instance = null;
    static UILoad GetInstance()
    {
        if (m_Instance == null)
        {
            // The component is attached to Camera.main on first use, so a main camera must exist
            // before any static entry point here runs.
            m_Instance = UnityEngine.Camera.main.gameObject.AddComponent<UILoad>();
        }
        return m_Instance;
    }
    #endregion

    /// <summary>
    /// 当前实际的进度
    /// </summary>
    public static void StartRefreshLoading()
    {
        GetInstance().StartCoroutine("DoRefreshLoading");
    }

    System.Collections.IEnumerator DoRefreshLoading()
    {
        UILoading _uiLoading = UIManager.GetUI<UILoading>();
        // Polling continues while RefreshLoading returns true, and the first false return ends the
        // coroutine.
        while (_uiLoading.RefreshLoading(null))
        {
            yield return new WaitForSeconds(0.3f);
        }
    }

    public static void AfterLoadUI()
    {
        UIChange.RegistUI();
        UIChange.instance.ChangeTo("Start");

        Main.FinisLoadUI();

        BulletinLoader.Instance.Begin();

        m_Instance.enabled = false;
    }

    /// <summary>
    /// 加载场景物件
    /// </summary>
    /// <param name="pSceneElementList"></param>
    public static void LoadSceneItem(List<SceneElement> pSceneElementList, Transform pParent)
    {
        // The list and parent are held in fields for the coroutine, so a second call made before
        // the first finishes replaces them.
        GetInstance().m_Parent = pParent;
        GetInstance().m_SceneElementList = pSceneElementList;
        GetInstance().StartCoroutine("DoLoadSceneItem");
    }

    /// <summary>
    /// 加载场景物件
    /// </summary>
    System.Collections.IEnumerator DoLoadSceneItem()
    {
        SceneObject _sceneObj = SceneManager.GetCurSceneObj();
        if (_sceneObj != null && m_SceneElementList != null)
        {
            for (int i = 0; i < m_SceneElementList.Count; ++i)
            {
                _sceneObj.CreateOneElement(m_SceneElementList[i], m_Parent);
                // Yielding 0 waits one frame, so a list of 30 elements takes 30 frames to build.
                yield return 0;
            }
        }
        m_Parent = null;
        m_SceneElementList = null;
        _sceneObj.FinishOneLoadAsset();
    }
}

public class LoadUIData
{
    public string uiPath;
    public bool inShow;
    public LoadUIData(string pPath, bool pInShow)
    {
        uiPath = pPath;
        inShow = pInShow;
    }
}
