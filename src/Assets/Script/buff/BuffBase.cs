/*
 * Builds and runs one timed buff on the player car. CreateBuff picks a subclass from the buff
 * table's BuffType column, and each constructor calls Init, which creates a timer object, reads
 * the table's Attribute string into parallel id and value lists and turns them into a BuffInfo.
 * BuffManager then calls BuffTimeStart, which raises the per-id count in
 * BuffManager.BuffAddCoDict, and BuffEventStart, which broadcasts BuffInfo through the BuffStart
 * event. BuffEnd destroys the timer object, broadcasts BuffEnd and lowers the count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Buff基类，身上每一个可获得的BUFF，都应该继承这个类
/// </summary>
public class BuffBase
{	
	/// <summary>
	/// 创建buff
	/// </summary>
	/// <returns>The buff.</returns>
	/// <param name="pBuffId">P buff identifier.</param>
	/// <param name="pBuffTime">P buff time.</param>
	public static BuffBase CreateBuff(int pBuffId,float pBuffTime)
	{
		// A BuffType with no case below falls through to the log and a null return.
		BuffType buffType = (BuffType)CsvTable<Buff>.GetRow (pBuffId).BuffType;
		
		switch (buffType)
		{
		case BuffType.Accelerate:
			return new AccelerateBuff(pBuffId,pBuffTime);
			
		case BuffType.OverTake:
			return new OverTakeBuff(pBuffId,pBuffTime);
			
		case BuffType.Phantom:
			return new PhantomBuff(pBuffId,pBuffTime);
			
		case BuffType.Magnet:
			return new MagnetBuff(pBuffId,pBuffTime);
			
		case BuffType.Nitrogen:
			return new NitrogenBuff(pBuffId,pBuffTime);
			
		case BuffType.Shield:
			return new ShieldBuff(pBuffId,pBuffTime);
			
		case BuffType.Sprint:
			return new SprintBuff(pBuffId,pBuffTime);
			
		}
		
		Debug.Log ("Not Found this buffType:" + (BuffType)pBuffId);
		
		return null;
	}
	
	public int BuffId					{get;set;}
	/// <summary>
	/// AttributeId and AttributeData are parallel: entry i of one belongs to entry i of the other,
	/// as CopyBuffInfo fills them and SetBuffInfo reads them.
	/// </summary>
	public List<int> AttributeId = new List<int>();//属性ID
	public List<float> AttributeData = new List<float>();//属性数值
	
	public BuffInfo BuffInfo;
	private BuffTimer m_BuffTimer;
	private string m_BuffInfoString;//BUFF其中一种信息字符串
	/// <summary>
	/// The duration passed to CreateBuff; on the time-stacking path this already includes the old
	/// buff's remaining seconds.
	/// </summary>
	public  float m_BuffTime;
	public 	GameObject BuffTimerObj;
	public  GameObject EffectObj;
	public 	int EffectId;
	
	public void Init(int buffId,float buffTime)
	{
		// BuffId must be set before CreateBuffTimer, which names the timer object after it, and
		// m_BuffTime before SetBuffInfo, which hands it to a Sprint.
		BuffId = buffId;
		CreateBuffTimer();
		m_BuffTime = buffTime;
		EffectId = CsvTable<Buff>.GetRow (BuffId).EffectId;
		
		// A fresh BuffInfo each time; SetBuffInfo writes only the fields whose attributes appear,
		// and the rest stay zero or null.
		BuffInfo = new BuffInfo();
		
		CopyBuffInfo ();
		SetBuffInfo ();
	}
	
	/// <summary>
	/// 复制BUFF
	/// </summary>
	public void CopyBuffInfo()
	{
		// The Attribute column holds semicolon-separated id:value pairs; for example "3:1.5;5:20"
		// yields AttributeId [3,5] and AttributeData [1.5,20]. Empty segments, such as one after a
		// trailing semicolon, are skipped, and entries are appended to whatever the lists already
		// hold.
		m_BuffInfoString = CsvTable<Buff>.GetRow (BuffId).Attribute;
		string[] AttributeMessage = m_BuffInfoString.Split (';');
		
		for(int i = 0;i < AttributeMessage.Length;i++)
		{
			if(!AttributeMessage[i].Equals(string.Empty))
			{
			   string[] TempArrary = AttributeMessage[i].Split(':');
			  for(int z = 0;z < TempArrary.Length;z++)
			  {
			   // The first piece is the attribute id and every later piece is a value; int.Parse
			   // and float.Parse throw on text that is not a number.
			   if(z == 0)
			   {
				AttributeId.Add(int.Parse(TempArrary[z]));
			   }
			   else
			   {
				AttributeData.Add(float.Parse(TempArrary[z]));
			   }
			  }
		 }
		}
	}
	
	/// <summary>
	/// 根据ID设置buff的参数
	/// </summary>
	public void SetBuffInfo()
	{
		// Copies the value at the same index into the matching BuffInfo field; a later entry for
		// the same attribute overwrites an earlier one, and ids with no case are ignored.
		for (int i = 0; i < AttributeId.Count; i++) {
			AttributeType att = (AttributeType)AttributeId[i];
			switch (att) {
			case AttributeType.MoveSpeed:
				// For buff 1002 the speed value is scaled by the character's overtake bonus: a
				// value of 10 with OverTakeSpeed 0.2 gives 12.
				if(BuffId == 1002)
				{
					BuffInfo.MoveSpeed = AttributeData [i] * (1+GirlDispose.Instance.girlAtbs.OverTake.OverTakeSpeed);
				}
				else
				{
					BuffInfo.MoveSpeed = AttributeData [i];
				}
				break;
			case AttributeType.MaxSpeed:
				if(BuffId == 1002)
				{
					BuffInfo.MaxSpeed = AttributeData [i] * (1+GirlDispose.Instance.girlAtbs.OverTake.OverTakeSpeed);
				}
				else
				{
					BuffInfo.MaxSpeed = AttributeData [i];
				}
				break;
			case AttributeType.Accelerate:
				BuffInfo.Accelerate = AttributeData [i];
				break;
			case AttributeType.TurnSpeed:
				BuffInfo.TurnSpeed = AttributeData [i];
				break;
			case AttributeType.Impact:
				BuffInfo.Impact = AttributeData [i];
				break;
			case AttributeType.PerMoveSpeed:
				BuffInfo.PerMoveSpeed = AttributeData [i];
				break;
			case AttributeType.PerMaxSpeed:
				BuffInfo.PerMaxSpeed = AttributeData [i];
				break;
			case AttributeType.PerAccelerate:
				BuffInfo.PerAccelerate = AttributeData [i];
				break;
			case AttributeType.PerTurnSpeed:
				BuffInfo.PerTurnSpeed = AttributeData [i];
				break;
			case AttributeType.PerImpact:
				BuffInfo.PerImpact = AttributeData [i];
				break;
			// The special attributes only create their helper objects and their value is not used;
			// Phantom, Shield and Sprint buffs start theirs in BuffEventStart.
			case AttributeType.Phantom:
				BuffInfo.phantom = new Phantom();
				break;
			case AttributeType.Shield:
				BuffInfo.shield = new Shield();
				break;
			case AttributeType.Sprint:
				BuffInfo.sprint = new Sprint(m_BuffTime);
				break;
			case AttributeType.Magnet:
				BuffInfo.magent = new Magnet();
				break;
				
			}
		}
	}
	
	/// <summary>
	/// 创建BUFF倒计时
	/// </summary>
	private void CreateBuffTimer()
	{
		// Each buff owns a new scene object tagged BuffTimer that carries a BuffTimer component;
		// the countdown does not run until a subclass calls StartCount on it.
		BuffTimerObj = new GameObject ();
		BuffTimerObj.tag = "BuffTimer";
		BuffTimerObj.name = "BuffTimer_" + BuffId;
		BuffTimerObj.AddComponent<BuffTimer> ();		
	}
	
	
	public virtual void BuffTimeStart()//获得buff
	{
		// Counts the active instances of this id; the dictionary is built by BuffManager.Init, and
		// an id missing from it throws here.
		BuffManager.BuffAddCoDict[BuffId]++;
	}
	
	/// <summary>
	/// Buff生效
	/// </summary>
	public virtual void BuffEventStart()
	{
		EventManager.TriggerEvent (EventKey.BuffStart, false,BuffInfo);
	}
	
	/// <summary>
	///消失buff;
	/// </summary>
	public virtual void BuffEnd()
	{
		UnityEngine.Object.Destroy (BuffTimerObj);
		EventManager.TriggerEvent (EventKey.BuffEnd, false);
		// A count of 2 means another instance of this id is still active, so BuffStart is
		// broadcast again with this BuffInfo after the BuffEnd, before the count drops to 1.
		if (BuffManager.BuffAddCoDict[BuffId] == 2)
		{
			EventManager.TriggerEvent (EventKey.BuffStart, false,BuffInfo);
		}
		BuffManager.BuffAddCoDict[BuffId]--;
	}
	
	/// <summary>
	///创建buff产生的特效;
	/// </summary>
	public virtual void BirthFx()
	{
		// The effect is loaded asynchronously and attached in FinishBirthFx once it is ready.
		string path = CsvTable<Effect>.GetRow(EffectId).AssetPath;
		AssetManager.LoadAsync(this, path,FinishBirthFx, 2);
	}

	private void FinishBirthFx(AssetResout pAssetResout, params object[] pArgs)
	{
		// Only the first completed load is attached; EffectObj is not replaced while it is set.
		if(EffectObj == null)
		{
			EffectObj = pAssetResout.CreateGameObject();
			// Parented to the player's mesh model with a reset local transform, so the effect
			// follows the car.
			EffectObj.transform.parent = PlayerManager.GetPlayer().MeshModel.transform;
			EffectObj.transform.localPosition = Vector3.zero;
			EffectObj.transform.localRotation = Quaternion.Euler (0f, 0f, 0f);
			EffectObj.transform.localScale = Vector3.one;
		}		
	}

	public void DestroyFx()
	{
		if(EffectObj != null) UnityEngine.Object.Destroy(EffectObj);
	}
	
	public void PlayAudio()
	{
		int audioId = CsvTable<Buff>.GetRow (BuffId).Sound;
		// A Sound of 0 in the table means the buff has no audio.
		if(audioId == 0)
			return;
		AudioManager.Instance.PlayAudio(audioId);
	}
}
