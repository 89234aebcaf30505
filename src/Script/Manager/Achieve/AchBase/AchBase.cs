using System.Collections.Generic;

/// <summary>
/// 成就: 配置来自Achieve表,进度来自存档
/// </summary>
public class AchBase
{
    private AchType m_Type;

    // 条件对象: 车类型/道具类型/道具Id/章节, -1为全部
    private int m_ConditionId;

    /// <summary>
    /// 成就说明
    /// </summary>
    public string AchDes { get; private set; }

    /// <summary>
    /// 说明中{x}的值
    /// </summary>
    public string DesCondition { get; private set; }

    /// <summary>
    /// 完成条件
    /// </summary>
    public float Condition { get; private set; }

    /// <summary>
    /// 成就进度
    /// </summary>
    public float Progress { get; private set; }

    /// <summary>
    /// 成就奖励列表
    /// </summary>
    public List<AchReward> RewardList { get; private set; }

    /// <summary>
    /// 从配置表中初始化成就数据
    /// Condition: "数量" 或 "条件对象:数量"
    /// Reward: "道具Id:数量;道具Id:数量"
    /// </summary>
    public AchBase(AchType pType, int pAchId)
    {
        m_Type = pType;

        Achieve row = CsvTable<Achieve>.GetRow(pAchId);
        AchDes = row.Des;
        DesCondition = row.DesCondition;

        m_ConditionId = -1;
        string[] con = row.Condition.Split(':');
        if (con.Length != 1)
        {
            m_ConditionId = int.Parse(con[0]);
            Condition = float.Parse(con[1]);
        }
        else
        {
            Condition = float.Parse(con[0]);
        }

        RewardList = new List<AchReward>();
        if (string.IsNullOrEmpty(row.Reward))
        {
            return;
        }
        string[] rewards = row.Reward.Split(';');
        for (int i = 0; i < rewards.Length; i++)
        {
            string[] reward = rewards[i].Split(':');
            if (reward.Length != 2)
            {
                continue;
            }
            RewardList.Add(new AchReward(int.Parse(reward[0]), int.Parse(reward[1])));
        }
    }

    /// <summary>
    /// 从存档刷新成就进度
    /// </summary>
    public void SetAchPro()
    {
        AchSaveData data = Save.GetAchSaveData();
        switch (m_Type)
        {
            case AchType.DestroyCar:
                Progress = GetCount(data.DesCarDict, ((CarType)m_ConditionId).ToString());
                break;
            case AchType.PropGat:
                Progress = GetGatCount(data);
                break;
            case AchType.PropUse:
                Progress = GetCount(data.UsePropDict, m_ConditionId.ToString());
                break;
            case AchType.OverTake:
                Progress = data.OverTakeCount;
                break;
            case AchType.Drift:
                Progress = data.DriftDis;
                break;
            case AchType.Cup:
                Progress = Save.GetPackData().cups;
                break;
            case AchType.CompleteMatch:
                Progress = data.MatchCount;
                break;
            case AchType.CompleteGK:
                Progress = GetFinishLevCount(data);
                break;
            case AchType.Car:
                Progress = Save.GetCarData().owns.Count;
                break;
            case AchType.Girl:
                Progress = Save.GetGirlData().ownCount;
                break;
            case AchType.Carlev:
                Progress = Save.GetCarData().maxAchieves;
                break;
            case AchType.GirlLev:
                Progress = Save.GetGirlData().maxAchieves;
                break;
        }
    }

    private int GetCount(Dictionary<string, int> pDict, string pKey)
    {
        int count = 0;
        pDict.TryGetValue(pKey, out count);
        return count;
    }

    // 收集数: 某一类道具, AllCoin为所有金币
    private int GetGatCount(AchSaveData pData)
    {
        PropCanGat type = (PropCanGat)m_ConditionId;
        if (type != PropCanGat.AllCoin)
        {
            return GetCount(pData.GatPropDict, type.ToString());
        }
        return GetCount(pData.GatPropDict, PropCanGat.SmallCoin.ToString())
            + GetCount(pData.GatPropDict, PropCanGat.BigCoin.ToString())
            + GetCount(pData.GatPropDict, PropCanGat.PileCoin.ToString());
    }

    // 完成的关卡数: 某一章节或全部
    private int GetFinishLevCount(AchSaveData pData)
    {
        if (m_ConditionId != -1)
        {
            return GetCount(pData.ChapterDict, m_ConditionId.ToString());
        }
        int count = 0;
        foreach (KeyValuePair<string, int> item in pData.FinishLevDict)
        {
            count += item.Value;
        }
        return count;
    }
}
