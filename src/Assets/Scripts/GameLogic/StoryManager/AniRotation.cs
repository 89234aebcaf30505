/*
 * Starts the object at a random 0–359 degree yaw, then spins it around Y at TurnSpeed degrees per
 * second.
 */
using UnityEngine;

public class AniRotation : MonoBehaviour {
	
	public float TurnSpeed = 200;
	
	void Start () {
		var rot = Random.Range(0, 360);
		transform.Rotate(new Vector3(0, rot, 0));
	}
	
	
	void Update () {
		transform.Rotate(new Vector3(0, TurnSpeed * Time.deltaTime, 0));
	}
}
