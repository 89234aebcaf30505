/*
 * Sprint buff: BuffTimeStart joins the shared speed effect, plays audio and runs the timer for the
 * table time plus SprintTime. BuffEventStart transforms the car through the Sprint helper, starts
 * the camera move and then loads the effect. Unlike the base, it loads the effect without checking
 * EffectId and attaches it to the model's sprintFX child.
 */
using System.Collections.Generic;
using UnityEngine;

public class SprintBuff : BuffBase
{

	public SprintBuff(int pBuffId,float pBuffTime)
	{
		Init(pBuffId,pBuffTime);
		GirlVoiceControl.instance.Speak(GirlVoiceType.KuangBiao);
	}
	
	public override void BuffTimeStart ()
	{
		base.BuffTimeStart ();
		BuffManager.SpeedBuffNum++;
		BuffManager.SpeedFxObj.SetActive(true);
		PlayAudio();
		BuffTimerObj.GetComponent<BuffTimer> ().StartCount(this, m_BuffTime + GirlDispose.Instance.girlAtbs.SprintTime);
	}
	
	public override void BuffEventStart()
	{
		if(this.BuffInfo.sprint != null)
			this.BuffInfo.sprint.SpBuffStart ();
		
		CamerFollow.StartMove();

		base.BuffEventStart ();
		
		BirthFx();
	}
	
	public override void BuffEnd()
	{		
		// The shared speed effect is hidden only when the last speed buff ends.
		BuffManager.SpeedBuffNum--;
		if(BuffManager.SpeedBuffNum == 0)
		{
			BuffManager.SpeedFxObj.SetActive (false);
		}
		BuffManager.MyBuffList.Remove(this);
		if (this.BuffInfo.sprint != null) {
			this.BuffInfo.sprint.SpBuffEnd ();
		}
		
		CamerFollow.StopMove();
		
		DestroyFx ();
		
		base.BuffEnd ();
	}
	
	public override void BirthFx()
	{
		string path = CsvTable<Effect>.GetRow(EffectId).AssetPath;
		AssetManager.LoadAsync(this, path,FinishBirthFx, 2);
	}
	
	private void FinishBirthFx(AssetResout pAssetResout, params object[] pArgs)
	{
		// Each completed load replaces EffectObj; when the model or its sprintFX child is missing,
		// the effect stays unparented.
		EffectObj = pAssetResout.CreateGameObject();
		
		GameObject obj = PlayerManager.GetPlayer().MeshModel;
		
		if(obj)
		{
			Transform trans = ToolDispose.GetChild(obj.transform, "sprintFX");
			if(trans)
			{
				EffectObj.transform.parent = trans;
				EffectObj.transform.localPosition = Vector3.zero;
				EffectObj.transform.localRotation = Quaternion.Euler (0f, 0f, 0f);
				EffectObj.transform.localScale = Vector3.one;
			}
		}
	}
}
