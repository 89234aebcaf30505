/*
 * Decides what happens when the player gains a buff and keeps the shared buff state in static
 * fields. Init must run first: it subscribes overtaking to buff Config.OverTakeBuff, loads the
 * speed effect and builds BuffAddCoDict. UseBuff applies a buff directly when none is active;
 * otherwise GetBuffRelation compares it with MyBuffList using the table's mutual, stack and
 * replace lists, and the result picks blocking, stacking, replacing or coexisting. The Phantom,
 * Shield and Sprint buffs remove themselves from MyBuffList and adjust SpeedBuffNum in their own
 * BuffEnd.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BuffManager:ManagerBase
{
	/// <summary>
	/// The outcome of GetBuffRelation; Null is only the starting value and never survives the call.
	/// </summary>
	private enum BuffRelation
	{
		Mutual,
		Replaced,
		Add,
		Null,
		Coexist,
	}
	
	/// <summary>
	/// Active instance count per buff id, raised by BuffBase.BuffTimeStart and lowered by BuffEnd;
	/// stacking is capped by comparing it with the table's AddCount.
	/// </summary>
	public static Dictionary<int,int> BuffAddCoDict;
	public static GameObject SpeedFxObj;
	private BuffRelation mBuffRelation;
	private BuffObject m_CurBuffObject;
	public static List<BuffBase> MyBuffList = new List<BuffBase>();
	
	public static List<BuffInfo> MyBuffInfoList = new List<BuffInfo>();
	/// <summary>
	/// Number of active buffs sharing SpeedFxObj; those buffs hide it when this drops back to zero.
	/// </summary>
	public static int SpeedBuffNum;
	/// <summary>
	/// Index in MyBuffList of the buff a new one stacks onto, set by GetBuffRelation for
	/// GetAddType.
	/// </summary>
	private int m_Index;
	/// <summary>
	/// Active buffs the incoming one replaces, rebuilt on each GetBuffRelation call.
	/// </summary>
	private List<BuffBase> m_RepBuffList = new List<BuffBase>();

	public static Material CarCurMat;
	public static BuffManager Instance = new BuffManager();
	
	#region ======INTERFACE 初始函数======
	
	public override void Init ()
	{
		EventManager.RegisterEvent(EventKey.OverTake, new EventHandle(UseOverTakeBuff));
		BirthFx ();
		SetAddBuffDict();
	}
	
	private void SetAddBuffDict()
	{
		
		BuffAddCoDict = new Dictionary<int, int>();
		// Every id in the buff table starts at 0, so calling this again resets all counts.
		foreach (var item in CsvTable<Buff>.GetTable())
		{
			if(!BuffAddCoDict.ContainsKey(item.Value.ID))
			{
				BuffAddCoDict.Add(item.Value.ID, 0);
			}
		}
		
	}
	#endregion
	
	#region ======INTERFACE 外连接口======
	
	/// <summary>
	/// 使用超车buff
	/// </summary>
	private void UseOverTakeBuff(object[] pArgs)
	{
		UseBuff(Config.OverTakeBuff);
		GirlVoiceControl.instance.Speak(GirlVoiceType.OverTake);
	}
	
	/// <summary>
	/// 使用BUFF	并且作出相应处理
	/// </summary>
	/// <param name="pBuffId">P buff identifier.</param>
	public void UseBuff(int pBuffId)
	{
		// Ids that are not in the buff table are ignored.
		if(!IsExistBuff(pBuffId))return;
		
		int mBuffListCount = MyBuffList.Count;//计算出当前列表中的buff数量
		if(mBuffListCount == 0)//如果为0则表示没有任何BUFF效果,直接添加BUFF
		{
			// Every path that applies a buff uses the same order: create, add to MyBuffList, start
			// the timer, then broadcast its stats.
			BuffBase buff = BuffBase.CreateBuff(pBuffId, CsvTable<Buff>.GetRow (pBuffId).BuffTime);
			AddBuff(buff);
			buff.BuffTimeStart();
			buff.BuffEventStart();

		}else//如果不为0则要检测当前BUFF和已有BUFF之间的关系，以决定BUFF是否生效
		{
			GetBuffRelation(pBuffId);

			switch (mBuffRelation)
			{
			// A mutually exclusive buff is active, so the new one is dropped.
			case BuffRelation.Mutual:
				break;
			case BuffRelation.Add:
				if(!BuffAddCoDict.ContainsKey(pBuffId))return;
				// Stacking stops at the table's AddCount: with AddCount 3, a count of 2 still
				// stacks and a count of 3 does not.
				if(BuffAddCoDict[pBuffId] < CsvTable<Buff>.GetRow (pBuffId).AddCount)
				{					
					GetAddType(pBuffId);
				}
				break;
			case BuffRelation.Replaced:

				// Each replaced buff's timer and effect are destroyed, BuffEnd runs and the buff
				// is removed; the Contains check skips entries already removed, since
				// m_RepBuffList can hold the same buff more than once.
				for(int i = 0;i < m_RepBuffList.Count;i++)
				{
					if(MyBuffList.Contains(m_RepBuffList[i]))
					{
						UnityEngine.Object.Destroy (m_RepBuffList[i].BuffTimerObj);
						UnityEngine.Object.Destroy (m_RepBuffList[i].EffectObj);
						m_RepBuffList[i].BuffEnd();
						RemoveBuff(m_RepBuffList[i]);
					}
				}

				BuffBase buff1 = BuffBase.CreateBuff(pBuffId, CsvTable<Buff>.GetRow (pBuffId).BuffTime);
				AddBuff(buff1);
				
				buff1.BuffTimeStart();
				buff1.BuffEventStart();
				break;
			case BuffRelation.Coexist:
				ConexistAddData(pBuffId);
				break;
			}
		}
	}
	
	private bool IsExistBuff(int pBuffId)
	{
		Dictionary<int, Buff> table = CsvTable<Buff>.GetTable();
		return  table.ContainsKey(pBuffId);
	}
	
	private void AddBuff(BuffBase buff)
	{
		MyBuffList.Add(buff);
	}
	
	private void RemoveBuff(BuffBase buff)
	{
		MyBuffList.Remove(buff);
		MyBuffInfoList.Remove(buff.BuffInfo);
	}
	
	/// <summary>
	/// 获得BUFF的关系列表
	/// </summary>
	/// <param name="pBuffId">P buff identifier.</param>
	private void GetBuffRelation(int pBuffId)
	{
		// Checks run in the order mutual, stack, replace: a mutual match returns at once, a
		// replace match overrides a stack match, and for stacks m_Index ends on the active buff
		// matched by the last matching AddBuffObj entry.
		m_RepBuffList.Clear();
		mBuffRelation = BuffRelation.Null;
		int mBuffListCount = MyBuffList.Count;
		Watch.ReStartWatch ();
		for(int i = 0;i < mBuffListCount;i++)//先判断互斥
		{
			BuffBase buff = MyBuffList[i];

			// The new id is mutual when it appears in the MutualBuffObj list of any active buff.
			for(int j = 0;j < CsvTable<Buff>.GetRow (buff.BuffId).MutualBuffObj.Length;j++)
			{
				if(pBuffId == CsvTable<Buff>.GetRow (buff.BuffId).MutualBuffObj[j])
				{
					mBuffRelation = BuffRelation.Mutual;
					break;
				}
			}
		}
		
		if(mBuffRelation == BuffRelation.Mutual)return;
		
		for(int j = 0;j < CsvTable<Buff>.GetRow (pBuffId).AddBuffObj.Length;j++)//判断叠加
		{
			for(int i = 0;i < mBuffListCount;i++)
			{
				if(MyBuffList[i].BuffId == CsvTable<Buff>.GetRow (pBuffId).AddBuffObj[j])
				{
					m_Index = i;
					mBuffRelation = BuffRelation.Add;
					break;
				}
			}
		}
		
		for(int j = 0;j < CsvTable<Buff>.GetRow (pBuffId).ReplacedBuffObj.Length;j++)//判断替换
		{
			for(int i = 0; i < mBuffListCount; i++)
			{
				if(MyBuffList[i].BuffId == CsvTable<Buff>.GetRow (pBuffId).ReplacedBuffObj[j])
				{
					m_RepBuffList.Add(MyBuffList[i]);
					mBuffRelation = BuffRelation.Replaced;
					break;
				}
			}
		}
		
		// With no other relation, a buff whose ReplacedBuffObj list is non-empty replaces an
		// active copy of itself and so restarts; an empty list, or no active copy, leaves the new
		// buff coexisting.
		if(mBuffRelation == BuffRelation.Null)
		{
			for(int j = 0;j < CsvTable<Buff>.GetRow (pBuffId).ReplacedBuffObj.Length;j++)//判断替换
			{
				for(int i = 0; i < mBuffListCount; i++)
				{
					if(MyBuffList[i].BuffId == pBuffId)
					{
						m_RepBuffList.Add(MyBuffList[i]);
						mBuffRelation = BuffRelation.Replaced;
						break;
					}
				}
			}
			
			if(mBuffRelation != BuffRelation.Replaced)
			{
				mBuffRelation = BuffRelation.Coexist;
			}
			
		}
	}
	
	/// <summary>
	/// 计算结果是相加
	/// </summary>
	/// <param name="pBuffId"></param>
	private void GetAddType(int pBuffId)
	{

		// AddType 0 extends the active buff: the new one runs for the old timer's remaining
		// seconds plus the table time, for example 4 left plus 10 gives 14, and the old buff is
		// ended.
		if(CsvTable<Buff>.GetRow (pBuffId).AddType == 0)//计算结果是时间相加
		{

			GameObject obj = MyBuffList[m_Index].BuffTimerObj;
			// The old countdown is stopped first, so it cannot end the buff while the replacement
			// is being set up.
			obj.GetComponent<BuffTimer>().StopAllCoroutines();
			BuffBase buff = BuffBase.CreateBuff(pBuffId,obj.GetComponent<BuffTimer>().mbuffTime + CsvTable<Buff>.GetRow (pBuffId).BuffTime);

			UnityEngine.Object.Destroy (obj);
			if(MyBuffList[m_Index].EffectObj) UnityEngine.Object.Destroy (MyBuffList[m_Index].EffectObj);
			MyBuffList[m_Index].BuffEnd();	
			int index = MyBuffList.Count - 1;

			if(MyBuffList.Count < index)
			{
				RemoveBuff(MyBuffList[index]);
			}
			AddBuff(buff);
			buff.BuffTimeStart();
			buff.BuffEventStart();

		}else//计算结果是数值相加
		{
			// Otherwise a second instance runs next to the first with boosted values: every
			// attribute it shares with the stacked-on buff, except MoveSpeed and PerMoveSpeed, is
			// multiplied by the current count plus one, so a value of 5 with one copy active
			// becomes 10.
			BuffBase buff = BuffBase.CreateBuff(pBuffId, CsvTable<Buff>.GetRow (pBuffId).BuffTime);
			for(int i = 0;i < buff.AttributeData.Count;i++)
			{
				for(int j = MyBuffList[m_Index].AttributeData.Count,k = 0;k < j;k++)
				{
					if(buff.AttributeId[i] == MyBuffList[m_Index].AttributeId[k])
					{
						
						if(buff.AttributeId[i] == (int)AttributeType.MoveSpeed || buff.AttributeId[i] == (int)AttributeType.PerMoveSpeed)
						{
							buff.AttributeData[i] = buff.AttributeData[i];
						}else
						{
							buff.AttributeData[i] = (BuffAddCoDict[pBuffId]+1) * (buff.AttributeData[i]);
						}
					}
				}
			}

			// Init already filled BuffInfo from the unscaled values, so it is rebuilt from the
			// scaled ones.
			buff.SetBuffInfo();
			AddBuff(buff);
			buff.BuffTimeStart();
			buff.BuffEventStart();
		}
	}
	
	/// <summary>
	/// 計算相容
	/// </summary>
	/// <param name="pBuffId"></param>
	private void ConexistAddData(int pBuffId)
	{

		// The coexisting buff's BuffInfo becomes the sum of its own values and those of every
		// active buff, so its BuffStart event carries the combined stats; MoveSpeed, PerMoveSpeed
		// and the helper objects are not summed.
		BuffBase buff = BuffBase.CreateBuff(pBuffId,CsvTable<Buff>.GetRow (pBuffId).BuffTime);	
		buff.SetBuffInfo();
		for(int j = MyBuffList.Count,i = 0;i < j;i++)
		{
			// Each active buff's BuffInfo is rebuilt from the table first; the reparsed entries
			// come last and overwrite earlier ones, so the sum uses table values rather than
			// stacked ones.
			BuffInfo info = new BuffInfo();
			MyBuffList[i].BuffInfo = info;
			MyBuffList[i].CopyBuffInfo();
			MyBuffList[i].SetBuffInfo();
				
			buff.BuffInfo.MaxSpeed += MyBuffList[i].BuffInfo.MaxSpeed;
			buff.BuffInfo.PerMaxSpeed += MyBuffList[i].BuffInfo.PerMaxSpeed;
			buff.BuffInfo.Accelerate += MyBuffList[i].BuffInfo.Accelerate;
			buff.BuffInfo.PerAccelerate += MyBuffList[i].BuffInfo.PerAccelerate;
			buff.BuffInfo.TurnSpeed += MyBuffList[i].BuffInfo.TurnSpeed;
			buff.BuffInfo.PerTurnSpeed += MyBuffList[i].BuffInfo.PerTurnSpeed;
			buff.BuffInfo.Impact += MyBuffList[i].BuffInfo.Impact;
			buff.BuffInfo.PerImpact += MyBuffList[i].BuffInfo.PerImpact;
		}
		
		AddBuff(buff);
		buff.BuffTimeStart();
		buff.BuffEventStart();
	}
	#endregion
	
	/// <summary>
	/// 释放列表
	/// </summary>
	public void BuffListRelease()
	{
		int MyBuffCount = MyBuffList.Count;
		// Relies on each buff's BuffEnd removing it from MyBuffList, as the Phantom, Shield and
		// Sprint buffs do; otherwise the count never falls and the loop does not end.
		while(MyBuffCount > 0)
		{
			MyBuffList[0].BuffEnd();
			MyBuffCount = MyBuffList.Count;
		}
		MyBuffList.Clear ();
		MyBuffInfoList.Clear ();
		//车子复原
		SpeedFxObj.SetActive(false);
		HUDRoot.BuffIcon.SetActive(false);
		Sprint.isTransform = false;
		Shield.m_IsShield = false;
		Phantom.isPhantom = false;
		MagnetBuff.isAttract = false;

		SpeedBuffNum = 0;

		SetAddBuffDict();
		CarCurMat = null;
	}
	
	private bool CheckAndRemoveBuff()
	{
		bool result = false;
		int MyBuffCount = MyBuffList.Count;
		// With nothing active, or while transformed, it reports true without ending anything.
		if (MyBuffCount <= 0 || Sprint.isTransform)
			return true;
		// Walks backwards because each BuffEnd removes its buff from MyBuffList; only ids 1001,
		// 1002 and 1008 are ended, and the result is true only when the buff at index 0 is one of
		// them.
		for(int i = MyBuffCount-1;i >=0;i--){
			
			if(MyBuffList[i].BuffId == 1001 || MyBuffList[i].BuffId == 1002 || MyBuffList[i].BuffId == 1008)
			{
				MyBuffList[i].BuffEnd();
				
				if(i == 0)
				{
					result = true;
				}
			}
		}
		
		// All stack counts go back to zero afterwards.
		SetAddBuffDict();
		return result;
	}
	
	public void BuffListRemoveSpeed()
	{
		if(CheckAndRemoveBuff())
		{
			SpeedFxObj.SetActive(false);
		}
	}
	
	private void BirthFx()
	{
		// Loads the shared speed effect at Init; FinishBirthFx parents it to the UI camera and
		// keeps it hidden until a speed buff turns it on.
		string path = CsvTable<Effect>.GetRow(Config.SpeedFxId).AssetPath;
		AssetManager.LoadAsync(this, path,FinishBirthFx, 2);
	}

	private void FinishBirthFx(AssetResout pAssetResout, params object[] pArgs)
	{
		 SpeedFxObj = pAssetResout.CreateGameObject();
		Transform trans = GameObject.Find("UI Root/Camera").transform;
		SpeedFxObj.transform.parent = trans;
		SpeedFxObj.transform.localPosition = Vector3.zero;
		SpeedFxObj.transform.localRotation = Quaternion.Euler (0f, 0f, 0f);
		SpeedFxObj.transform.localScale = Vector3.one;
		SpeedFxObj.SetActive(false);
	}
}
