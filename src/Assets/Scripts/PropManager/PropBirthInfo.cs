/*
 * Holds the settings for one prop type, read from the Prop and Model tables, plus the running
 * placement distance that the birth classes advance along the road.
 */
using UnityEngine;

/*
 *FileName:         PropBirthInfo.cs.
 *DateTime:         
 *ClassDesc:        障碍物生成父类.
 */
public class PropBirthInfo
{
	#region declare parameter

	#endregion
	#region public function
	public int PropId{get;set;}
	public int PropDis{get;set;}
	public string PropName{get;set;}
	
	public float PropScale{get;set;}
	public float PropPosY{get;set;}
	public Vector3 PropRotation{get;set;}
	public bool isOffset{get;set;}
	public bool IsRotate{get;set;}
	

	public float StartPos{get;set;}
	
    public float StartRoadPos{ get; set; }
	
    public float RoadLen{get;set;}
	
	public string PropAssetPath{get;set;}
	public int HandleType{get;set;}
	public string PropValue{get;set;}
    /// <summary>
    /// Road length left over when the next prop no longer fits in the current stretch.
    /// </summary>
    public float LesRoadLen { get; set; }
	#endregion
	#region private function

	#endregion
	#region callback function


	#endregion
}
