/// <summary>
/// Timed overtake buff with no voice, hint or sound. Start spawns its effect, counts itself in
/// BuffManager.SpeedBuffNum, shows the speed effect and runs for the buff time plus
/// OverTake.OverTakeTime, and the event start moves the camera. End undoes these, hiding the speed
/// effect at count zero and the jet effect when no buff with ID 1001, 1002, 1006 or 1008 remains.
/// </summary>
public class OverTakeBuff : BuffBase
{
	//超车

	public OverTakeBuff(int pBuffId ,float pBuffTime)
	{
		Init(pBuffId , pBuffTime);
	}
	public override void BuffTimeStart ()
	{
		if(this.EffectId!=0)
		{
			BirthFx ();
		}
		base.BuffTimeStart ();
		++BuffManager.SpeedBuffNum;
		BuffManager.SpeedFxObj.SetActive (true);
	    this.BuffTimerObj.GetComponent<BuffTimer> ().StartCount (this, m_BuffTime+GirlDispose.Instance.girlAtbs.OverTake.OverTakeTime);
	}

	public override void BuffEventStart()
	{
		CamerFollow.StartMove ();
		base.BuffEventStart ();
	}
	
	public override void BuffEnd()
	{
		DestroyFx();
		--BuffManager.SpeedBuffNum;
		if (BuffManager.SpeedBuffNum == 0)
			BuffManager.SpeedFxObj.SetActive (false);
		BuffManager.MyBuffList.Remove (this);
		CamerFollow.StopMove ();
		base.BuffEnd ();

		//因为现在动态的喷火有两种情况 一种是车轮喷火 一种是火箭喷火 
		//所以需要增加判断 判断当前是否还有道具在产生其中一种火
		for (int i = 0; i < BuffManager.MyBuffList.Count; ++i)
		{
			if(BuffManager.MyBuffList[i].BuffId == 1001 || BuffManager.MyBuffList[i].BuffId == 1002 || 
			   BuffManager.MyBuffList[i].BuffId == 1006 || BuffManager.MyBuffList[i].BuffId == 1008)
				return;
		}
		
		PlayerManager.HideJetEff();
	}
}
