/*
 * Marks a scene object with a road type and a drift flag.
 */
using UnityEngine;

public class SceneSet : MonoBehaviour
{
	public RoadType roadType = RoadType.Straight;
	public bool canDrift = false;
	
	void Start ()
	{

	}
	
	void Update ()
	{
	
	}
}
