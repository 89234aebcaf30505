/*
 * Gives the player car's Mesh renderer a phantom look while the buff runs and sets the static
 * isPhantom flag. The constructor copies the current material, start applies the copy with an
 * additive particle shader, and end puts back BuffManager.CarCurMat.
 */
using UnityEngine;

public class Phantom : SpBuff
{
	public static bool isPhantom = false;
	private Material m_CurMat;
	private Shader m_CurShader;
	private Shader m_RepShader;
	private Transform m_MatTrans;
	public Phantom()
	{
		m_PlayerCar = PlayerManager.GetPlayer().MeshModel;
		m_MatTrans = ToolDispose.GetChild(m_PlayerCar.transform, "Mesh");
		m_CurMat = new Material(m_MatTrans.renderer.material);
		m_RepShader = Shader.Find("Mobile/Particles/Additive");

	}

	public override void SpBuffStart ()
	{
		isPhantom = true;
		m_MatTrans.renderer.material = m_CurMat;
		m_MatTrans.renderer.material.shader = m_RepShader;
		base.SpBuffStart ();
	}
	
	public override void SpBuffEnd ()
	{
		isPhantom = false;
		m_MatTrans.renderer.material = BuffManager.CarCurMat;
		base.SpBuffEnd ();
	}
}
