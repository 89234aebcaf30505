using UnityEngine;

/// <summary>
/// 主角管理：对外的接口，转给当前的PlayerObject
/// </summary>
public class PlayerManager : ManagerBase {
	
	public static readonly PlayerManager Instance = new PlayerManager();
	
	//当前速度(CarMove刷新)
	public static float playerSpeed;
	
	private PlayerObject m_PlayerObject;
	
	public override void Init(){
		base.Init();
		
		EventManager.RegisterEvent(EventKey.BuffStart,ChangeMoveBuff,false);
		EventManager.RegisterEvent(EventKey.BuffEnd,ResetMoveBuff,false);
	}
	
	public static PlayerObject GetPlayer(){
		return Instance.m_PlayerObject;
	}
	
	/**
	 * 创建主角(加载车模型)，并开始超车和漂移检测
	 */
	public static void ResetPlayer(){
		if(Instance.m_PlayerObject == null){
			Instance.m_PlayerObject = new PlayerObject();
		}
		Instance.m_PlayerObject.ResetPlayer();
		
		PlayerRun.StartRun();
	}
	
	/**
	 * 离开场景，释放主角
	 */
	public static void ClearPlayer(){
		PlayerRun.StopRun();
		
		if(Instance.m_PlayerObject == null)return;
		Instance.m_PlayerObject.Release();
		Instance.m_PlayerObject = null;
	}
	
	public static void EnterHorMove(MoveType pMoveType){
		if(Instance.m_PlayerObject == null)return;
		Instance.m_PlayerObject.EnterHorMove(pMoveType);
	}
	
	public static void LevelHorMove(MoveType pMoveType){
		if(Instance.m_PlayerObject == null)return;
		Instance.m_PlayerObject.LevelHorMove(pMoveType);
	}
	
	public static void Puase(bool pIsPuase){
		if(Instance.m_PlayerObject == null)return;
		Instance.m_PlayerObject.Puase(pIsPuase);
	}
	
	public static void CheckOverTake(){
		if(Instance.m_PlayerObject == null)return;
		Instance.m_PlayerObject.CheckOverTake();
	}
	
	public static void HideJetEff(){
		if(Instance.m_PlayerObject == null)return;
		Instance.m_PlayerObject.HideJetEff();
	}
	
	//buff生效，改变主角速度
	private void ChangeMoveBuff(object[] pArgs){
		if(m_PlayerObject == null)return;
		m_PlayerObject.ChangeMoveBuff((BuffInfo)pArgs[0]);
	}
	
	//buff消失，恢复主角速度
	private void ResetMoveBuff(object[] pArgs){
		if(m_PlayerObject == null)return;
		m_PlayerObject.ChangeMoveBuff(new BuffInfo());
	}
}
