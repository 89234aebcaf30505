/*
 * Holds the persisted achievement statistics and the per-achievement flags. Init resets every
 * string-keyed counter to zero, using the car type, collectible prop and level tables, and
 * GetAchInfo hands out AchInfo entries on demand.
 */
using JsonFx.Json;
using System.Collections.Generic;

public class AchSaveData : SaveBase
{
	//车辆类型送完车子数量
	public Dictionary<string, int> DesCarDict;

	//收集的物品计数
	public Dictionary<string, int> GatPropDict;

	//使用物品计数
	public Dictionary<string, int> UsePropDict;

	//比赛胜利次数
	public int MatchCount;
	
	//超车数
	public int OverTakeCount;
	
	//漂移总距离
	public float DriftDis;

	//完成关卡的计数
	public Dictionary<string, int> FinishLevDict;

	//章节完成计数
	public Dictionary<string, int> ChapterDict;

    //内容
    public Dictionary<string, AchInfo> AchInfoDict;
	

	//初始化存档
	public override void Init()
	{
		base.Init();

		AchInfoDict = new Dictionary<string, AchInfo>();
		DesCarDict = new Dictionary<string, int>();
		// Needs CarConst.CarTypeDict to be filled by CarTypeManager.Init first; otherwise no car
		// counters exist.
		foreach (KeyValuePair<CarType, string> _item in CarConst.CarTypeDict)
		{
			DesCarDict.Add(_item.Key.ToString(), 0);
		}

		GatPropDict = new Dictionary<string, int>();
		foreach (PropCanGat _propCanGat in AchDefine.PropCanGatList)
		{
			GatPropDict.Add(_propCanGat.ToString(), 0);
		}

		FinishLevDict = new Dictionary<string, int>();
		ChapterDict = new Dictionary<string, int>();
		foreach (KeyValuePair<int, Level> _item in CsvTable<Level>.GetTable())
		{
			FinishLevDict.Add(_item.Value.ID.ToString(), 0);
			// Several levels share a chapter, so each chapter key is added only once.
			if (!ChapterDict.ContainsKey(_item.Value.Chapter.ToString()))
			{
				ChapterDict.Add(_item.Value.Chapter.ToString(), 0);
			}
		}

		UsePropDict = new Dictionary<string, int>()
		{
			{"-1", 0},
			{"1001001", 0},
			{"1001002", 0},
			{"1001003", 0},
		};

		MatchCount = 0;
		OverTakeCount = 0;
		DriftDis = 0;
        AchInfoDict = new Dictionary<string, AchInfo>();
	}

    /// <summary>
    /// Creates and stores an empty AchInfo for an unknown id, so callers never get null and the
    /// dictionary grows with every id queried.
    /// </summary>
    public AchInfo GetAchInfo(string pAchId)
    {
        AchInfo _value;
        if (!AchInfoDict.TryGetValue(pAchId, out _value))
        {
            _value = new AchInfo();
            AchInfoDict.Add(pAchId, _value);
        }
        return _value;
    }
}
