/*
 * Stores owned girls and their unlock states, with girl 1001 unlocked at Init; owning a new girl
 * or recording a max result refreshes the achievement table.
 */
using UnityEngine;

public class GirlSave : UnlockAndSave<OwnGirl>
{
	public int ownCount
	{
		get
		{
			return owns.Count;
		}
	}
	public int maxAchieves;
	public override void Init()
	{
		base.Init();
		unlock.Now(1001);
	}
	public override void Own(int id)
	{
		if (CsvTable<Girl>.GetRow(id) == null)
		{
			return;
		}
		string key = id.ToString();
		if (owns.ContainsKey(key))
		{
			Debug.Log("已经拥有了女郎" + key);
			return;
		}
		OwnGirl g = new OwnGirl(id, 1);
		owns.Add(key, g);
		AchDispose.RefreshAchDict();
	}

	public void Record(int id, int lv, int[] ps, bool isMax)
	{
		string key = id.ToString();
		// The id must already be owned, since the dictionary indexer throws on a missing key.
		owns[key].Update(ref lv, ref ps);
		if (isMax)
		{
			maxAchieves += 1;
			AchDispose.RefreshAchDict();
		}
	}
}
