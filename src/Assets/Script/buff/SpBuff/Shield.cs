using UnityEngine;

/// <summary>
/// 护盾：撞车不减速
/// </summary>
public class Shield : SpBuff
{
	public static bool m_IsShield = false;
	
	public override void SpBuffStart ()
	{
		m_IsShield = true;
		base.SpBuffStart ();
	}
	
	public override void SpBuffEnd ()
	{
		m_IsShield = false;
		base.SpBuffEnd ();
	}
}
