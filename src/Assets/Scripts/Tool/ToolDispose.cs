using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 通用工具: 查找子物体,路径名,震动
/// </summary>
public static class ToolDispose
{
    /// <summary>
    /// 按名字查找子物体(各层子物体都找)
    /// </summary>
    public static Transform GetChild(this Transform pParent, string pName)
    {
        Transform child = SearchChild(pParent, pName, false);
        if (child == null)
        {
            // 没找到时按一级子物体的名字取
            child = pParent.Find(pName);
        }
        return child;
    }

    /// <summary>
    /// 查找名字中含有pName的子物体(各层子物体都找)
    /// </summary>
    public static Transform GetFuzzyChild(Transform pParent, string pName)
    {
        Transform child = SearchChild(pParent, pName, true);
        if (child == null)
        {
            child = pParent.Find(pName);
        }
        return child;
    }

    /// <summary>
    /// 查找所有名字为pName的子物体,放入pList
    /// </summary>
    public static void GetChilds(Transform pParent, string pName, ref List<Transform> pList)
    {
        foreach (Transform child in pParent)
        {
            if (child.name == pName)
            {
                pList.Add(child);
            }
            GetChilds(child, pName, ref pList);
        }
    }

    /// <summary>
    /// 沿第一个子物体往下取第pLevel层
    /// </summary>
    public static GameObject FirstChildLevel(GameObject pObj, int pLevel)
    {
        Transform trans = pObj.transform;
        for (int i = 0; i < pLevel; i++)
        {
            trans = trans.GetChild(0);
        }
        return trans.gameObject;
    }

    /// <summary>
    /// 取路径最后一段的名字: "UI/Car/UICarIntro" -> "UICarIntro"
    /// </summary>
    public static string GetLastName(string pPath)
    {
        int index = pPath.LastIndexOf('/');
        return pPath.Substring(index + 1);
    }

    /// <summary>
    /// 手机震动
    /// </summary>
    public static void Vibrate(bool pIsVibrate)
    {
        if (pIsVibrate)
        {
            Debug.Log("Vibrate");
        }
    }

    // 先找本层,再找下一层
    private static Transform SearchChild(Transform pParent, string pName, bool pFuzzy)
    {
        foreach (Transform child in pParent)
        {
            if (pFuzzy ? child.name.Contains(pName) : child.name == pName)
            {
                return child;
            }
        }
        foreach (Transform child in pParent)
        {
            Transform found = SearchChild(child, pName, pFuzzy);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }
}
