/*
 * Creates itself on first use as a component on the main camera. After 1 s it runs DoCheckDrift
 * every 0.04 s, and while running is on, that step refreshes the player's position, overtaking and
 * drift. StartOverTake starts a coroutine that retries TryOverTakeCar every 0.1 s until it
 * succeeds. m_InOverTake stops a second coroutine from starting while one runs.
 */
using UnityEngine;
using System.Collections;

public class PlayerRun : MonoBehaviour {
	
	private static PlayerRun m_Instance;
	
	private bool m_InRun;
	private bool m_InOverTake;
	
	private static PlayerRun GetInstance(){
		if(m_Instance == null){
			m_Instance = Camera.main.gameObject.AddComponent<PlayerRun>();
			m_Instance.Init();
		}
		
		return m_Instance;
	}
	
	public static void StartRun(){
		GetInstance().m_InRun = true;
	}
	
	public static void StopRun(){
		GetInstance().m_InRun = false;
	}
	
	public static void StartOverTake(){
		if(GetInstance().m_InOverTake)return;
		GetInstance().m_InOverTake = true;
		GetInstance().StartCoroutine("CheckOverTakeCar");
	}
	
	private void Init(){
		InvokeRepeating("DoCheckDrift",1.0f,0.04f);
	}
	
	private void DoCheckDrift(){
		if(!m_InRun)return;
		
		if(PlayerManager.GetPlayer() != null){
			PlayerManager.GetPlayer().ReflashPosition();
		}
		PlayerManager.CheckOverTake();
		
		PlayerDrift.CheckDrift();
	}
	
	private IEnumerator CheckOverTakeCar(){
		while(!OverTakeCar.TryOverTakeCar()){
			yield return new WaitForSeconds(0.1f);
		}
		m_InOverTake = false;
	}
}
