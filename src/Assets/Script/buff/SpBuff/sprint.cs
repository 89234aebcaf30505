/*
 * SpBuff is the base for a buff's special effect, with empty start and end hooks and helpers that
 * show or hide the HUD buff icon over the car's Pivot child. Sprint transforms the player car
 * while the sprint buff runs; isTransform records whether the transform succeeded and is read by
 * BuffManager.
 */
using UnityEngine;

public class SpBuff
{
	public GameObject m_PlayerCar;
	public string SpriteName;
	public virtual void SpBuffStart(){}
	
	public virtual void SpBuffEnd(){}
	
	public void ShowIcon()
	{
		HUDRoot.BuffIcon.SetActive(true);
		HUDRoot.SetIconSprite(SpriteName);
		
		Transform CarTrans = ToolDispose.GetChild(m_PlayerCar.transform, "Pivot");

		if(CarTrans)
		{
			HUDRoot.SetIconInfo(CarTrans);
		}
	}
	
	public void HitIcon()
	{
		HUDRoot.BuffIcon.SetActive(false);
	}
}

/// <summary>
/// 狂飙：车变身机器人
/// </summary>
public class Sprint : SpBuff
{
	public static bool isTransform = false;
	
	//变身时长跟随SprintBuff的计时
	public Sprint(float pBuffTime)
	{
	}
	
	public override void SpBuffStart ()
	{
		isTransform = PlayerManager.GetPlayer().TryTransorm();
		base.SpBuffStart ();
	}
	
	public override void SpBuffEnd ()
	{
		// Only a transform that actually happened is reverted.
		if(isTransform)
		{
			PlayerManager.GetPlayer().StopTransorm();
		}
		isTransform = false;
		base.SpBuffEnd ();
	}
}
