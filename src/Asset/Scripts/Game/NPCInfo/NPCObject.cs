/*
 * Represents one NPC car: its table row, HP, its AI behaviours, and a model carrying movement,
 * rotation and raycast probe points. The constructor sets up data only. LoadNpcModel loads the
 * asset asynchronously, and FinishLoadNpc adds the components, so many methods check m_CarMove or
 * m_NPCModel for null until that has happened. HitNpc applies damage and either kills the car
 * through DoDie, which plays effects and has NPCManager delete it after the hit animation, or
 * knocks it sideways. Pooled objects come back through ResetNpcId, which restores HP, AI and
 * speed.
 */
using UnityEngine;
using System.Collections.Generic;

public class NPCObject {

    /// <summary>
    /// Runtime id assigned by NPCManager; it changes when a pooled object is reused.
    /// </summary>
    protected int m_NpcId;
    protected int m_TemplateId;
    protected GameObject m_NPCModel;
    protected GameObject m_CarBody;
    protected GameObject m_MeshModel;
    protected GameObject m_ShadowModel;
    protected CarMove m_CarMove;
    /// <summary>
    /// Road position kept while there is no model; GetPosition returns it until m_CarMove exists,
    /// and FinishLoadNpc places the car there.
    /// </summary>
    protected float m_InRoadLen;
    protected float m_VerDis;
    /// <summary>
    /// One hit buffer shared by every raycast in this class.
    /// </summary>
    protected RaycastHit m_RayHit;
    protected Transform m_CheckLeft;
    protected Transform m_CheckRight;
    /// <summary>
    /// Stored so that a pause requested before the model loads is applied in FinishLoadNpc.
    /// </summary>
    protected bool m_IsPuase;
    public int m_Ranking = 0;

    private bool m_InLoadHead;
    private TextMesh m_LabText;
    /// <summary>
    /// Set by ShowHead even before loading, so FinishLoadNpc can show the head once the model
    /// exists.
    /// </summary>
    private bool m_InShowHead;
    private GameObject m_HeadObj;
    private CarRotation m_CarRotation;
    protected List<Transform> m_CheckForwardList;
    /// <summary>
    /// While false, NpcUpdate skips every AI behaviour; pooling toggles it through SetEnable.
    /// </summary>
    private bool m_Enable = true;

    public bool IsActor;//是不是重要的NPC
    public bool IsPolice;
    /// <summary>
    /// When this is 0 or more, FinishLoadNpc moves the spawn forward to NPCBirthMgr's next birth
    /// point if that point lies further along.
    /// </summary>
    public int pointLockNpdId = -1;
    private int m_HP;
    public Npc NpcRow;
    public bool beOverTake = false;

    private List<NABase> m_NpcAiList;
    private GameObject m_FxObject;
    private bool m_InDie;
    private ObjectData m_objData;
    public bool MissileOverTake = false;
    public bool policeCanHit =true;
    private Material m_CurMat;

    public NPCObject(int pNPCId, int pTemplateId, bool pIsActor = false)
    {
        m_NpcId = pNPCId;
        m_TemplateId = pTemplateId;
        NpcRow = CsvTable<Npc>.GetRow(m_TemplateId);
        m_HP = CsvTable<Npc>.GetRow(m_TemplateId).HP;
        m_CheckForwardList = new List<Transform>();
        // A car counts as police when its AI types include Pursue; police start with policeCanHit
        // false and are never pooled.
        IsPolice = ToolMath.IntInValues(NpcRow.AIType, (int)NAType.Pursue);
        IsActor = pIsActor;
        policeCanHit = !IsPolice;
        NABase npcAi = null;
        m_NpcAiList = new List<NABase>();
        foreach (int aiType in NpcRow.AIType)
        {
            // Creates one behaviour per AI type; types for which CreateNpcAi returns null are
            // skipped.
            npcAi = NABase.CreateNpcAi((NAType)aiType, this);
            if (npcAi != null)
            {
                m_NpcAiList.Add(npcAi);
            }
        }
    }

    public void ResetNpcId(int pNpcId)
    {
        m_NpcId = pNpcId;
        // m_objData exists only after FinishLoadNpc; pooled objects always have it, because
        // CanReUse requires a loaded model.
        m_objData.objectId = pNpcId;
        // Clears the dead marker that DoDie sets.
        m_objData.param = 0;
        m_InDie = false;
        beOverTake = false; 
        m_HP = CsvTable<Npc>.GetRow(m_TemplateId).HP;
        m_CarMove.ResetHorLen();
        foreach (NABase npcAi in m_NpcAiList)
        {
            npcAi.Reset();
        }
        // Picks a fresh random top speed from the player's current speed.
        ResetCurMaxSpeed();
        policeCanHit = !IsPolice;
    }

    //a.加载模型
    public void LoadNpcModel()
    {
        // The asset path comes from the Model row the template points to; the result arrives in
        // FinishLoadNpc.
        string assetName = CsvTable<Model>.GetRow(NpcRow.ModelID).AssetPath;
        AssetManager.LoadAsync(this, assetName, FinishLoadNpc, AssetGroup.SceneElement);
    }

    public int NpcId
    {
        get { return m_NpcId; }
    }

    public int TemplateId
    {
        get { return m_TemplateId; }
    }

	public int HP
    {
        get { return m_HP; }
    }

    public int Ranking
    {
        get { return m_Ranking; }
        // Setting the ranking also refreshes the label above the car.
        set { m_Ranking = value; RankingView(); }
    }

    public GameObject MeshModel
    {
        get { return m_MeshModel; }
    }

    public GameObject ShadowModel
    {
        get { return m_ShadowModel; }
    }

    public GameObject NpcModel
    {
        get { return m_NPCModel; }
    }

    public Material NpcMat
    {
        get { return m_CurMat; }
    }

    //b.取得小车对象
    public void FinishLoadNpc(AssetResout pAssetResout, params object[] pArgs)
    {
        m_NPCModel = pAssetResout.CreateGameObject();
        m_CarBody = ToolDispose.FirstChildLevel(m_NPCModel, 1);
        m_MeshModel = ToolDispose.FirstChildLevel(m_NPCModel, 3);
        Transform shadow = ToolDispose.GetFuzzyChild(m_NPCModel.transform, "_shadow");       
        // A missing shadow is logged and m_ShadowModel stays null.
        if (shadow == null)
        {
            Debug.LogError("shadow is null of npc " + TemplateId);
        }
        else {
            m_ShadowModel = shadow.gameObject;
        }
        if (IsActor)
        {
            Transform curMat = ToolDispose.GetChild(m_NPCModel.transform, "Mesh");
            if (curMat != null)
                m_CurMat = new Material(curMat.renderer.material);
            else 
                Debug.LogError("Material is null" + TemplateId);
        }
        // Tags the GameObject with this id and the NPC type; DoDie later sets param to 1.
        m_objData = m_NPCModel.AddComponent<ObjectData>();
        m_objData.objectId = NpcId;
        m_objData.objectType = ObjectType.NPC;
        m_objData.param = 0;
        m_CarMove = m_NPCModel.AddComponent<CarMove>();
        // Actors use the table speeds. Normal cars take the player's target speed as their
        // maximum, or 0 without a player. Police copy the player stats, get FixPlayerSpeed set to
        // Config.PursueSpeedBL, and gain a gravity-free, frozen Rigidbody plus NPCEvent.
        if (IsActor)
        {
            m_CarMove.Init(NpcRow.MaxSpeed, NpcRow.Acc, NpcRow.CornerSpeed);
        }
        else if(!IsPolice)
        {
            PlayerObject player = PlayerManager.GetPlayer();
            float maxSpeed = player == null ? 0 : player.GetTargetSpeed();
            
            m_CarMove.Init(maxSpeed, NpcRow.Acc, NpcRow.CornerSpeed);
        }
        else { 
            m_CarMove.FixPlayerSpeed = Config.PursueSpeedBL;
            m_CarMove.Init(PlayerInfo.maxSpeed, PlayerInfo.acc, PlayerInfo.cornerSpeed);
            Rigidbody rigidbody = m_NPCModel.AddComponent<Rigidbody>();
            rigidbody.useGravity = false;
            rigidbody.constraints = RigidbodyConstraints.FreezePosition;
            rigidbody.freezeRotation = true;
            m_NPCModel.AddComponent<NPCEvent>();

            CarDispose.HideOverTakeBox(m_CarBody);
        }

        m_CarMove.PrepareMove();
        if (pointLockNpdId >= 0)
        {
            float nextLen = NPCBirthMgr.GetNextBirthPoint();
            if (nextLen > m_InRoadLen)
                m_InRoadLen = nextLen;
        }
        // Applies the stored position now that m_CarMove exists; SetToLen also starts movement.
        SetToLen(m_InRoadLen, m_VerDis);

        m_CarRotation = m_NPCModel.AddComponent<CarRotation>();
        m_CarRotation.Init();

        //获取检测点
        Transform npcModelTrans = m_NPCModel.transform;
        m_CheckLeft = ToolDispose.GetChild(npcModelTrans, "CheckLeft");
        m_CheckRight = ToolDispose.GetChild(npcModelTrans, "CheckRight");

        // Forward probes used by FrontHasCar, added in left-then-right order.
        m_CheckForwardList.Add(ToolDispose.GetChild(npcModelTrans, "CheckForwardL"));
        m_CheckForwardList.Add(ToolDispose.GetChild(npcModelTrans, "CheckForwardR"));

        //显示头像
        if (m_InShowHead)
        {
            // A head requested before the model existed is loaded now.
            ShowHead();
        }

        m_NPCModel.AddComponent<NPCAnim>();
        m_NPCModel.GetComponent<NPCAnim>().Init(m_NPCModel);
        AddAnimator();
        AudioManager.Instance.PlayAudio(NpcRow.BirthMusic);

        if (m_IsPuase)
        {
            // A pause requested before loading is applied only now, once the components exist.
            Pause(true);
        }

        RankingView();

        ResetCurMaxSpeed();
        // Police play audio 222 while unpaused; Pause(true) and Release stop it.
        if (IsPolice && !m_IsPuase)
        { 
            AudioManager.Instance.PlayAudio(222);
        }
    }

    public void SetToLen(float pRoadLen, float pVerDis)
    {
        // Stored even without a model, so FinishLoadNpc can apply it later.
        m_InRoadLen = pRoadLen;
        m_VerDis = pVerDis;
        if (m_CarMove != null)
        {
            m_CarMove.SetToLen(pRoadLen, pVerDis);
            // Every placement restarts movement.
            m_CarMove.StartMove(IsPolice);
        }
    }

    public bool HitNpc(int pATK, bool pHitByPlayer = true)
    {
        if (m_InDie)
        {
            // A car that is already dying counts as killed again, so callers get true.
            return true;
        }
        bool isDie = false;
        // Damage is ATK minus DEF. For example, ATK 30 against DEF 10 removes 20 HP, while ATK 10
        // against DEF 10 changes nothing and returns false.
        int realDam = pATK - NpcRow.DEF;
        if (realDam <= 0)
            return isDie;
        m_HP -= realDam;
        // Actors never die: at 0 HP or below they are knocked aside like a car that survived.
        if (m_HP <= 0 && !IsActor)
        {
            isDie = true;
            DoDie(pHitByPlayer);
        }
        else {
            // Needs the loaded model, because NPCAnim is only added in FinishLoadNpc.
            m_NPCModel.GetComponent<NPCAnim>().PlayJumpAnim(m_NPCModel.GetComponent<NPCAnim>().ResetAnim);
            JumpToSide();
        }
        return isDie;
    }

    public virtual void DoDie(bool pHitByPlayer) {       
        m_CarMove.FixPlayerSpeed = 1.0f;
        // param 1 marks the object as dead in its ObjectData; TryResetParam schedules the reset
        // back to 0.
        m_objData.param = 1;
        NPCManager.TryResetParam(NpcId);
        //被撞到
        m_InDie = true;
        // Only kills by the player are reported to GKManager.
        if (pHitByPlayer)
        {
            NoticeNpcDie();
        }

        AudioManager.Instance.PlayAudio(Config.BumbAudio);
        string assetName = CsvTable<Effect>.GetRow(1003).AssetPath;
        // Passing the id lets FinishBirthFx ignore the effect if the id has changed by the time it
        // loads.
        AssetManager.LoadAsync(this, assetName, FinishBirthFx, AssetGroup.SceneElement, NpcId);

        //播放死亡动画
        m_NPCModel.GetComponent<NPCAnim>().PlayHitAnim(DestroyObject);

        CarType carType = (CarType)NpcRow.Type;
        AchDispose.DesCar(carType, 1);
    }

    public void ResetParam()
    {
        m_objData.param = 0;
    }

    //销毁物体
    private void DestroyObject()
    {
        // DeleteNpc releases the model and removes this id from the live and actor collections.
        NPCManager.DeleteNpc(m_NpcId);        
    }

    /// <summary>
    /// pLeft and pRight keep their incoming values when a ray hits nothing within pRayLen.
    /// </summary>
    public void GetLeftRightDis(int pRayLen, ref float pLeft, ref float pRight)
    {
        if (Physics.Raycast(m_CheckLeft.position, m_CheckLeft.right, out m_RayHit, pRayLen))
        {
            pLeft = m_RayHit.distance;
        }
        if (Physics.Raycast(m_CheckRight.position, m_CheckRight.right, out m_RayHit, pRayLen))
        {
            pRight = m_RayHit.distance;
        }
    }

    public bool FrontHasCar(int pRayLen, int pLayer) {
        foreach (Transform trans in m_CheckForwardList)
        {
            // Returns true as soon as either forward probe hits something on pLayer within
            // pRayLen.
            if (Physics.Raycast(trans.position, trans.forward, out m_RayHit, pRayLen, pLayer))
            {
                return true;
            }
        }
        return false;
    }

    private void FinishBirthFx(AssetResout pAssetResout, params object[] pArgs)
    {
        int npcId = (int)pArgs[0];
        // Ignores the effect if this object's id has changed since the request.
        if (npcId != NpcId)
        {
            return;
        }
        if (m_MeshModel == null) {
            return;
        }
        GameObject tempObject = pAssetResout.CreateGameObject();
        m_FxObject = tempObject;
        if (tempObject != null)
        {
            tempObject.transform.parent = m_MeshModel.transform;
            tempObject.transform.localPosition = Vector3.zero;
            tempObject.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
            tempObject.transform.localScale = Vector3.one;
            // The effect sits at the mesh origin and is removed by EfffectDestroy after a DesTime
            // of 1.
            tempObject.AddComponent<EfffectDestroy>();
            tempObject.GetComponent<EfffectDestroy>().DesTime = 1.0f;
        }
    }

    public void JumpToSide()
    {
        // A ray that misses leaves 5 in place, so the car dies only when both rays hit at distance
        // 0.
        float leftDis = 5.0f;
        float rightDis = 5.0f;
        GetLeftRightDis(100, ref leftDis, ref rightDis);
        if (leftDis == 0 && rightDis == 0)
        {
            DoDie(true);
        }
        else {
            // A larger left distance gives a negative speed. For example, left 8 and right 3 gives
            // -Config.BeHitSpeed.
            float horSpeed = leftDis > rightDis ? -Config.BeHitSpeed : Config.BeHitSpeed;
            m_CarMove.SetHorHitMove(horSpeed);
        }
    }

    public float GetPosition()
    {
        if (m_CarMove == null)
        {
            // Before the model loads, the stored road length is returned.
            return m_InRoadLen;
        }
        return m_CarMove.GetPosition();
    }

    public void Release()
    {
        m_CheckForwardList.Clear();

        // The object itself survives; with m_NPCModel null, CanReUse returns false.
        GameObject.DestroyObject(m_NPCModel);
        m_NPCModel = null;
        if (IsPolice)
        {
            AudioManager.Instance.StopAudio(222);
        }
    }

    public void Pause(bool pIsPuase)
    {
        // Stored even without a model, so FinishLoadNpc can apply it later.
        m_IsPuase = pIsPuase;
        if (m_CarMove != null)
        {
            m_CarMove.Puase(m_IsPuase);
        }
        if (IsPolice)
        {
            if (pIsPuase)
            {
                AudioManager.Instance.StopAudio(222);
            }
            else {
                AudioManager.Instance.PlayAudio(222);
            }
        }
    }

    public void NpcUpdate()
    {
        if (!m_Enable)
            return;
        foreach (NABase npcAi in m_NpcAiList)
        {
            npcAi.NpcUpdate();
        }
    }

    private void RankingView()
    {
        // Nothing is shown for ranking 0, before loading, or when the level's actor view is not
        // Ranking.
        if(m_CarBody == null || Ranking == 0)
            return;
        if(GKManager.CurGKObject().actorView != ActorViewType.Ranking)
            return;
        if (m_LabText == null)
        {
            // The label is created once and synchronously; later calls only update its text.
            GameObject tempObject = AssetManager.LoadRightNow("labMsg", 5).CreateGameObject();            
            tempObject.transform.parent = GetHead();
            tempObject.transform.localPosition = new Vector3(0f, 0f, 0f);
            m_LabText = tempObject.transform.GetChild(0).GetComponent<TextMesh>();
        }
        m_LabText.text = Ranking.ToString();
    }

    private Transform GetHead() {
        Transform headTrans = ToolDispose.GetChild(m_CarBody.transform, "Head");

        if (headTrans == null)
        {
            ToolLog.LogWarning(LogUser.All, "Can not find Point of Head in Npc of " + NpcRow.ModelID);
            // Falls back to the first grandchild of the model.
            headTrans = m_NPCModel.transform.GetChild(0).GetChild(0);
        }
        return headTrans;
    }

    private void FinishLoadTitle(AssetResout pResout, object[] pArgs)
    {
        if (m_NPCModel == null)
        {
            return;
        }
        Transform headTrans = GetHead();
        // pArgs[0] carries the view type given to LoadAsync; ShowHead passes Head, so that branch
        // places the object 0.6 above the head point.
        if ((int)pArgs[0] == (int)ActorViewType.Ranking)
        {
            GameObject tempObj = pResout.CreateGameObject();
            tempObj.transform.parent = headTrans;
            tempObj.transform.localPosition = new Vector3(0f, 0f, 0f);
            m_LabText = tempObj.GetComponent<TextMesh>();
            RankingView();
        }
        else
        {
            m_HeadObj = pResout.CreateGameObject();
            m_HeadObj.transform.parent = headTrans;
            m_HeadObj.transform.localPosition = new Vector3(0f, 0.6f, 0f);
        }
    }

    public void ShowHead()
    {
        
        m_InShowHead = true;
        // If the model is not loaded yet, the flag alone is set, and FinishLoadNpc calls ShowHead
        // again later.
        if (m_NPCModel == null) {
            return;
        }
        string assetName = CsvTable<Npc>.GetRow(m_TemplateId).SceneHead;
        AssetManager.LoadAsync(this, assetName, FinishLoadTitle, AssetGroup.SceneElement, (int)ActorViewType.Head);
    }

    private void NoticeNpcDie()
    {
        CarType carType = (CarType)NpcRow.Type;
        GKManager.Instance.DestoryNpc(carType);
    }    

    public void AddAnimator()
    {
        if (m_MeshModel != null)
        {
            string animFile = "Animator/NPC";
            Animator anim = m_MeshModel.GetComponent<Animator>();
            if (!anim) {
                anim = m_MeshModel.AddComponent<Animator>();
                // The controller is loaded from Resources and assigned whether the Animator
                // already existed or was added here.
                anim.runtimeAnimatorController = Resources.Load(animFile) as RuntimeAnimatorController;
            }else {
                anim.runtimeAnimatorController = Resources.Load(animFile) as RuntimeAnimatorController;
            }            
        }  
    }

    public void HorMoveTo(float pHorLen, float pSpeed)
    {
        if (m_CarMove == null)
        {
            return;
        }
        m_CarMove.HorMoveTo(pHorLen, pSpeed);
        // A positive target turns right; zero or negative turns left.
        if (pHorLen > 0)
        {
            HorTurn(MoveType.Right);
        }
        else {
            HorTurn(MoveType.Left);
        }
    }

    public void SetHorHitMove(float pSpeed)
    {
        m_CarMove.SetHorHitMove(pSpeed);        
    }

    public void StopMove()
    {
        if (m_CarMove != null)
        {
            m_CarMove.StopMove();
        }
    }

    public void EnterHorMove(MoveType pMoveType)
    {
        if (m_CarMove == null)
        {
            return;
        }
        if (pMoveType == MoveType.Left)
        {
            m_CarMove.SetHorSpeed(-1);
        }
        else {
            m_CarMove.SetHorSpeed(1);
        }
        HorTurn(pMoveType);
    }

    public void HorTurn(MoveType pMoveType)
    {
        if (m_CarRotation == null)
        {
            return;
        }
        if (pMoveType == MoveType.Left)
        {
            m_CarRotation.EnterTurnRight();
        }
        else {
            m_CarRotation.EnterTurnLeft();
        }
    }

    public void StopHorTurn()
    {
        if (m_CarMove != null)
        {
            m_CarMove.SetHorSpeed(0);
        }
        if (m_CarRotation != null)
        {
            m_CarRotation.StopTurn();
        }
    }

    public float GetHorLen()
    {
        if (m_CarBody == null)
        {
            return 0;
        }
        // The horizontal offset is the car body's local x, or 0 before loading.
        return m_CarBody.transform.localPosition.x;
    }

    public void SetEnable(bool pEnable)
    {
        m_Enable = pEnable;
        if (m_NPCModel != null)
            m_NPCModel.SetActive(pEnable);
    }

    public bool IsInDie()
    {
        return m_InDie;
    }

    public bool CanReUse()
    {
        // Police are never pooled; other cars are pooled only while alive and with a loaded model.
        if (IsPolice)
            return false;
        return (!m_InDie && m_NPCModel != null);
    }

    public void ReduceCurSpeed(float pPercent)
    {
        if (m_CarMove != null)
            m_CarMove.ReduceCurSpeed(pPercent);
    }

    public void Show(bool pShow) {
        if(m_CarBody != null)
            m_CarBody.SetActive(pShow);
    }

    public void ResetCurMaxSpeed()
    {
        // Actor and police speeds come from their own setup in FinishLoadNpc.
        if(IsActor || IsPolice)
            return;
        PlayerObject player = PlayerManager.GetPlayer();
        float speed = player == null? 0 : player.GetCurMoveSpee();
        // Multiplies the player's current speed by a random factor between Config.CarBirthSpeed[0]
        // and [1]. For example, 50 with a factor of 0.8 gives 40, before the limit against
        // Config.NpcMinSpeed is applied.
        speed *= Random.Range(Config.CarBirthSpeed[0], Config.CarBirthSpeed[1]);
        speed = ToolMath.Limit(speed, Config.NpcMinSpeed, speed);
        m_CarMove.ResetCurMaxSpeed(speed);
    }
}
