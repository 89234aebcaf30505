/*
 * Holds one cached asset with its group number: either a Unity object or a text, depending on
 * which constructor was used. The other field stays null.
 */
using UnityEngine;

/// <summary>
/// 资源缓存
/// </summary>
public class CacheObject
{
    #region
    public CacheObject(UnityEngine.Object pObject,int pAssetGroup)
    {
        assetObject = pObject;    
        assetGroup = pAssetGroup;
    }
    public CacheObject(string pText, int pAssetGroup)
    {
        text = pText;
        assetGroup = pAssetGroup;
    }
    public int assetGroup;
    public UnityEngine.Object assetObject;
    public string text;
    #endregion
}
