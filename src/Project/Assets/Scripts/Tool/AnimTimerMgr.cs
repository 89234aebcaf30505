/*
 * Creates and returns a GameObject named "_AnimTimer" that holds an idle AnimTimer.
 */
using UnityEngine;
 
public class AnimTimerMgr {
	public static GameObject CreateTimer(){
		GameObject pObj = new GameObject();
		pObj.name = "_AnimTimer";
		pObj.AddComponent<AnimTimer>();
		return pObj;
	}
}
