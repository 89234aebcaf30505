/*
 * Holds one mission's data from the Mission CSV table. Init fills it from the row with the given
 * id, parsing the unlock condition and the reward list from text. AddMissionToDict registers an
 * instance in MissionManager.MissionDict under this mission's id. Subclasses can override
 * SetAchPro and ClearData, which do nothing here.
 */
using System.Collections.Generic;

/// <summary>
/// 任务基类
/// </summary>
public class MissionBase
{
    public MissionBase() { }

    /// <summary>
    /// 任务Id
    /// </summary>
    public int MissionId
    {
        get;
        private set;
    }

	/// <summary>
	/// 任务类型
	/// </summary>
	public int Type
	{
		get;
		private set;
	}

	/// <summary>
	/// 任务说明
	/// </summary>
	public string MissionDes
	{
		get;
		private set;
	}

	/// <summary>
	/// 解锁条件
	/// </summary>
	public int Condition
	{
		get;
		set;
	}

    /// <summary>
    /// Set only when the condition text contains a colon; otherwise it keeps its previous value, 0
    /// on a new instance.
    /// </summary>
    public int ConitionId
    {
        get;
        set;
    }

    /// <summary>
    /// 任务进度
    /// </summary>
    public int Progress
    {
        // Init does not change Progress.
        get;
        set;
    }

    /// <summary>
    /// 任务奖励列表
    /// </summary>
    public List<AchReward> RewardList
    {
        get;
        private set;
    }

    /// <summary>
    /// 从配置表中初始化任务数据
    /// </summary>
    /// <param name="pMissionId"></param>
    public void Init(int pMissionId)
    {
        //填充id
        MissionId = pMissionId;

        Type = CsvTable<Mission>.GetRow(pMissionId).Type;

        MissionDes = CsvTable<Mission>.GetRow(pMissionId).Des;

        string condition=CsvTable<Mission>.GetRow(pMissionId).Condition;
        if (string.IsNullOrEmpty(condition))
        {
            UnityEngine.Debug.Log("Condition is null!");
            condition = "0";
        }
        // "5:3" gives ConitionId 5 and Condition 3; "7" gives Condition 7; an empty condition
        // becomes "0". Parts after a second colon are ignored, and int.Parse throws on non-numeric
        // text.
        string[] con = condition.Split(':');
        if (con.Length != 1)
        {
            ConitionId = int.Parse(con[0]);
            Condition = int.Parse(con[1]);
        }
        else
        {
            Condition = int.Parse(con[0]);
        }

        // Created before the reward check, so RewardList is an empty list, not null, when no
        // rewards are configured.
        RewardList = new List<AchReward>();

        string reward=CsvTable<Mission>.GetRow(pMissionId).Reward;        
        if (string.IsNullOrEmpty(reward))
        {
            UnityEngine.Debug.Log("Reward is Empty!");
            return;
        }
        string[] rewards = reward.Split(';');
        for (int i = 0; i < rewards.Length; i++)
        {
            string[] pair = rewards[i].Split(':');
            // Parsing stops at the first piece that is not exactly id:count and keeps the earlier
            // rewards: "1:100;2:5;" adds two rewards and stops at the empty last piece.
            if (pair.Length != 2)
                return;
            AchReward r = new AchReward(int.Parse(pair[0]),int.Parse(pair[1]));
            RewardList.Add(r);
        }
    }

    /// <summary>
    /// 添加到任务字典
    /// </summary>
    /// <param name="pMissionBase">任务实例</param>
    public void AddMissionToDict(MissionBase pMissionBase)
    {
        // An id already in the dictionary is left alone, so the first instance registered under it
        // stays.
        if (!MissionManager.Instance.MissionDict.ContainsKey(MissionId))
        {
            MissionManager.Instance.MissionDict.Add(MissionId, pMissionBase);
        }
    }

    public virtual void SetAchPro()
    { }


    public virtual void ClearData()
    {}
}
