/*
 * A singleton that decides when to offer a trial car after race failures. Trial rows load lazily,
 * sorted by trigger count, and resume from the saved step and fail count. OnFail ignores elude and
 * gather levels. When the count reaches the current row's threshold, it fills the popup data,
 * advances the step and saves. isPoped reports one Popup call, then resets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CarTrialControl
{
	private List<TrialCar> trials;

	private bool isCached;

	private int index, failTimes;

	private static CarTrialControl m_instance = new CarTrialControl();

	public static CarTrialControl instance { get { return m_instance; } }

	public TrialPopupData data { get; private set; }

	public bool isEnabled
	{
		get
		{
			Cached();
			return index < trials.Count;
		}
	}

	private bool poped;

	public bool isPoped
	{
		get
		{
			if (poped)
			{
				poped = false;
				return true;
			}
			else
			{
				return false;
			}
		}
	}

	public CarTrialControl()
	{
	}

	private int failLevel = -1;

	public bool OnFail(int levelID)
	{
		if (!isEnabled) return false;

		Cached();

		var gkType = GKManager.GetGKObject(levelID).gkType;

		if (gkType == GKType.elude || gkType == GKType.gather)
		{
			return false;
		}

		// Repeated fails on the same level count once until ClearFailLevel resets it.
		if (failLevel != levelID)
		{
			failLevel = levelID;
			// failTimes is never reset here, so thresholds are cumulative. Rows at 2 and 5 trigger
			// on the 2nd and 5th counted failure.
			failTimes++;
			var current = trials[index];
			if (failTimes >= current.TriggerTimes)
			{
				if (data == null) { data = new TrialPopupData(); }
				data.Fill(current);
				index++;
				Save.GetCarData().RecordTrial(index, failTimes);
				return true;
			}
		}
		return false;
	}

	private void Cached()
	{
		if (!isCached)
		{
			isCached = true;
			trials = new List<TrialCar>(3);
			index = Save.GetCarData().trialStep;
			failTimes = Save.GetCarData().failTimesInRace;
			var tab = CsvTable<TrialCar>.GetTable();
			foreach (var t in tab) { trials.Add(t.Value); }
			trials.Sort((one, other) => one.TriggerTimes >= other.TriggerTimes ? 1 : -1);
		}
	}

	public void Popup()
	{
		poped = true;
		var trial = UIManager.GetUI<UITrialPopup>();
		trial.Set(data);
		WindowPop.instance.PopIn(trial.gameObject);
	}

	public void ClearFailLevel()
	{
		failLevel = -1;
	}
}
