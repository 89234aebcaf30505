/*
 * Loads a girl's voice lines from her Girl table row and shows them through GirlVoicePop when game
 * events call Speak. OnEnable picks up the saved selected girl, UseGirl swaps the voice set only
 * when the id changes, and OnDisable restores every line's remaining count and clears the bubble.
 * Parsed voice sets are cached per id in this instance, while the current voice is static and
 * shared.
 */
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;


public class GirlVoiceControl : MonoBehaviour
{
	GKType type;

	Dictionary<int, GirlVoice> dic;

	public static GirlVoiceControl instance = null;

	static GirlVoice voice;
	public GirlVoicePop pop;
	void Awake()
	{
		instance = this;
		dic = new Dictionary<int, GirlVoice>(2);
		pop.OnLoad();
	}
	bool isNeedReload;
	void OnEnable()
	{
		int id = Save.GetGirlData().selected;
		GirlVoiceControl.instance.UseGirl(id);
	}

	/// <summary>
	/// 使用女郎
	/// </summary>
	/// <param name="id">Identifier.</param>
	public void UseGirl(int id)
	{
		// Ids of zero or below, such as the save's default selected value of -1, are ignored.
		if (id <= 0)
		{
			return;
		}
		if (voice == null ||
			voice.girlID != id)
		{//改变了女郎
			voice = GetData(id);
			pop.LoadGirl(voice.girlID);
		}
	}
	/// <summary>
	/// 女郎说话
	/// </summary>
	/// <param name="voiceType">Voice type.</param>
	public void Speak(GirlVoiceType voiceType)
	{
		if (voice == null)
		{
			return;
		}
		if (!enabled)
		{
			return;
		}
		isEnable = false;
		for (int i = 0; i < voice.datas.Length; i++)
		{
			dataTemp = voice.datas[i];
			if (dataTemp.type == voiceType)
			{
				// A count of -1 means unlimited; a positive count is spent before the random roll,
				// so a failed roll still uses one, and at 0 the line stays silent until OnDisable
				// restores it.
				isEnable = dataTemp.timesTemp == -1;
				if (!isEnable &&
					dataTemp.timesTemp > 0)
				{
					dataTemp.timesTemp--;
					isEnable = true;
				}
				if (isEnable && Random.value <= dataTemp.percentage)
				{
					pop.Say(dataTemp.msg);
				}
			}
		}
	}

	public GirlVoice GetData(int id)
	{
		if (!dic.ContainsKey(id))
		{
			Girl girl = CsvTable<Girl>.GetRow(id);
			string talk = girl.Say;
			// The Say text holds groups split by ';', each holding type, times, percentage and msg
			// separated by ','.
			string[] grouping = talk.Split(';');
			GirlVoice gv = new GirlVoice(grouping.Length);
			gv.girlID = id;
			for (int i = 0; i < grouping.Length; i++)
			{
				string[] strs = grouping[i].Split(',');
				AlertDataWrong(strs, id, talk);
				GirlVoiceData gvData = new GirlVoiceData();
				gvData.type = (GirlVoiceType)int.Parse(strs[0]);
				gvData.timesTemp = gvData.times = int.Parse(strs[1]);
				gvData.percentage = float.Parse(strs[2]);
				gvData.msg = strs[3];
				gv.datas[i] = gvData;
			}
			dic.Add(id, gv);
		}
		return dic[id];
	}
	GirlVoiceData dataTemp;
	bool isEnable;
	#region 编辑器功能

	[Conditional("UNITY_EDITOR")]
	void AlertDataWrong(string[] strs, int id, string talk)
	{
		if (strs.Length != 4)
		{
			string des = string.Format("女郎id={0}的触发条件:{1} 数据错误", id, talk);
			UnityEngine.Debug.LogError(des);
		}
	}
	#endregion
	void OnDisable()
	{

		if (voice != null)
		{
			voice.Restore();
		}
		pop.Reset();
	}
}
