/*
 * Shield buff: starting it shows the buff hint, spawns the effect when the table gives one, plays
 * audio and runs the timer for the table time plus the character's ShieldTime bonus. It leaves the
 * shared speed effect alone; BuffEnd removes the effect and the buff and ends the shield helper.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShieldBuff : BuffBase
{
	public ShieldBuff(int pBuffId,float pBuffTime)
	{
		Init(pBuffId,pBuffTime);
		GirlVoiceControl.instance.Speak(GirlVoiceType.GetHuDun);
	}
	
	public override void BuffTimeStart ()
	{
		
		BuffHintControl.instance.Show(BuffId,m_BuffTime,0f);
		
		if(EffectId != 0)
		{
			BirthFx();
		}
		
		base.BuffTimeStart ();
		PlayAudio();
		BuffTimerObj.GetComponent<BuffTimer> ().StartCount(this, m_BuffTime + GirlDispose.Instance.girlAtbs.ShieldTime);
	}
	
	public override void BuffEventStart()
	{
		if(this.BuffInfo.shield != null)
			this.BuffInfo.shield.SpBuffStart ();
		
		base.BuffEventStart ();
	}
	
	public override void BuffEnd()
	{
		DestroyFx ();
		BuffManager.MyBuffList.Remove(this);
		if (this.BuffInfo.shield != null) {
			this.BuffInfo.shield.SpBuffEnd ();
		}
		base.BuffEnd ();
	}
}
