/*
 * Records gameplay statistics into the achievement save data and passes each event on to
 * MissionDispose. It also derives achievement state from those statistics: RefreshAchDict marks
 * achievements finished once progress reaches their condition, the counting methods and IsShowUI
 * read the saved AchInfo flags, and SetAllAchInVec rebuilds the slot order that the list UI
 * scrolls through. Every method reads through Save.GetAchSaveData(), so the save data must exist
 * before any call.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchDispose
{
	//修改数据
	public static void DesCar(CarType pType, int pCount)
	{    
		if (!Save.GetAchSaveData().DesCarDict.ContainsKey(pType.ToString()))
		{
            Save.GetAchSaveData().DesCarDict[pType.ToString()] = pCount;
            Save.GetAchSaveData().DesCarDict[CarType.AllCar.ToString()] += pCount;
		}
		else
		{
            Save.GetAchSaveData().DesCarDict[pType.ToString()] += pCount;
            Save.GetAchSaveData().DesCarDict[CarType.AllCar.ToString()] += pCount;
		}

		MissionDispose.DesCar(pType, pCount);
	}

	//统计道具收集
	public static void GatProp(PropCanGat pType, int pCount)
	{
		if (Save.GetAchSaveData().GatPropDict.ContainsKey(pType.ToString()))
		{
            Save.GetAchSaveData().GatPropDict[pType.ToString()] += pCount;
		}
		
		MissionDispose.GatProp(pType, pCount);
	}

	//道具使用记录
	public static void UseProp(int pId, int pCount)
	{
		if (Save.GetAchSaveData().UsePropDict.ContainsKey(pId.ToString()))
		{
            Save.GetAchSaveData().UsePropDict[pId.ToString()] += pCount;
            Save.GetAchSaveData().UsePropDict["-1"] += pCount;
		}
		
		MissionDispose.UseProp(pId, pCount);
	}

	//记录赛车胜利统计
	public static void AchMatch()
	{
        Save.GetAchSaveData().MatchCount++;

		MissionDispose.WinMatch();
	}

	//记录超车数统计
	public static void OverTake(int pCount)
	{
        Save.GetAchSaveData().OverTakeCount++;

		MissionDispose.OverTake(pCount);
	}

	//记录漂移总距离统计
	public static void DriftDis(float pDis)
	{
        Save.GetAchSaveData().DriftDis += pDis;
		
		MissionDispose.DriftDis(pDis);
	}

	//刷新关卡胜利统计
	public static void RefreshMacthAch(int pId, GKType pGKType)
	{
		int _value = Save.GetAchSaveData().FinishLevDict[pId.ToString()];
		if (_value != 1)
		{
            int _chapter = CsvTable<Level>.GetRow(pId).Chapter;
            Save.GetAchSaveData().ChapterDict[_chapter.ToString()]++;
            Save.GetAchSaveData().FinishLevDict[pId.ToString()] = 1;
		}
		MissionDispose.FinishMatch(pGKType);
	}

	//刷新成就完成度的数据
	public static void RefreshAchDict()
	{
		foreach (KeyValuePair<int, AchBase> _item in AchManager.AchDict)
		{
			_item.Value.SetAchPro();
			if (_item.Value.Progress >= _item.Value.Condition)
			{
                AchInfo _achInfo = Save.GetAchSaveData().GetAchInfo(_item.Key.ToString());
				if (!_achInfo.IsFinished)
				{
                    Save.GetAchSaveData().AchInfoDict[_item.Key.ToString()].IsFinished = true;
				}
			}
		}
	}

	//出现成就UI
	public static void ShowAchUI()
	{
		if (!StoryManager.CanOpenAchieve())
		{
			return;
		}
		if (IsShowUI())
		{
			UIManager.GetUI<UIMain>().ShowAchieve();
			GameObject _obj = ToolDispose.GetChild(UIManager.GetUI<AchUIMgr>().transform, "Scroll View").gameObject;
			if (!_obj)
			{
				Debug.Log("UI not found");
				return;
			}
			AchMove _achMove = _obj.GetComponent<AchMove>();
			if (!_achMove)
			{
				Debug.Log("AchMove not found");
			}
		}
	}

	//判断是否要显示UI
	public static bool IsShowUI()
	{
		bool _show = true;
		foreach (KeyValuePair<int, AchBase> _item in AchManager.AchDict)
		{
            AchInfo _achInfo = Save.GetAchSaveData().GetAchInfo(_item.Key.ToString());
			if (_achInfo.IsFinished && !_achInfo.IsGeted)
			{
				if (_achInfo.IsShowed)
				{
					_show = false;
				}
				else
				{
					_show = true;
					break;
				}
			}
			else
			{
				_show = false;
			}
		}
		return _show;
	}

	// 记录完成成就的数目
	public static int GetFinishAchCount()
	{
		int _count = 0;
		foreach (KeyValuePair<int, AchBase> _item in AchManager.AchDict)
		{
            AchInfo _achInfo = Save.GetAchSaveData().GetAchInfo(_item.Key.ToString());
			if (_achInfo.IsFinished)
			{
				_count++;
			}
		}
		return _count;
	}

	// 记录未领奖励的成就数目
	public static int GetRewardAchCount()
	{
		int _count = 0;
		foreach (KeyValuePair<int, AchBase> _item in AchManager.AchDict)
		{
            AchInfo _achInfo = Save.GetAchSaveData().GetAchInfo(_item.Key.ToString());
			if (_achInfo.IsFinished && !_achInfo.IsGeted)
			{
				_count++;
			}
		}
		return _count;
	}

	// 设置成就在vector中的位置
	public static void SetAllAchInVec()
	{
		AchManager.GetAchList.Clear();
		AchManager.NormalAchList.Clear();
        foreach (KeyValuePair<int, AchBase> _item in AchManager.AchDict)
		{
            AchInfo _info = Save.GetAchSaveData().GetAchInfo(_item.Key.ToString());
			if (_info.IsFinished && !_info.IsGeted)
			{
				AchManager.GetAchList.Add(_item.Key);
			}
			else
			{
				AchManager.NormalAchList.Add(_item.Key);
			}
		}
		int _count = 1;
		for (int i = 0; i < AchManager.GetAchList.Count; i++)
		{
			AchManager.VecToAchDict[_count] = AchManager.GetAchList[i];
			_count++;
		}
		for (int i = 0; i < AchManager.NormalAchList.Count; i++)
		{
			AchManager.VecToAchDict[_count] = AchManager.NormalAchList[i];
			_count++;
		}
	}
}
