/*
 * Owns the player's car. ResetPlayer loads the car model asynchronously, and FinishLoadCarModel
 * adds physics, movement and rotation components, leaves the car paused and schedules
 * NoticeStartGame to unpause it through TimeManager. CarMove then reports speed through
 * OnSpeedChange, which drives drift, front wheels, centring, movement effects, engine pitch and
 * the speed UI. Several members return early while m_CarMove is null, that is before the load
 * finishes or after Release. The movement, jet and drift effects are also loaded asynchronously,
 * and their callbacks check the current state before they show anything.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerObject {
	
	private GameObject m_CarModel = null;
	private CarMove m_CarMove = null;
	private CarRotation m_CarRotation = null;
	
	/// <summary>
	/// Drift is allowed only while this is true. Clearing it through CanDrift stops a drift that is
	/// running.
	/// </summary>
	private bool m_CanDrift = false;
	private MoveType m_MoveType;
	private RoadType m_InRoadType = RoadType.Straight;
	private GameObject m_CarBody = null;
	private bool m_IsPuase;
	/// <summary>
	/// Holds the movement effect last requested. FinishLoadMoveFx compares against it to drop loads
	/// that have gone stale.
	/// </summary>
	private CarFxType m_CarFxType = CarFxType.None;
	private GameObject m_FxObject;
	private Transform m_BinMoveFx;
	/// <summary>
	/// Index 0 is the left jet anchor and index 1 the right. Both effect arrays follow the same
	/// order.
	/// </summary>
	private Transform[] m_JetTrans = new Transform[2];
	private GameObject[] m_Eff_Drift = new GameObject[2];
	private GameObject[] m_Eff_Jet = new GameObject[2];
	private GameObject m_Eff_JetRight = null;
	
	private RaycastHit m_RayHit;
	private bool m_RayHitNpc;
	private List<Transform> m_CheckForwardList;
	
	/// <summary>
	/// Holds the id of the last NPC reported to StoryManager, or -1 if none. An NPC is reported
	/// again only after a different NPC has been reported in between.
	/// </summary>
	private int m_DisNpcId = -1;
	
	private GameObject m_AniModel = null;
	private GameObject m_NormalModel = null;
	private GameObject m_TransormModel = null;
	
	private bool m_InTransorm = false;
	/// <summary>
	/// A hide requested before the car has loaded is kept here and applied in NoticeStartGame.
	/// </summary>
	private bool m_InHide = false;
	
	/// <summary>
	/// Stands in as the position until CarMove exists.
	/// </summary>
	private float m_RoadLen = 0;
	
	/// <summary>
	/// Holds the last speed and speed ratio reported. They are replayed whenever the road type or
	/// the transform state changes.
	/// </summary>
	private int m_CurSpeed;
	private float m_CurSpeedBL;
	
	private float m_Position = 0;
	/// <summary>
	/// Set by EnterJetEff and cleared by HideJetEff. It gates the drift flames and the re-showing
	/// of the jets.
	/// </summary>
	private bool isShowJet = false;
	public int ack = 0;
	
	private AudioObj m_AudioObj = null;
	
	public PlayerObject(){
		m_CheckForwardList = new List<Transform>();
	}
	
	/// <summary>
	/// Destroys any current car and starts the model load. If carModelId is 0 or matches no row,
	/// the default bee car path is used. The rest of the setup happens in FinishLoadCarModel.
	/// </summary>
	public void ResetPlayer(){
		m_MoveType = MoveType.None;
		
		if(m_CarModel != null){
			GameObject.DestroyObject(m_CarModel);
		}
		Model pModel = null;
		if(PlayerInfo.carModelId > 0){
			pModel = CsvTable<Model>.GetRow(PlayerInfo.carModelId);
		}
		string pAssPath = pModel != null ? pModel.AssetPath:"ExportRes/Car/Car_Bee.unity3d";
		AssetManager.LoadAsync(this,pAssPath,FinishLoadCarModel,(int)LOAD_PRI.PLAYER);
	}
	
	private void FinishLoadCarModel(AssetResout pAssetResout,params object[] pArgs){
		m_CarModel = pAssetResout.CreateGameObject();
		
		// Body, animation root and normal mesh are the children returned for levels 1, 2 and 3.
		m_CarBody = ToolDispose.FirstChildLevel(m_CarModel,1);
		m_AniModel = ToolDispose.FirstChildLevel(m_CarModel,2);
		m_NormalModel = ToolDispose.FirstChildLevel(m_CarModel,3);
		m_BinMoveFx = ToolDispose.GetChild(m_CarModel.transform,"moveFx");
		m_JetTrans[0] = ToolDispose.GetChild(CarModel.transform,"JetLeft");
		m_JetTrans[1] = ToolDispose.GetChild(CarModel.transform,"JetRight");
		
		// With gravity off and both position and rotation frozen, the physics engine never moves
		// or turns the car.
		Rigidbody pBody = m_CarModel.AddComponent<Rigidbody>();
		pBody.useGravity = false;
		pBody.constraints = RigidbodyConstraints.FreezePosition;
		pBody.freezeRotation = true;
		m_CarModel.AddComponent<PlayerEvent>();
		
		m_CarMove = m_CarModel.AddComponent<CarMove>();
		// Each stat is the base PlayerInfo value plus the GetGirlValue bonus for the matching
		// SkillAddType. ack is truncated to an int.
		float pMaxSpeed = PlayerInfo.maxSpeed + PlayerInfo.GetGirlValue((int)SkillAddType.SpeedMax,0,0);
		float pAcc = PlayerInfo.acc + PlayerInfo.GetGirlValue((int)SkillAddType.Acc,0,0);
		float pCornerSpeed = PlayerInfo.cornerSpeed + PlayerInfo.GetGirlValue((int)SkillAddType.CornerSpeed,0,0);
		
		ack = (int)(PlayerInfo.ack + PlayerInfo.GetGirlValue((int)SkillAddType.ack,0,0));
		m_CarMove.Init(pMaxSpeed,pAcc,pCornerSpeed,OnSpeedChange);
		
		CarDispose.HideOverTakeBox(m_CarModel);
		
		m_CarRotation = m_CarModel.AddComponent<CarRotation>();
		m_CarRotation.Init();
		
		// The car is placed with SetToLen(10,0) and stays paused until NoticeStartGame releases
		// it.
		m_CarMove.PrepareMove();
		
		m_CarMove.SetToLen(10,0);
		
		m_CarMove.Puase(true);

		Transform pCarTrans = m_CarModel.transform;
		// These are the two forward probes that CheckOverTake casts from. The list is cleared
		// first so a reload doesn't add them twice.
		m_CheckForwardList.Clear();
		m_CheckForwardList.Add(ToolDispose.GetChild(pCarTrans,"CheckForwardL"));
		m_CheckForwardList.Add(ToolDispose.GetChild(pCarTrans,"CheckForwardR"));
		
		AddAnimator(m_NormalModel);
		
		Model pTransformModel = null;
		// The transform model loads only when carTransormID is non-zero and a row exists for it.
		if(PlayerInfo.carTransormID != 0){
			pTransformModel = CsvTable<Model>.GetRow(PlayerInfo.carTransormID);
		}
		if(pTransformModel != null){
			AssetManager.LoadAsync(this,pTransformModel.AssetPath,FinishLoadTransorm,(int)LOAD_PRI.PLAYER);
		}

		// The accelerator sound plays only when the current stage's gkType is not the enum
		// default.
		if(GKManager.CurGKObject().gkType != default(GKType)){
			GameObject pAudioObj = AudioManager.Instance.Accelerator;
			if(pAudioObj){
				m_AudioObj = pAudioObj.GetComponent<AudioObj>();
			}
			if(m_AudioObj){
				m_AudioObj.PlayAudio();
			}
		}
		
		Transform pChatObj = ToolDispose.FirstChildLevel(m_CarModel,1).transform.FindChild("Pivot");
		if(pChatObj){
			pChatObj.gameObject.AddComponent<ChatParticipant>();
		}
		
		TimeManager.AddTimeBack(NoticeStartGame,0,1,1);
		
		GatFxManager.Instance.Init();
		// MeshModel picks the transform or the normal model from m_InTransorm. The material of
		// that model's "Mesh" child goes to BuffManager.
		Transform pMeshCarTrans = ToolDispose.GetChild(MeshModel.transform,"Mesh");
		if(pMeshCarTrans){
			BuffManager.CarCurMat = pMeshCarTrans.renderer.material;	
		}
	}
	
	/// <summary>
	/// Releases the pause set at load time. It also applies a hide that was requested while
	/// m_CarMove was still null, because HidePlayer only sets the flag in that case.
	/// </summary>
	private void NoticeStartGame(object[] pArgs){
		NPCManager.ActorNpcMove();
		m_CarMove.Puase(false);
		if(m_InHide){
			HidePlayer();
		}
		SceneManager.FinishLoadPlayer();
	}
	
	private void FinishLoadTransorm(AssetResout pAssetResout,params object[] pArgs){
		m_TransormModel = pAssetResout.CreateGameObject();
		
		if(m_TransormModel == null)return;
		
		// Assigning transform.parent keeps the world position. Restoring the local position
		// afterwards keeps the prefab's own offset, now relative to the animation root.
		Vector3 pVec3 = m_TransormModel.transform.localPosition;
		m_TransormModel.transform.parent = m_AniModel.transform;
		m_TransormModel.transform.localPosition = pVec3;
		
		CarDispose.HideOverTakeBox(m_TransormModel);
		
		m_TransormModel.SetActive(false);
	}
	
	/// <summary>
	/// A repeat of the current move type is ignored. The type is recorded even before CarMove
	/// exists. Left gives horizontal speed -1 with EnterTurnRight, and any other type gives +1 with
	/// EnterTurnLeft.
	/// </summary>
	public void EnterHorMove(MoveType pMoveType){
		if(m_MoveType == pMoveType)return;
		m_MoveType = pMoveType;
		if(m_CarMove == null)return;
		if(m_MoveType == MoveType.Left){
			m_CarMove.SetHorSpeed(-1);
			m_CarRotation.EnterTurnRight();
		}else{
			m_CarMove.SetHorSpeed(1);
			m_CarRotation.EnterTurnLeft();
		}
	}
	
	public void LowMove(){
		if(m_CarMove == null)return;
		
		m_CarMove.LowMove();
	}
	
	/// <summary>
	/// This acts only if the released type matches the current one. Releasing Left after Right was
	/// pressed does not stop the Right turn.
	/// </summary>
	public void LevelHorMove(MoveType pMoveType){ 
	    if(m_MoveType != pMoveType)return;
	    m_MoveType = MoveType.None;
		m_CarMove.SetHorSpeed(0);
		m_CarRotation.StopTurn();
	}
	
	public void StopDrift(){
		if(m_CarRotation == null)return;
		
		m_CarRotation.StopDrift();
	}
	
	public bool InTurnRoad{
		get{
			if(m_CarMove == null)return false;
			return m_CarMove.InTurnRoad;
		}
		set{
			if(m_CarMove == null)return;
			m_CarMove.InTurnRoad = value;
		}
	}
	
	public bool CanDrift{
		get{ 
			return m_CanDrift;
		} 
		set{
            m_CanDrift = value;
			
			if(!value){
				m_CarRotation.StopDrift();
			}
		}
	}
	
	/// <summary>
	/// Replaying the last speed re-evaluates drift and centring for the new road type straight
	/// away.
	/// </summary>
	public RoadType InRoadType{
	    get{
			return m_InRoadType;
		}
		set{
			m_InRoadType = value;
			OnSpeedChange(m_CurSpeed,m_CurSpeedBL);
		}
	}
	
	/// <summary>
	/// This is the speed callback given to CarMove.Init, and it is ignored while paused. A drift
	/// starts when drift is allowed, the ratio is at least Config.InDriftSpeed and the car is not
	/// transformed. The front wheel turns -1 on a LeftCurve and 1 on any other road type. Otherwise
	/// the car drives straight with its wheels centred, and the jets are shown again if they are
	/// active. Centring needs a turn road and a speed of at least 30, so a speed of 29 on a curve
	/// stops it.
	/// </summary>
	private void OnSpeedChange(int pCurSpeed,float pSpeedBL){
		if(m_IsPuase)return;
		m_CurSpeed = pCurSpeed;
		m_CurSpeedBL = pSpeedBL;
		if(m_CanDrift && pSpeedBL >= Config.InDriftSpeed && !m_InTransorm){
			m_CarRotation.StartDrift(InRoadType);
			m_CarMove.TurnFrontWheel(InRoadType == RoadType.LeftCurve ? -1 : 1);
			EnterMoveFx(CarFxType.Drift);
			EnterDriftEff();
		}else{
			m_CarRotation.StopDrift();
			EnterMoveFx(CarFxType.Straight);
			m_CarMove.TurnFrontWheel(0);
			CheckJetEff();
		}
		if(InTurnRoad && pCurSpeed >= 30){
			m_CarMove.StartCenterMove(InRoadType);
		}else{
			m_CarMove.StopCenterMove();
		}
		if(m_AudioObj != null){
			m_AudioObj.PitchChange(pSpeedBL);
		}
		
		//显示当前速度
		UIManager.GetUI<UIGame>().UpdateSpeed(ref pCurSpeed);
	}
	
	public void SetHorHitMove(float pSpeed){
		m_CarMove.SetHorHitMove(pSpeed);
	}
	
	/// <summary>
	/// Any positive percent also removes speed buffs before the speed is cut.
	/// </summary>
	public void ReduceCurSpeed(float pPercent){
		if(pPercent > 0.0f){
			BuffManager.Instance.BuffListRemoveSpeed();
		}
		m_CarMove.ReduceCurSpeed(pPercent);
	}

	/// <summary>
	/// The length is stored so that GetPosition still has a value before CarMove exists.
	/// </summary>
	public void SetToLen(float pRoadLen){
		m_RoadLen = pRoadLen;
		if(m_CarMove != null){
			m_CarMove.SetToLen(pRoadLen,0);
			m_CarMove.StartMove(false);
		}
	}
	
	/**
	 * 获取当前位置
	 */
	public float GetPosition(){
		if(m_CarMove == null){
			return m_RoadLen;
		}
		return m_CarMove.GetPosition();
	}
	
	/**
	 * 刷新坐标
	 */
	public void ReflashPosition(){
		if(m_CarMove == null){
			m_Position = m_RoadLen;
		}else{
			m_Position= m_CarMove.GetPosition();
		}
	}
	
	public float Position(){
		return m_Position;
	}

	/// <summary>
	/// A buff with a positive MaxSpeed also shows the jet effect.
	/// </summary>
	public void ChangeMoveBuff(BuffInfo pBuffInfo){
		if(m_CarMove == null)return;
		m_CarMove.ChangeMoveBuff(pBuffInfo);
		if(pBuffInfo.MaxSpeed > 0){
			EnterJetEff();
		}
	}
	
	public int GetBodyDirection(){
		return m_CarMove.GetBodyDirection();
	}
	
	/// <summary>
	/// Setting m_IsPuase makes OnSpeedChange ignore later reports. This also hides the movement
	/// effect and pauses the engine sound.
	/// </summary>
	public void StopMove(){
		m_IsPuase = true;
		if(m_CarMove != null){
			m_CarMove.StopMove();
		}
		if(m_FxObject != null){
			m_FxObject.SetActive(false);
		}
		if(m_AudioObj != null){
			m_AudioObj.PauseAudio();
		}
	}
	
	public GameObject CarBody{
		get{
			return m_CarBody;
		}
	}
	
	public GameObject CarModel{
		get{
			return m_CarModel;
		}
	}
	
	/// <summary>
	/// Returns null while transformed if the transform model has not loaded.
	/// </summary>
	public GameObject MeshModel{
		get{
			return m_InTransorm ? m_TransormModel : m_NormalModel;
		}
	}
	
	public void Puase(bool pIsPuase){
		m_IsPuase = pIsPuase;
		if(m_CarMove != null){
			m_CarMove.Puase(m_IsPuase);
		}
	}
	
	/// <summary>
	/// Pauses, clears buffs, drops the component and model references, then destroys the car.
	/// Afterwards, members that check for a null m_CarMove do nothing.
	/// </summary>
	public void Release(){
		Puase(true);
		
		FadeManager.m_Fade.SetActive(false);
		
		BuffManager.Instance.BuffListRelease();
		
		m_CarMove = null;
		m_CarRotation = null;
		
		m_NormalModel = null;
		m_TransormModel = null;
		
		GameObject.DestroyObject(m_CarModel);
		
		if(m_AudioObj != null){
			m_AudioObj.StopAudio();
		}
	}
	
	/// <summary>
	/// Skips a type already requested and cars that have no moveFx anchor. The type travels with
	/// the load so the callback can check it.
	/// </summary>
	private void EnterMoveFx(CarFxType pCarFxType){
		if(m_CarFxType == pCarFxType || m_BinMoveFx == null)return;

		m_CarFxType = pCarFxType;
		
		int pEffId = PlayerConst.CarFxTypeDict[m_CarFxType];
		string pAssPath = CsvTable<Effect>.GetRow(pEffId).AssetPath;
		AssetManager.LoadAsync(this,pAssPath,FinishLoadMoveFx,(int)LOAD_PRI.PLAYER,m_CarFxType);
	}
	
	/// <summary>
	/// For example, if Drift is requested and Straight follows before the Drift load finishes, the
	/// Drift result is dropped. A load that is kept replaces the old effect at the anchor's origin.
	/// </summary>
	private void FinishLoadMoveFx(AssetResout pAssetResout,params object[] pArgs){
		if(m_CarFxType != (CarFxType)pArgs[0]){
			return;
		}
		
		if(m_FxObject != null){
			GameObject.DestroyObject(m_FxObject);
		}
		
		m_FxObject = pAssetResout.CreateGameObject();
		
		if(m_FxObject != null){
			m_FxObject.transform.parent = m_BinMoveFx;
			m_FxObject.transform.localPosition = new Vector3(0,0,0);
			m_FxObject.transform.localRotation = Quaternion.Euler(0,0,0);
		}
	}
	
	private void CheckJetEff(){
		if(isShowJet){
			EnterJetEff();
		}
	}
	
	/// <summary>
	/// Drift flames show only while the jet is active and both anchors exist.
	/// </summary>
	private void EnterDriftEff(){
		if(isShowJet == false || m_JetTrans[0] == null || m_JetTrans[1] == null)return;
		
		string pAssPath = CsvTable<Effect>.GetRow(PlayerConst.driftId).AssetPath;
		AssetManager.LoadAsync(this,pAssPath,FinishLoadDriftEff,(int)LOAD_PRI.PLAYER);
	}
	
	/// <summary>
	/// Does nothing if the road became Curve or Straight while loading. It hides the jets and
	/// creates the pair of drift effects once. It mirrors their rotation for a LeftCurve.
	/// </summary>
	private void FinishLoadDriftEff(AssetResout pAssetResout,params object[] pArgs){
		if(InRoadType == RoadType.Curve || InRoadType == RoadType.Straight){
			return;
		}
		
		if(m_Eff_Jet[0] != null && m_Eff_Jet[1] != null){
			for(int i=0; i<m_Eff_Jet.Length; i++){
				m_Eff_Jet[i].SetActive(false);
			}
		}
		
		if(m_Eff_Drift[0] == null || m_Eff_Drift[1] == null){
			for(int i=0; i<m_Eff_Drift.Length; i++){
				m_Eff_Drift[i] = pAssetResout.CreateGameObject();
				m_Eff_Drift[i].transform.parent = m_JetTrans[i];
			}
		}
		
		for(int i=0; i<m_Eff_Drift.Length; i++){
			m_Eff_Drift[i].transform.localPosition = Vector3.zero;
			m_Eff_Drift[i].transform.localRotation = InRoadType == RoadType.LeftCurve ? Quaternion.Euler(90,180,0) : Quaternion.Euler(-90,0,0);
			m_Eff_Drift[i].transform.localScale = new Vector3(1.63f,1.63f,1.63f);
			m_Eff_Drift[i].SetActive(true);
		}
	}
	
	private void HideDriftEff(){
		for(int i=0; i<m_Eff_Drift.Length; i++){
			if(m_Eff_Drift[i] != null){
				m_Eff_Drift[i].SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// The effect is reloaded on every call, but FinishLoadJetEff creates the pair only once and
	/// reuses it afterwards.
	/// </summary>
	public void EnterJetEff(){
		if(m_JetTrans[0] == null || m_JetTrans[1] == null)return;
		isShowJet = true;

		string pAssPath = CsvTable<Effect>.GetRow(PlayerConst.jetId).AssetPath;
		AssetManager.LoadAsync(this,pAssPath,FinishLoadJetEff,(int)LOAD_PRI.PLAYER);
	}
	
	private void FinishLoadJetEff(AssetResout pAssetResout,params object[] pArgs){
		if(m_Eff_Drift[0] != null || m_Eff_Drift[1] != null){
			for(int i=0; i<m_Eff_Drift.Length; i++){
				m_Eff_Drift[i].SetActive(false);
			}
		}
		
		if(m_Eff_Jet[0] == null || m_Eff_Jet[1] == null){
			for(int i=0; i<m_Eff_Jet.Length; i++){
				m_Eff_Jet[i] = pAssetResout.CreateGameObject();
				m_Eff_Jet[i].transform.parent = m_JetTrans[i];
				m_Eff_Jet[i].transform.localPosition = Vector3.zero;
				m_Eff_Jet[i].transform.localRotation = Quaternion.Euler(-90,0,0);
				m_Eff_Jet[i].transform.localScale = Vector3.one * 1.5f;
			}
		}
		
		for(int i=0; i<m_Eff_Jet.Length; i++){
			if(m_Eff_Jet[i] != null){
				m_Eff_Jet[i].SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Hides the drift flames as well as the jets, and stops OnSpeedChange from showing the jets
	/// again.
	/// </summary>
	public void HideJetEff(){
		isShowJet = false;
		HideDriftEff();
		for(int i=0; i<m_Eff_Jet.Length; i++){
			if(m_Eff_Jet[i] != null){
				m_Eff_Jet[i].SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Casts from each probe up to Config.OverTakeDis against the car layer, and the first hit is
	/// used. Every hit is reported to OverTakeCar. StoryManager hears about an NPC only when it
	/// differs from the last one reported and is within Config.ZhiYinDis.
	/// </summary>
	public void CheckOverTake(){
		m_RayHitNpc = false;
		foreach(Transform pTransform in m_CheckForwardList){
			if(Physics.Raycast(pTransform.position,pTransform.forward,out m_RayHit,Config.OverTakeDis,CarConst.CarLayer)){
				m_RayHitNpc = true;
				break;
			}
		}
		
		if(m_RayHitNpc == false)return;
		
		ObjectData pObject = m_RayHit.collider.gameObject.transform.root.GetComponent<ObjectData>();
		if(pObject == null)return;
		OverTakeCar.NearCar(pObject.objectId);
		
		if(pObject.objectId != m_DisNpcId && m_RayHit.distance <= Config.ZhiYinDis){
			m_DisNpcId = pObject.objectId;
			StoryManager.NoticeNearNpc(pObject.objectId);
		}
	}
	
	public bool InDrift(){
		if(m_CarRotation == null)return false;
		return m_CarRotation.InDrift;
	}
	
	/// <summary>
	/// Cuts the speed and pauses movement. SetNotHitNpc unpauses after Config.HitStopTime unless
	/// the car has been released by then.
	/// </summary>
	public void HitNpc(){
		ReduceCurSpeed(Config.HitDropSpeed);
		m_CarMove.Puase(true);
		
		TimeManager.AddTimeBack(SetNotHitNpc,0,Config.HitStopTime,1);
	}
	
	private void SetNotHitNpc(object[] pArgs){
		if(m_CarMove == null)return;
		m_CarMove.Puase(false);
	}
	
	/// <summary>
	/// Whether the Animator already existed or not, its controller is set to the one loaded from
	/// "Animator/Player".
	/// </summary>
	public void AddAnimator(GameObject pGameObj){
		if(pGameObj == null)return;
		
		string pAniPath = "Animator/Player";
		
		Animator pAnimator = pGameObj.GetComponent<Animator>();
		if(!pAnimator){
			pAnimator = pGameObj.AddComponent<Animator>();
			pAnimator.runtimeAnimatorController = Resources.Load(pAniPath) as RuntimeAnimatorController;
		}else{
			pAnimator.runtimeAnimatorController = Resources.Load(pAniPath) as RuntimeAnimatorController;
		}
	}
	
	/// <summary>
	/// The sideways offset is the body's local x, or 0 before the model loads.
	/// </summary>
	public float GetHorLen(){
		if(CarBody == null)return 0;
		return CarBody.transform.localPosition.x;
	}
	
	/// <summary>
	/// Needs a configured transform id and Config.canTransform. Replaying the speed stops any
	/// drift, because drift is blocked while transformed.
	/// </summary>
	public bool TryTransorm(){
		if(PlayerInfo.carTransormID <= 0 || !Config.canTransform){
			return false;
		}
		
		m_InTransorm = true;
		
		RefreshMeshModel();
		
		OnSpeedChange(m_CurSpeed,m_CurSpeedBL);
		
		return true;
	}
	
	public void StopTransorm(){
		m_InTransorm = false;
		
		RefreshMeshModel();
		
		OnSpeedChange(m_CurSpeed,m_CurSpeedBL);
	}
	
	public bool InTransorm{
		get{
			return m_InTransorm;
		}
	}
	
	/// <summary>
	/// If the target model is missing, nothing changes. m_InTransorm can then disagree with the
	/// visible mesh until the transform model loads.
	/// </summary>
	private void RefreshMeshModel(){
		GameObject pCurModel = null;
		GameObject pOtherModel = null;
		
		if(m_InTransorm){
			pCurModel = m_TransormModel;
			pOtherModel = m_NormalModel;
		}else{
			pCurModel = m_NormalModel;
			pOtherModel = m_TransormModel;
		}
		
		if(pCurModel == null)return;
		if(pOtherModel != null)pOtherModel.SetActive(false);
		pCurModel.SetActive(true);
	}
	
	public float GetCurMoveSpee(){
		if(m_CarMove == null)return 0;
		return m_CarMove.GetCurMoveSpee();
	}

	/// <summary>
	/// Before the car loads, only the flag is set, and NoticeStartGame hides the car later.
	/// </summary>
	public void HidePlayer(){
		m_InHide = true;
		if(m_CarMove != null){
			m_CarModel.SetActive(false);
			StopMove();
		}
	}
	
	public bool InHide(){
		return m_InHide;
	}
	
	/// <summary>
	/// Before the model exists, this returns the last reported speed.
	/// </summary>
	public float GetTargetSpeed()
	{
		if (m_CarModel == null)
			return m_CurSpeed;
		else
			return m_CarMove.CurTargetSpeed;
	}
}
