/*
 * Phantom buff: starting it shows its effect when the table gives one, joins the shared speed
 * effect, plays audio and runs the timer for the table time plus the character's PhantomTime
 * bonus. Its event step switches the car to the phantom look and starts the camera move; BuffEnd
 * undoes each of these and leaves MyBuffList.
 */
using System.Collections.Generic;
using UnityEngine;


public class PhantomBuff : BuffBase
{
	public PhantomBuff(int pBuffId,float pBuffTime)
	{
		Init(pBuffId,pBuffTime);
		GirlVoiceControl.instance.Speak(GirlVoiceType.HuanYing);
	}
	
	public override void BuffTimeStart ()
	{
		if(EffectId != 0)
		{
			BirthFx ();
		}
		
		base.BuffTimeStart ();
		BuffManager.SpeedBuffNum++;
		BuffManager.SpeedFxObj.SetActive(true);
		PlayAudio();
		BuffTimerObj.GetComponent<BuffTimer> ().StartCount(this, m_BuffTime + GirlDispose.Instance.girlAtbs.PhantomTime);
	}
	
	public override void BuffEventStart()
	{
		if(this.BuffInfo.phantom != null)
			this.BuffInfo.phantom.SpBuffStart ();

		CamerFollow.StartMove();		
		base.BuffEventStart ();
	}
	
	public override void BuffEnd()
	{
		DestroyFx ();
		BuffManager.SpeedBuffNum--;
		if(BuffManager.SpeedBuffNum == 0)
		{
			BuffManager.SpeedFxObj.SetActive (false);
		}
		BuffManager.MyBuffList.Remove(this);
		if (this.BuffInfo.phantom != null) {
			this.BuffInfo.phantom.SpBuffEnd ();
		}
		
		CamerFollow.StopMove();
		base.BuffEnd ();
	}
}
