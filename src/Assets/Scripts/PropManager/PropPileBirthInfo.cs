/*
 * Settings for piles: PropProb is the percent chance per slot, and PropNumProb maps each pile size
 * to its weight for a random draw.
 */
using System.Collections.Generic;
using UnityEngine;

/*
 *FileName:         PropPileBirthInfo.cs.
 *DateTime:         
 *ClassDesc:        障碍物生成子类，适用于一堆.
 */
public class PropPileBirthInfo : PropBirthInfo
{
	#region declare parameter
	public Transform parent;
	#endregion
	#region public function
	public int PropProb{get;set;}
    public Dictionary<int, int> PropNumProb{ get; set; }
	#endregion
	#region private function

	#endregion
	#region callback function


	#endregion
}
