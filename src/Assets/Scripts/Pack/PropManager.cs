using UnityEngine;
using System.Collections.Generic;

public class PropManager
{
    #region m_PropList道具集
    public static List<PropInfo> PropList;
    #endregion

    /// <summary>
    /// 是否配置道具
    /// </summary>
    /// <returns><c>true</c>, if exist prop was ised, <c>false</c> otherwise.</returns>
    /// <param name="pPropId">P property identifier.</param>
    public static bool IsExistProp(int pPropId)
    {
        bool isPropId;
        if (CsvTable<Prop>.GetTable().ContainsKey(pPropId))
        {
            isPropId = true;
        }
        else
        {
            isPropId = false;
        }
        return isPropId;
    }

    /// <summary>
    /// 是否为可使用道具
    /// </summary>
    /// <returns><c>true</c>, if prop was used, <c>false</c> otherwise.</returns>
    /// <param name="pPropId">P prop identifier.</param>
    public static bool IsUseProp(int pPropId)
    {
        bool isUse;
        // A Max of 0 marks a prop that can't be used.
        if (CsvTable<Prop>.GetRow(pPropId).Max == 0)
        {
            isUse = false;
        }
        else
        {
            isUse = true;
        }
        return isUse;
    }

    /// <summary>
    /// 使用道具
    /// </summary>
    /// <param name="pPropId">P prop identifier.</param>
    public static void UseProp(int pPropId)
    {
        ComPropType handleType = (ComPropType)CsvTable<Prop>.GetRow(pPropId).HandleType;
        switch (handleType)
        {
            // 可获得的道具----原配置为石头炸弹
            case ComPropType.StartProp:
                MissileFire.Instance.FireMissile(10001);
                AchDispose.UseProp(pPropId, 1);
                break;
            // 配置buff的道具----原配置为L板和石头炸弹
            default:
                // For buff props, Value is the buff id.
                int value = int.Parse(CsvTable<Prop>.GetRow(pPropId).Value);
                if (value == 4)
                {
                    // Buff 4 is skipped while Sprint.isTransform is set, and no use is counted for
                    // achievements.
                    if (Sprint.isTransform)
                        return;
                }
                BuffManager.Instance.UseBuff(value);
                AchDispose.UseProp(pPropId, 1);
                break;
        }
    }

    /// <summary>
    /// 获取道具包
    /// </summary>
    /// <param name="pPropId">P property identifier.</param>
    public static List<PropInfo> GetPack(int pPropId)
    {
        // Returns null for ids missing from the Prop table. PropList is replaced with an empty
        // list; the returned list comes from the new PackProp.
        if (IsExistProp(pPropId))
        {
            PropList = new List<PropInfo>();
            PackProp prop = new PackProp(pPropId);
            return prop.GetProp();
        }
        return null;
    }
}
