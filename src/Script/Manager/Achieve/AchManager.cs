/*
 * Builds the achievements from the Achieve CSV table at Init and keeps the shared static
 * collections that AchDispose and the UI read.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AchManager : ManagerBase
{
	public static readonly AchManager Instance = new AchManager();

	#region 成就管理

	public static Dictionary<int, AchBase> AchDict = new Dictionary<int, AchBase>();
	public static Dictionary<int, int> VecToAchDict = new Dictionary<int, int>();
    public static List<int> GetAchList = new List<int>();
    public static List<int> NormalAchList = new List<int>();
    private int m_LevelCount;
    public int LevCount { get { return m_LevelCount; } }

	public override void Init()
	{
		base.Init();
		foreach (KeyValuePair<int, Achieve> _item in CsvTable<Achieve>.GetTable())
		{
			AchFactory.CreateAch((AchType)_item.Value.Type, _item.Value.ID);
			// Seeds an identity slot-to-id mapping that stays in place until
			// AchDispose.SetAllAchInVec reorders it.
			VecToAchDict.Add(_item.Value.ID, _item.Value.ID);
		}
	}
	#endregion
}
