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
