using UnityEngine;

/// <summary>
/// 主角漂移距离：成就、任务和漂移关卡
/// </summary>
public class PlayerDrift {
	
	private static bool m_InDrift = false;
	private static float m_LastPosition = 0;
	
	//本局漂移的总距离
	private static float m_DriftDis = 0;
	
	/**
	 * 检测漂移(PlayerRun定时调用)
	 */
	public static void CheckDrift(){
		PlayerObject pPlayer = PlayerManager.GetPlayer();
		if(pPlayer == null)return;
		
		float pPosition = pPlayer.GetPosition();
		if(pPlayer.InDrift()){
			if(!m_InDrift){
				m_InDrift = true;
				AudioManager.Instance.PlayAudio(Config.DriftAudio);
			}else{
				m_DriftDis += pPosition - m_LastPosition;
				GKManager.Instance.ResetCurCount(m_DriftDis);
			}
		}else if(m_InDrift){
			m_InDrift = false;
			AudioManager.Instance.StopAudio(Config.DriftAudio);
		}
		m_LastPosition = pPosition;
	}
	
	/**
	 * 关卡结束，记录漂移距离
	 */
	public static void SendDrift(){
		AchDispose.DriftDis(m_DriftDis);
		
		m_DriftDis = 0;
		m_InDrift = false;
	}
}
