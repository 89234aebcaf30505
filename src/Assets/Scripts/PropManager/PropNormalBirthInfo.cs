/*
 * Settings for props spawned singly at intervals: PropProb is a percent chance per slot, PropCount
 * caps spawns (-1 means no cap), and CurCount counts them.
 */
using UnityEngine;

/*
 *FileName:         PropNormalBirthInfo.cs.
 *DateTime:         
 *ClassDesc:        障碍物生成子类，适用于多个单个,k受动态物体.
 */
public class PropNormalBirthInfo : PropBirthInfo
{
	#region declare parameter
	public Transform parent;
	#endregion
	#region public function
	public int PropProb{get;set;}
	public int PropCount{get;set;}
	public int CurCount{get;set;}

	#endregion
	#region private function

	#endregion
	#region callback function


	#endregion
}
