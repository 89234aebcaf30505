/*
 * Runs a timed magnet buff. Construction plays a voice line. BuffTimeStart sets the static
 * isAttract flag, shows the hint and starts the countdown. BuffEnd clears the flag, removes the
 * buff from BuffManager.MyBuffList and signals BuffInfo.magent when it is set.
 */
using UnityEngine;

public class MagnetBuff : BuffBase
{
	//磁铁
    public static bool isAttract=false;
    public MagnetBuff(int pBuffId, float pBuffTime)
    {
        Init(pBuffId, pBuffTime);
		GirlVoiceControl.instance.Speak(GirlVoiceType.GetCiTie);
    }
    public override void BuffTimeStart()
    {
        isAttract = true;
		BuffHintControl.instance.Show(BuffId,m_BuffTime,0f);
		if (this.EffectId != 0)
		{
			BirthFx();
		}
		base.BuffTimeStart();
        PlayAudio();
		// The countdown is the buff time plus the MagnetTime attribute, e.g. 8 + 2 = 10 seconds.
		this.BuffTimerObj.GetComponent<BuffTimer>().StartCount(this, m_BuffTime+GirlDispose.Instance.girlAtbs.MagnetTime);
    }

    public override void BuffEventStart()
    {
        base.BuffEventStart();
        if (BuffInfo.magent != null)
        {
            BuffInfo.magent.SpBuffStart();
        }
    }
    public override void BuffEnd()
    {
        isAttract = false;
        DestroyFx();
        BuffManager.MyBuffList.Remove(this);
        if (BuffInfo.magent != null)
        {
            BuffInfo.magent.SpBuffEnd();
        }
        base.BuffEnd();
    }
}
