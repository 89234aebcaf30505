using UnityEngine;

/// <summary>
/// 主角碰撞事件：道具、道路触发块、NPC和超车框
/// </summary>
public class PlayerEvent : MonoBehaviour {
	
	void OnTriggerEnter(Collider pCollider){
		DoEvent(pCollider.gameObject);
	}
	
	void OnCollisionEnter(Collision pCollision){
		DoEvent(pCollision.gameObject);
	}
	
	private void DoEvent(GameObject pObject){
		PlayerObject pPlayer = PlayerManager.GetPlayer();
		if(pPlayer == null)return;
		
		//拾取道具
		if(pObject.tag.Equals("Prop")){
			PropEvent.DoPropEvent(pObject);
			return;
		}
		
		//到达道路中间，加载下一条路，换天空盒
		if(pObject.name.Equals(SceneConst.RoadMiddle)){
			SceneManager.CreateNextRoad();
			ObjectData pSkybox = pObject.GetComponent<ObjectData>();
			if(pSkybox != null){
				SceneManager.SetSkybox(pSkybox.objectId);
			}
			return;
		}
		
		//进弯
		if(pObject.name.Equals(SceneConst.EnterTurn)){
			SceneSet pSceneSet = pObject.GetComponent<SceneSet>();
			pPlayer.InTurnRoad = true;
			pPlayer.CanDrift = pSceneSet.canDrift;
			pPlayer.InRoadType = pSceneSet.roadType;
			return;
		}
		
		//出弯
		if(pObject.name.Equals(SceneConst.LevelTurn)){
			pPlayer.InTurnRoad = false;
			pPlayer.CanDrift = false;
			pPlayer.InRoadType = RoadType.Straight;
			return;
		}
		
		ObjectData pObjectData = pObject.transform.root.GetComponent<ObjectData>();
		if(pObjectData == null || pObjectData.objectType != ObjectType.NPC)return;
		
		//穿过NPC的超车框
		if(pObject.name.Equals(CarConst.OverTakeBox)){
			OverTakeCar.TryOverTake(pObjectData.objectId);
			return;
		}
		
		HitNpc(pPlayer,pObjectData);
	}
	
	/**
	 * 撞到NPC
	 */
	private void HitNpc(PlayerObject pPlayer,ObjectData pObjectData){
		//已撞毁的车
		if(pObjectData.param != 0)return;
		
		NPCObject pNpcObject = NPCManager.GetNpcObject(pObjectData.objectId);
		if(pNpcObject == null)return;
		
		//刚超过的、被导弹打中的、还没拦住主角的警车，都不算碰撞
		if(pNpcObject.beOverTake || pNpcObject.MissileOverTake || !pNpcObject.policeCanHit)return;
		
		//幻影穿过车辆
		if(Phantom.isPhantom)return;
		
		pNpcObject.HitNpc(pPlayer.ack);
		
		//护盾和变身不受撞击影响
		if(Shield.m_IsShield || Sprint.isTransform)return;
		
		pPlayer.HitNpc();
		pPlayer.SetHorHitMove(pPlayer.GetBodyDirection() * Config.HorHitStartSpeed);
		
		GKManager.Instance.HitNpc();
	}
}
