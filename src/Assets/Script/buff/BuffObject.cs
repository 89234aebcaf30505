/*
 * Spawns a cube tagged Buff, named by the buff id, at z = 50 + 50 × index, so index 0 sits at z 50
 * and index 2 at z 150.
 */
using UnityEngine;

public class BuffObject
{
	private GameObject  m_BuffModel;
	private CarMove		m_CarMove;
	public int BuffId;
	public BuffObject(int pBuffId,int i)
	{
		BuffId = pBuffId;
		CreateBuff(pBuffId,i);
	}

	public void CreateBuff(int pBuffId,int i)
	{
		GameObject buffObj = GameObject.CreatePrimitive(PrimitiveType.Cube);
		buffObj.name = pBuffId.ToString();
		buffObj.tag = "Buff";
		buffObj.transform.position = new Vector3(0, 1, 50+50*i);

	}
}
