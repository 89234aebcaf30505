/*
 * Drives one achievement row. Show fills the labels, the progress bar and the reward, and swaps
 * the reward group for the finish button once progress reaches max. Pressing that button raises
 * getBonus and then finishedAchievement.
 */
using UnityEngine;
using System;

public class Achievement : MonoBehaviour {
	int cur;
	int max;

	public UILabel progressLabel;
	public UILabel maxLabel;
	public UIProgressBar bar;

	public int seq;
	public int id;

	AchieveBonus bonus;
	public GameObject bonusGroup;
	public GameObject finishBtn;

	void Awake() {
		bonus = new AchieveBonus(bonusGroup.GetComponentInChildren<UISprite>() , bonusGroup.GetComponentInChildren<UILabel>());
	}

	void Start() {
		UIButton btn = finishBtn.GetComponent<UIButton>();
		EventDelegate.Add(btn.onClick , Finished);
	}

	public void Finished() {
		if(getBonus != null) {
			getBonus(bonus.bonusType , bonus.count);
		}
		if(finishedAchievement != null) {
			finishedAchievement(id);
		}
	}

	/// <summary>
	/// Raised first by Finished with the reward sprite name and count. finishedAchievement follows
	/// with this row's id.
	/// </summary>
	public event Action<string , int> getBonus;
	public event Action<int> finishedAchievement;

	public void Show(int id , string description , int cur , int max) {
		this.cur = cur;
		this.max = max;
		// Done when cur is at least max. For example, 10/10 or 12/10 shows the finish button, and
		// 9/10 shows the reward.
		bool done = this.cur >= this.max;
		progressLabel.text = cur.ToString();
		maxLabel.text = "/" + max.ToString();
		// Float division, so 3 of 10 gives 0.3. A max of 0 gives infinity or NaN here.
		bar.value = (float)cur/max;
		bonusGroup.SetActive(!done);
		finishBtn.SetActive(done);
		this.id = id;
	}

	public void Show(AchievementData data) {
		Show(data.id , data.description , data.curProgress , data.max);
		bonus.Update(data.bonusType , data.bonusCount);
		SetVisible(true);
	}

	public void SetVisible(bool value) {
		gameObject.SetActive(value);
	}
}
