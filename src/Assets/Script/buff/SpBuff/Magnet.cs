using UnityEngine;

/// <summary>
/// 磁铁：车身周围的"magnet"触发区，碰到的金币被吸过来(PropObject)
/// </summary>
public class Magnet : SpBuff
{
	private GameObject m_MagnetObj;
	
	public Magnet()
	{
		m_PlayerCar = PlayerManager.GetPlayer().CarBody;
	}
	
	public override void SpBuffStart ()
	{
		m_MagnetObj = new GameObject("magnet");
		m_MagnetObj.transform.parent = m_PlayerCar.transform;
		m_MagnetObj.transform.localPosition = Vector3.zero;
		
		SphereCollider pCollider = m_MagnetObj.AddComponent<SphereCollider>();
		pCollider.isTrigger = true;
		pCollider.radius = 10f;
		base.SpBuffStart ();
	}
	
	public override void SpBuffEnd ()
	{
		GameObject.Destroy(m_MagnetObj);
		base.SpBuffEnd ();
	}
}
