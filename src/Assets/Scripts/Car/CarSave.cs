/*
 * Persists car ownership, levels, max-level count and trial progress. Init starts a new save
 * owning, unlocking and selecting car 1. Changes to ownership or max levels refresh the
 * achievement dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

public class CarSave : UnlockAndSave<Own> {

	public int maxAchieves;
	public List<int> unlockedFuncs;

	public int trialStep;
	public int failTimesInRace;


	public override void Init ()
	{
		base.Init ();
		unlockedFuncs = new List<int>();
		unlock.Now(1);
		Own(1);
		selected = 1;
	}

	public override void Own (int id)
	{
		// Ids absent from the Car table are ignored. A car already owned is only logged.
		if(CsvTable<Car>.GetRow(id) == null) {
			return;
		}
		string key = id.ToString();
		if(owns.ContainsKey(key)) {
			Debug.Log("已经拥有了赛车" + key);
		} else {
			owns.Add(key , new Own(id , 1));
		}
		AchDispose.RefreshAchDict();
	}

	Own temp;
	/// <summary>
	/// Caches the last Own looked up. owns[key] throws if the car is not owned. isMax bumps
	/// maxAchieves.
	/// </summary>
	public void Record(int id , int lv , bool isMax) {
		if(temp == null || temp.id != id) {
			string key = id.ToString();
			temp = owns[key];
		}
		temp.id = id;
		temp.lv = lv;
		if(isMax) {
			maxAchieves ++;
			AchDispose.RefreshAchDict();
		}
	}

	public void RecordTrial(int trialStep , int failTimes) {
		this.trialStep = trialStep;
		failTimesInRace = failTimes;
	}
}
