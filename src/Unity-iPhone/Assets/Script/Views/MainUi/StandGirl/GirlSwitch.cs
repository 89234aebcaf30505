/*
 * Runs the girl gallery carousel: OnLoad gathers the ids of shown girls and sets up the slide
 * tween, OnShow places the starting girl, and OnLeft and OnRight slide the next girl in while the
 * current one fades out. Girl objects are loaded once per id and cached, and a girl with no unlock
 * condition is unlocked on load. Between switches a standby timer calls SayHello on the current
 * girl after a random delay, and checkUnlocked fires each time a girl settles in front.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

public class GirlSwitch : MonoBehaviour
{

	public DelayPageDotNavi navi;

	Dictionary<int, NaviGirlbase> girls;
	int[] ids;
	int index = 0;
	public Transform center;
	NaviGirlbase cur;
	NaviGirlbase last;
	public float width = 1.2f;
	SwitchState state = SwitchState.Finish;
	/// <summary>
	/// 切换的动画时长
	/// </summary>
	public float switchDuration = 1f;
	/// <summary>
	/// 切换成功时
	/// </summary>
	public event Action<int> switchTo;
	/// <summary>
	/// 检测是否解锁时(每个女郎切换到面前时)
	/// </summary>
	public event Action<int> checkUnlocked;
	TweenVar tween;
	/// <summary>
	/// 候场时间
	/// </summary>
	public Vector2 standbyDurations = new Vector2(3, 8);
	public Action begin;
	float randDuration;
	bool isStandby;
	float past;
	int dir;

	public void OnLoad()
	{
		girls = new Dictionary<int, NaviGirlbase>(3);
		Dictionary<int, Girl> dic = CsvTable<Girl>.GetTable();
		BetterList<int> idList = new BetterList<int>();
		foreach (var item in dic)
		{
			if (item.Value.IsShow)
			{
				idList.Add(item.Key);
			}
		}
		ids = idList.ToArray();
		index = 0;
		tween = new TweenVar(0, 1, switchDuration);
		tween.easeType = EaseType.EaseInSine;
		inColor =
		outColor = Color.white;
		navi.Load(dic.Count, 0);
		navi.Reflesh(ids.Length);
		var cam = NGUITools.FindCameraForLayer(gameObject.layer);
		var pixelRect = cam.pixelRect;
		// Moves center to the bottom edge of the camera's screen rect in world space, keeping its
		// x and z.
		float x = (pixelRect.xMin + pixelRect.xMax) * 0.5f;
		float y = (pixelRect.yMin + pixelRect.yMax) * 0.5f;

		Vector3 bottom = new Vector3(x, y, 0);
		bottom.y = pixelRect.yMin;
		var cPos = center.position;
		cPos.y = cam.ScreenToWorldPoint(bottom).y;
		center.position = cPos;
	}
	public void OnShow(int start)
	{
		for (int i = 0; i < ids.Length; i++)
		{
			// If start is not among ids, the previous index is kept.
			if (start == ids[i])
			{
				index = i;
				break;
			}
		}
		var girl = LoadGirl(ids[index]);
		girl.mtrans.position = center.position;
		girl.Fade(Color.white);
		girl.SetVisible(true);
		cur = girl;
		BeginStandby();
		// Both events are invoked here without a null check, so they need subscribers before
		// OnShow runs.
		switchTo(ids[index]);
		checkUnlocked(ids[index]);
	}
	void BeginStandby()
	{
		SetStandbyDuration();
		isStandby = true;
	}
	void EndStandby()
	{
		isStandby = false;
		past = 0;
	}
	void SetStandbyDuration()
	{
		randDuration = UnityEngine.Random.Range(standbyDurations.x, standbyDurations.y);
	}
	NaviGirlbase LoadGirl(int id)
	{
		if (!girls.ContainsKey(id))
		{
			var girl = CsvTable<Girl>.GetRow(id);
			var modelId = girl.ModelID;
			string path = CsvTable<Model>.GetRow(modelId).AssetPath;
			GameObject load = AssetManager.LoadRightNow(path, UIGlobal.girlGroup).CreateGameObject();
			var naviGirl = load.GetComponent<NaviGirlbase>();
			naviGirl.transform.parent = this.transform;
			naviGirl.Load();
			GirlSave save = Save.GetGirlData();
			bool value = save.unlock.Check(id);
			if (!value)
			{//没有解锁
			 //根据有没有解锁条件来判断是否自动解锁
				bool need = UnlockSearch.instance.girl.IsNeedUnlock(id);
				if (!need)
				{
					save.unlock.Now(id);
					value = true;
				}
			}
			naviGirl.Focus(value);
			girls.Add(id, naviGirl);
		}
		return girls[id];
	}
	public int targetID
	{
		get;
		private set;
	}
	void LoadNext(int offset)
	{
		// Input during a slide is dropped. The index wraps: with five ids, 4 + 1 becomes 0 and 0 -
		// 1 becomes 4.
		if (state != SwitchState.Finish)
		{
			return;
		}
		EndStandby();
		state = SwitchState.Loading;
		dir = offset;
		index += offset;
		if (index >= ids.Length)
			index -= ids.Length;
		if (index < 0)
			index += ids.Length;

		// targetID is set before begin runs, so begin handlers can read the destination id.
		targetID = ids[index];
		if (begin != null)
		{
			begin();
		}
		AudioManager.Instance.PlayAudio(AudioManager.Audio_NAME.Audio_Select);
		last = cur;
		cur = LoadGirl(ids[index]);
		inColor = cur.color;
		outColor = last.color;
		// The new girl starts one width away on the side opposite dir; with dir 1 she enters from
		// the left while the old girl leaves to the right.
		cur.mtrans.position =
			center.position - dir * width * Vector3.right;
		cur.SetVisible(true);
		state = SwitchState.Change;
		inPos = cur.mtrans.position;
		outPos = last.mtrans.position;
		navi.SwitchTo(index);
		navi.isVisible = true;
	}
	public enum SwitchState
	{
		Finish,
		Load,
		Change,
		Loading
	}

	public void OnLeft()
	{

		LoadNext(-1);
	}
	public void OnRight()
	{
		LoadNext(1);
	}
	public void Extend(int id)
	{
		for (int i = 0; i < ids.Length; i++)
		{
			if (id == ids[i])
			{
				ToolLog.Log(LogUser.All, "展厅已经有了女郎： " + id);
				return;
			}
		}
		// Appends the id once and refreshes navi to the new count.
		int[] newIds = new int[ids.Length + 1];
		ids.CopyTo(newIds, 0);
		newIds[newIds.Length - 1] = id;
		ids = newIds;
		navi.Reflesh(ids.Length);
	}
	void Update()
	{
		UpdateState();
	}
	float t;
	float progress;
	Color inColor;
	Color outColor;
	Vector3 inPos;
	Vector3 outPos;
	void UpdateState()
	{
		switch (state)
		{
			case SwitchState.Change:
				t += Time.deltaTime;
				progress = tween.Update(t);
				// Alpha follows raw elapsed time while position follows the eased progress.
				inColor.a = t;
				outColor.a = 1 - t;
				last.Fade(outColor);
				cur.Fade(inColor);
				var dp = width * progress * dir * Vector3.right;
				last.mtrans.position =
					outPos + dp;
				cur.mtrans.position =
					inPos + dp;
				// On finishing, the old girl is hidden, checkUnlocked fires for the new one and
				// standby restarts.
				if (t >= tween.endVal)
				{
					t = 0;
					state = SwitchState.Finish;
					last.SetVisible(false);
					if (checkUnlocked != null)
					{
						checkUnlocked(ids[index]);
					}
					BeginStandby();
				}
				break;
			default:
				break;
		}
		if (isStandby)
		{
			past += Time.deltaTime;
			// Each hello picks a fresh delay from standbyDurations, 3 to 8 seconds by default.
			if (past >= randDuration)
			{
				past = 0;
				SetStandbyDuration();
				cur.SayHello();
			}
		}
	}
	public void OnHide()
	{
		navi.isVisible = false;
		state = SwitchState.Finish;
		t = 0;
		if (cur != null)
		{
			cur.SetVisible(false);
		}
		if (last != null)
		{
			last.SetVisible(false);
		}
	}
	public void Unlock(bool value)
	{
		cur.Focus(value);
	}
}
