using UnityEngine;

/// <summary>
/// PropBirth clears show after activating the object, so each object is attached only once.
/// </summary>
public class FxObjInfo
{
    /// <summary>
    /// Compared against the cumulative road length kept in PropBirth.
    /// </summary>
    public int roadLen;
    /// <summary>
    /// 是否显示
    /// </summary>
    public bool show;
}
