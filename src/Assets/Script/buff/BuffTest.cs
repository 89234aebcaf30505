/*
 * Debug keys, read each frame: key 1 shows the mission UI, keys 2 and 3 apply buffs 1005 and 1007
 * through BuffManager, and key 4 activates the achievement UI's object when it exists.
 */
using UnityEngine;

public class BuffTest : MonoBehaviour {
	
	public GameObject Target;
	private float EndPos;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Alpha1))
		{
			UIManager.GetUI<MissionUIMgr>().Show();
		}
		
		if(Input.GetKeyDown(KeyCode.Alpha2))
		{
			BuffManager.Instance.UseBuff(1005);
		}
		
		if(Input.GetKeyDown(KeyCode.Alpha3))
		{
			BuffManager.Instance.UseBuff(1007);
		}
		
		if(Input.GetKeyDown(KeyCode.Alpha4))
		{
			GameObject uiAch = UIManager.GetUI<AchUIMgr>().gameObject;
			if(uiAch){
				uiAch.SetActive(true);
			}else return;
		}
	}
	
	private void CreateBuffObj()
	{
	}
}
