/*
 * Fixed-prop settings plus the parent group, the sideways road offset used instead of a random
 * lane, and optional flash settings.
 */
using UnityEngine;

/*
 *FileName:         PropFixBirthInfo.cs.
 *DateTime:         
 *ClassDesc:        障碍物生成子类，适用于一堆.
 */
public class PropFixBirthInfo : PropBirthInfo
{
	#region declare parameter
	public Transform parent;
	public int RoadOffset;
	public ActCreateProp actCreateProp;
	#endregion
	#region public function

	#endregion
	#region private function

	#endregion
	#region callback function


	#endregion
}
