/*
 * Runs the cutscene objects of a level. CGManager batch-loads the model of every CGObjectData,
 * wraps each one in a CgObject placed at a named CgPoint, and keys it by id. CgObject adds
 * components by type and loads head and effect models asynchronously. It moves along a CameraPath,
 * or jumps to a point, and reports finished move actions to StoryManager. FadeManager and FadeObj
 * tween a shared mask texture and report fade actions the same way, and CgDispose owns the skip
 * button that ends the running story. CGManager.Init must run before any fade, and CgPoint points
 * must be added before the CG objects finish loading. ClearCG releases everything together.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class CgDispose
{
    /// <summary>
    /// Null until LoadSkipBtn runs, so SetSkipCg and SetSkipActive check it before use.
    /// </summary>
    public static GameObject SkipBtn = null;

    // 动画类型字典(动画类型,控制类型)
    public static  Dictionary<CgAnimType,AnimInfo> CgAnimCtrlDict=new Dictionary<CgAnimType, AnimInfo>
    {
        {CgAnimType.transform,new AnimInfo("c_s_sd","animId",CtrlType.Int,7)},   
        {CgAnimType.run,new AnimInfo("run","animId",CtrlType.Int,2)},   
        {CgAnimType.transform_car,new AnimInfo("s_c_sd","animId",CtrlType.Int,6)}, 
        {CgAnimType.hit,new AnimInfo("Vibrate","hit",CtrlType.Trigger,null)},   
        {CgAnimType.jump,new AnimInfo("CarJumpAnim","jump",CtrlType.Bool,1)}, 
        {CgAnimType.normal,new AnimInfo("New State","jump",CtrlType.Bool,1)}, 
        {CgAnimType.die,new AnimInfo("hit","anim",CtrlType.Float,0.1f)},
        {CgAnimType.fire_1,new AnimInfo("Fire_1","animId",CtrlType.Int,9)},
        {CgAnimType.fire_2,new AnimInfo("Fire_2","animId",CtrlType.Int,10)},
        {CgAnimType.lie,new AnimInfo("lie","animId",CtrlType.Int,8)},
        {CgAnimType.bee_fire,new AnimInfo("bee_fire","animId",CtrlType.Int,4)},
    };

    /// <summary>
    /// Stores the story id for SkipCgOnClick, then instantiates the button prefab from Resources
    /// and parents it under the current NGUI camera. Because reparenting keeps the world transform,
    /// local position and scale are reset afterwards.
    /// </summary>
    public static void LoadSkipBtn(int pStoryId)
    {
        cgStoryId = pStoryId;
        SkipBtn = UnityEngine.Object.Instantiate(Resources.Load("UI/Plot/SkipButton")) as GameObject;
        // UICamera.currentCamera must be set when this is called.
        SkipBtn.transform.parent = UICamera.currentCamera.transform;
        SkipBtn.transform.localPosition = Vector3.zero;
        SkipBtn.transform.localScale = Vector3.one;
        SetSkipCg();
    }

    public static void SetSkipCg()
    {
        if (SkipBtn)
        {
            // A button without a UIButton gets no click handler.
            UIButton btn = SkipBtn.GetComponent<UIButton>();
            if (btn)
            {
                EventDelegate.Add(btn.onClick, delegate
                {
                    SkipCgOnClick();
                });
            }
        }
    }

    /// <summary>
    /// Zero means no story is tracked. LoadSkipBtn and SetSkipActive overwrite it.
    /// </summary>
    private static int cgStoryId=0;
    /// <summary>
    /// Ends the tracked story first, then clears the id, hides the button, stops camera shake and
    /// hides the fade mask. It also closes any open question and the first queued dialogue, and
    /// resets the talk index.
    /// </summary>
    public static void SkipCgOnClick()
    {
        StoryManager.OverStory(cgStoryId);
        cgStoryId = 0;
        SetSkipActive(false);
        CgCameraShake.StopShake();
        FadeManager.HideFadeObj();
        if (DialogueManager.Instance.CurAsk!=null)
        {
            DialogueManager.Instance.CurAsk.EndAsk();
        }
        // Only the first dialogue in the list is ended and removed, and later entries stay queued.
        if (DialogueManager.Instance.CurDialogueList.Count!=0)
        {
            DialogueManager.Instance.CurDialogueList[0].EndDialogue();
            DialogueManager.Instance.CurDialogueList.Remove(DialogueManager.Instance.CurDialogueList[0]);
        }
        DialogueManager.Instance.m_TalkIndex = 0;
    }

    /// <summary>
    /// Overwrites cgStoryId on every call, so hiding with the default argument also resets the
    /// tracked story to 0.
    /// </summary>
    public static void SetSkipActive(bool pShow,int pStoryId=0)
    {
        cgStoryId = pStoryId;
        if (SkipBtn)
        {
            SkipBtn.SetActive(pShow);
        }
    }
}

/// <summary>
/// Holds one animation entry: a state name, a controller parameter name, its CtrlType and a boxed
/// value. The value is null for the Trigger entry.
/// </summary>
public class AnimInfo
{
    public string AnimName;
    public string AnimCtrlName;
    public CtrlType AnimType;
    public object Value;

    public AnimInfo(string pAnimName,string pAnimCtrlName,CtrlType pAnimType,object pValue)
    {
        AnimName=pAnimName;
        AnimCtrlName=pAnimCtrlName;
        AnimType=pAnimType;
        Value=pValue;
    }
}

//CG对象碰撞事件
public class CgEvent:MonoBehaviour
{
    /// <summary>
    /// Looks for CgData on the root of the object that was hit, since SetData adds it to the model
    /// root. It then resolves that id in CGManager and makes the object fly; hits without CgData,
    /// or on an id already deleted, are ignored.
    /// </summary>
    void OnCollisionEnter(Collision pCollision)
    {
        CgData _CgData = pCollision.transform.root.GetComponent<CgData>();
        if (_CgData==null)
        {
            return;
        }
        CgObject _CgObject = CGManager.GetCGObject(_CgData.cgObjId);
        if (_CgObject==null)
        {
            return;
        }
        _CgObject.PlayCarFly();
    }
}

//淡入淡出控制
public class FadeManager
{
    /// <summary>
    /// Resources path of the mask prefab.
    /// </summary>
    private const string FadeName = "Fade";
    /// <summary>
    /// The fade in progress. Each StartFade replaces it and EndFade drops it.
    /// </summary>
    private static FadeObj m_FadeObj;
    /// <summary>
    /// Created hidden in CGManager.Init and shared by ShowFadeObj, HideFadeObj and FadeObj.
    /// </summary>
    public static GameObject m_Fade;

    //纯色遮罩
    public static void ShowFadeObj(float pAlph)
    {
        // Shows the mask at once as white with alpha pAlph, without a tween and without notifying
        // StoryManager.
        if (m_Fade)
        {
            UITexture _Texture = m_Fade.GetComponent<UITexture>();
            if (_Texture)
            {
                _Texture.color = new Color(1, 1, 1, pAlph);
            }
            m_Fade.SetActive(true);
        }
    }

    public static void HideFadeObj()
    {
        if (m_Fade)
        {
            m_Fade.SetActive(false);
        }
    }

    /// <summary>
    /// m_Fade must exist, because its transform is read. FadeIn animates alpha from 1 to 0,
    /// uncovering the screen, and FadeOut from 0 to 1. Any other gradualType still activates the
    /// mask through the FadeObj constructor but starts no tween, so the action is never reported as
    /// finished.
    /// </summary>
    public static void StartFade(ActGradual pActGradual)
    {
        FadeType _FadeEnum = (FadeType) pActGradual.gradualType;
        m_FadeObj = new FadeObj(pActGradual);
        if (_FadeEnum == FadeType.FadeIn)
        {
            m_FadeObj.AlphaChange(m_Fade.transform, 1, 0, pActGradual.gradualTime);
        }
        else if (_FadeEnum == FadeType.FadeOut)
        {
            m_FadeObj.AlphaChange(m_Fade.transform, 0, 1, pActGradual.gradualTime);
        }
    }

    public static void EndFade()
    {
        // Deactivates the shared mask through FadeObj.Release and forgets the fade.
        if (m_FadeObj != null)
        {
            m_FadeObj.Release();
        }
        m_FadeObj = null;
    }

    /// <summary>
    /// Instantiates the mask prefab, renames it "_Fade" and parents it under the scene object named
    /// "UI Root".
    /// </summary>
    public static GameObject CreateFadeObj()
    {
        GameObject _FadeObj=UnityEngine.Object.Instantiate(Resources.Load(FadeName)) as GameObject;
        _FadeObj.transform.name = "_Fade";
        Transform _Parent = GameObject.Find("UI Root").transform;
        if (_Parent)
        {
            _FadeObj.transform.parent = _Parent;
        }
        return _FadeObj;
    }
}

//淡入淡出
public class FadeObj
{
    /// <summary>
    /// The action reported to StoryManager when the tween completes.
    /// </summary>
    private ActGradual m_ActGradual=null;
    /// <summary>
    /// Activates the shared mask as soon as a fade is created, before any tween starts.
    /// </summary>
    public FadeObj(ActGradual pActGradual)
    {
        m_ActGradual = pActGradual;
        if (FadeManager.m_Fade)
        {
            FadeManager.m_Fade.SetActive(true);
        }
    }

    /// <summary>
    /// Sets the start colour right away, so the mask shows the start alpha before the first tween
    /// frame. HOTween then tweens the "color" property to the end alpha over pAnimTime with a cubic
    /// ease-in and calls CallBack on completion. AutoKill(false) keeps the tween alive after it
    /// ends. A transform without a UITexture gets no tween and no callback.
    /// </summary>
    public void AlphaChange(Transform pTrans,float pStartAlpha,float pEndAlpha,float pAnimTime)
    {
        UITexture _Tex=pTrans.GetComponent<UITexture>();
        if (_Tex)
        {
            Color _StartColor=new Color(1,1,1,pStartAlpha);
            _Tex.color = _StartColor;
            Color _EndColor = new Color(1, 1, 1, pEndAlpha);
            HOTween.To(_Tex, pAnimTime, new TweenParms().Prop("color", _EndColor).AutoKill(false).Ease(EaseType.EaseInCubic).OnComplete(CallBack));
        }
    }

    void CallBack()
    {
        StoryManager.FinishAction(m_ActGradual,0);
    }

    public void Release()
    {
        if (FadeManager.m_Fade)
        {
            FadeManager.m_Fade.SetActive(false);
        }
    }
}

//cg物品(CG对象自带脚本)管理器
public class CgObjectManager
{
    /// <summary>
    /// Listener objects created by CgObject.CreateAnimListener, destroyed together by Release.
    /// </summary>
    public static List<GameObject> AnimEventList=new List<GameObject>();

    //释放
    public static void Release()
    {        
        // Repeatedly destroys and removes the first entry until the list is empty. Entries that
        // are already null are only removed.
        int _Count = AnimEventList.Count;
        while (_Count>0)
        {
            if (AnimEventList[0] != null)
            {
                GameObject.Destroy(AnimEventList[0]);
            }
            AnimEventList.Remove(AnimEventList[0]);
            _Count = AnimEventList.Count;
        }       
        AnimEventList.Clear();
    }
}

/// <summary>
/// One cutscene actor: its data from CGObjectData, the instantiated model, and the path animator
/// and extras that are added according to m_cgType.
/// </summary>
public class CgObject
{
    public string CgObjId { get; private set; }
    public int ModelId { get; private set; }
    public GameObject m_CgObjMod { get; set; }
    /// <summary>
    /// Asset path of a head model that SetHead loads onto the "Head" child. Empty means no head.
    /// </summary>
    private string headPath;
    /// <summary>
    /// Decides the extras: Role gets CgEvent and a Rigidbody, while Npc and Role get a CarWheel and
    /// can fly off in PlayCarFly.
    /// </summary>
    public CgType m_cgType;
    /// <summary>
    /// Null for types other than Npc and Role, in which case StartMove and StopMove do nothing.
    /// </summary>
    private CarWheel m_CarWheel;
    /// <summary>
    /// Comma-separated integers read by SetCGFx: an Effect row id, the value passed to
    /// ToolDispose.FirstChildLevel to find the parent, and a flag where 1 starts the effect hidden.
    /// </summary>
    private string m_FxInfo;
    private GameObject m_FxMod;
    /// <summary>
    /// The move action that SetPoint reports as finished.
    /// </summary>
    private ActCgMove m_ActCGMove { get; set; }
    private CameraPathAnimator m_CameraPathAnimator{ get; set; }

    /// <summary>
    /// Copies the data and casts cgObjType to CgType. The model is attached later through SetModel.
    /// </summary>
    public CgObject(CGObjectData pCgObjData)
    {
        CgObjId = pCgObjData.cgObjId;
        ModelId = pCgObjData.modelId;
        m_cgType = (CgType) pCgObjData.cgObjType;
        headPath = pCgObjData.headPath;
        m_FxInfo = pCgObjData.cgObjFxInfo;
    }

    /// <summary>
    /// A null model leaves the object without a model. The birth placement passes pNotice false
    /// because spawning is not a move action to report. SetData runs before SetEvent so the CgData
    /// that CgEvent looks up is already on the root.
    /// </summary>
    public void SetModel(GameObject pGameObj,Transform pBirthPoint)
    {
        m_CgObjMod = pGameObj;
        if (m_CgObjMod==null)
        {
            return;
        }      
        CarDispose.HideOverTakeBox(m_CgObjMod);
        m_CgObjMod.transform.localScale = Vector3.one;
        SetPoint(pBirthPoint, false);
        SetData();
        SetHead();
        SetEvent();
        SetWheel();
        SetCGFx();
    }

    /// <summary>
    /// A zero vector keeps the current rotation. Otherwise the Euler angles become the local
    /// rotation of the model's first child, so a model must already be set.
    /// </summary>
    public void SetRotation(Vector3 pRotation)
    {
        if (Vector3.zero.Equals(pRotation))
        {
            return;
        }
        GameObject _HeadArmature = m_CgObjMod.transform.GetChild(0).gameObject;
        if (_HeadArmature != null)
        {
            _HeadArmature.transform.localRotation = Quaternion.Euler(pRotation);
        }
    }

    /// <summary>
    /// Copies world position and rotation from pTransform. With pNotice it also finishes
    /// m_ActCGMove with 0.
    /// </summary>
    public void SetPoint(Transform pTransform, bool pNotice = true)
    {
        if (!m_CgObjMod)
        {
            return;
        }
        m_CgObjMod.transform.position = pTransform.position;
        m_CgObjMod.transform.rotation = pTransform.rotation;
        if (pNotice)
        {
            StoryManager.FinishAction(m_ActCGMove,0);
        }
    }

    //设置动画路径
    public void SetAnimPathObj(ActCgMove pMoveData)
    {
        // Stored so that SetPoint, and the listener made below, refer to this action.
        m_ActCGMove = pMoveData;
        Transform _MovePath = pMoveData.MovePathTransform;
        CameraPath _CameraPath = _MovePath.GetComponentInChildren<CameraPath>();
        // With a CameraPath under the move path, an existing CameraPathAnimator is reused or one
        // is added on the path object. It moves this model, faces along the path and uses the
        // action's speed. Without a path, the model jumps to the path transform and the action
        // finishes at once.
        if (_CameraPath)
        {
            m_CameraPathAnimator = _MovePath.GetComponentInChildren<CameraPathAnimator>();
            if (m_CameraPathAnimator==null)
            {
                GameObject _SourceObj = _CameraPath.gameObject;
                if (_SourceObj != null)
                {
                    m_CameraPathAnimator = _SourceObj.AddComponent<CameraPathAnimator>();
                }
            }
            // Needs the model to be set, since its transform becomes the animated object.
            m_CameraPathAnimator.animationObject = m_CgObjMod.transform;
            m_CameraPathAnimator.orientationMode = CameraPathAnimator.orientationModes.followpath;
            m_CameraPathAnimator.pathSpeed = m_ActCGMove.speed;

            CreateAnimListener(pMoveData);
        }
        else
        {
            SetPoint(_MovePath,true);
        }
    }

    public void AnimStart()
    {
        // Does nothing until SetAnimPathObj has found a path. The same holds for AnimPause and
        // AnimStop.
        if (!m_CameraPathAnimator)
        {
            return;
        }
        m_CameraPathAnimator.Play();
    }

    public void AnimPause()
    {
        if (!m_CameraPathAnimator)
        {
            return;
        }
        m_CameraPathAnimator.Pause();
    }

    public void AnimStop()
    {
        if (!m_CameraPathAnimator)
        {
            return;
        }
        m_CameraPathAnimator.Stop();
    }

    //释放
    public void Release()
    {
        if (m_CameraPathAnimator!=null)
        {
            m_CameraPathAnimator.Stop();
        }      
        m_CameraPathAnimator = null;
        if (m_CgObjMod != null)
        {
            // A child matching "cg_" is registered in CGManager's detached list before the model
            // is destroyed, so ClearCG also destroys it if it still exists.
            Transform _SourceChild = ToolDispose.GetFuzzyChild(m_CgObjMod.transform, "cg_");
            if (_SourceChild != null)
            {
                CGManager.AddToNotParent(_SourceChild.gameObject);
            }
            GameObject.DestroyObject(m_CgObjMod);
        }
        m_CarWheel = null;
        m_CgObjMod = null;
    }

    private void CreateAnimListener(ActCgMove pMoveData)
    {
        // The listener gets the path animator and the move action. It is tracked in
        // CgObjectManager.AnimEventList, so ClearCG destroys it.
        GameObject _ListenerObj = new GameObject();
        _ListenerObj.transform.name = "_AnimListener";
        CameraPathEventListener _Listener = _ListenerObj.AddComponent<CameraPathEventListener>();
        if (!m_CameraPathAnimator)
        {
            return;
        }
        _Listener.animator = m_CameraPathAnimator;
        _Listener.CgAction = pMoveData;
        CgObjectManager.AnimEventList.Add(_ListenerObj);
    }

    //获得CG对象中心点
    public Transform GetCGTransform()
    {
        // Null before a model is set or after Release.
        if (m_CgObjMod==null)
        {
            return null;
        }
        return m_CgObjMod.transform;
    }

    //让物体飞出车外
    public void PlayCarFly()
    {
        // Acts only on Npc and Role objects that still have a model.
        if (m_CgObjMod==null)
        {
            return;
        }
        if (m_cgType!=CgType.Npc&&m_cgType!=CgType.Role)
        {
            return;
        }

        // Hides the "Head" child, which is where SetHead attaches the loaded head.
        Transform _HeadTrans = ToolDispose.GetChild(m_CgObjMod.transform, "Head");
        if (_HeadTrans!=null)
        {
            _HeadTrans.gameObject.SetActive(false);
        }

        // If the hierarchy has no NPCAnim, one is added at the root and initialised. The object
        // found by FirstChildLevel with 3 then gets an Animator, reused or added, set to the
        // "Animator/NPC" controller from Resources.
        NPCAnim _Anim = m_CgObjMod.GetComponentInChildren<NPCAnim>();        
        if (_Anim==null)
        {
            _Anim = m_CgObjMod.AddComponent<NPCAnim>();
            _Anim.Init(m_CgObjMod);
            GameObject _ModelObj = ToolDispose.FirstChildLevel(m_CgObjMod, 3);
            if (_ModelObj!=null)
            {
                string _CrsPath = "Animator/NPC";
                Animator _Animator = _ModelObj.GetComponent<Animator>();
                if (!_Animator)
                {
                    _Animator = _ModelObj.AddComponent<Animator>();
                    _Animator.runtimeAnimatorController = Resources.Load(_CrsPath) as RuntimeAnimatorController;
                }
                else
                {
                    _Animator.runtimeAnimatorController = Resources.Load(_CrsPath) as RuntimeAnimatorController;
                }
            }
        }
        // RemoveCgObject is passed to the hit animation; when invoked, it deletes this object
        // through CGManager.
        _Anim.PlayHitAnim(RemoveCgObject);
        // Shows an effect that SetCGFx loaded hidden (flag 1).
        if (m_FxMod&&!m_FxMod.activeSelf)
        {
            m_FxMod.SetActive(true);
        }
    }

    /// <summary>
    /// Sets InTurn on the wheel component added in SetWheel. StopMove clears it.
    /// </summary>
    public void StartMove()
    {
        if (m_CarWheel != null)
        {
            m_CarWheel.InTurn = true;
        }
    }

    public void StopMove()
    {
        if (m_CarWheel!=null)
        {
            m_CarWheel.InTurn = false;
        }
    }

    private void RemoveCgObject()
    {
        // DeleCGObject calls Release on this object and removes it from the manager.
        CGManager.DeleCGObject(CgObjId);
    }

    private void SetEvent()
    {
        // Only Role objects get CgEvent and a Rigidbody. Gravity is off and position and rotation
        // are frozen, so physics never moves them, but their collisions can still raise
        // OnCollisionEnter.
        if (m_cgType != CgType.Role)
        {
            return;
        }
        m_CgObjMod.AddComponent<CgEvent>();
        Rigidbody _Rigidbody = m_CgObjMod.GetComponent<Rigidbody>();
        if (!_Rigidbody)
        {
            _Rigidbody=m_CgObjMod.AddComponent<Rigidbody>();
        }
        _Rigidbody.useGravity = false;
        _Rigidbody.constraints = RigidbodyConstraints.FreezePosition;
        _Rigidbody.freezeRotation = true;
    }

    //设置死亡对象脚本
    private void SetData()
    {
        // Tags the model root with its id and type for CgEvent to read back.
        CgData _CgData = m_CgObjMod.AddComponent<CgData>();
        _CgData.cgObjId = CgObjId;
        _CgData.cgType = m_cgType;
    }

    private void SetWheel()
    {
        if (m_cgType != CgType.Npc && m_cgType != CgType.Role)
        {
            return;
        }
        m_CarWheel = m_CgObjMod.AddComponent<CarWheel>();
    }

    private void SetHead()
    {
        // Without a head path or a "Head" child, nothing is loaded. Otherwise the Head transform
        // is passed as the load argument and arrives as pArgs[0] in FinishLoadHead.
        if (string.IsNullOrEmpty(headPath))
        {
            return;
        }
        var _Head = ToolDispose.GetChild(m_CgObjMod.transform, "Head");
        if (_Head == null)
        {
            return;
        }
        AssetManager.LoadAsync(this, headPath, FinishLoadHead, 2, _Head);
    }

    private void FinishLoadHead(AssetResout pAssetResout, object[] pArgs)
    {
        // The model may have been released before the load finished, and then the head is dropped.
        if (m_CgObjMod==null)
        {
            return;
        }
        Transform _Transform = (Transform)pArgs[0];
        if (_Transform==null)
        {
            return;
        }
        // The head is placed 0.6 above the Head child and turned 90 degrees around X.
        // LookCameraHor is added once, so the Head child turns horizontally toward the camera.
        GameObject _HeadModle = pAssetResout.CreateGameObject();
        _HeadModle.transform.parent = _Transform;
        _HeadModle.transform.localPosition = new Vector3(0, 0.6f, 0);
        _HeadModle.transform.localRotation = Quaternion.Euler(90, 0, 0);
        if (!_Transform.gameObject.GetComponent<LookCameraHor>())
        {
            _Transform.gameObject.AddComponent<LookCameraHor>();
        }
    }

    private void SetCGFx()
    {
        if (string.IsNullOrEmpty(m_FxInfo))
        {
            return;
        }
        // For example, "12,3,1" becomes [12, 3, 1]: the asset of Effect row 12 is loaded, later
        // parented under FirstChildLevel(model, 3), and left hidden. Fewer than three parts logs
        // and stops, extra parts are ignored, and int.Parse throws on a part that is not an
        // integer.
        string[] _PartsArray = m_FxInfo.Split(',');
        if (_PartsArray.Length < 3)
        {
            Debug.Log("CGFX is Wrong!");
            return;
        }
        int[] _RealValueArray = new int[3];
        for (int i = 0; i < _RealValueArray.Length; i++)
        {
            _RealValueArray[i] = int.Parse(_PartsArray[i]);
        }

        string _CrsPath = CsvTable<Effect>.GetRow(_RealValueArray[0]).AssetPath;
        AssetManager.LoadAsync(this, _CrsPath, FinishLoadFx, 2, _RealValueArray);
    }

    private void FinishLoadFx(AssetResout pAssetResout, object[] pArgs)
    {
        // The effect is instantiated before its parent is found, and it stays in m_FxMod even when
        // no parent turns up.
        m_FxMod = pAssetResout.CreateGameObject();
        int[] _InfoArray = (int[])pArgs[0];
        GameObject _BoneObj = ToolDispose.FirstChildLevel(m_CgObjMod, _InfoArray[1]);
        if (!_BoneObj)
        {
            Debug.Log("Not Found parent!");
            return;
        }
        // Parented with zero local offset and unit scale, so it sits exactly on the found child.
        m_FxMod.transform.parent = _BoneObj.transform;
        m_FxMod.transform.localPosition = Vector3.zero;
        m_FxMod.transform.localScale = Vector3.one;
        if (_InfoArray[2] == 1)
        {
            m_FxMod.SetActive(false);
        }
    }

}

/// <summary>
/// Registry of named scene transforms, held in a single private instance, that CG objects use as
/// birth and move points.
/// </summary>
public class CgPoint
{
    private CgPoint()
    {
        m_PointDict=new Dictionary<string, Transform>();
    }  
    private static readonly CgPoint m_Instance = new CgPoint();
    private Dictionary<string,Transform> m_PointDict;

    //清理点
    public static void ClearPoint()
    {
        m_Instance.m_PointDict.Clear();
    }

    /// <summary>
    /// An unknown name logs a warning and returns null.
    /// </summary>
    public static Transform GetPoint(string pName)
    {
        Transform _Trans = null;
        m_Instance.m_PointDict.TryGetValue(pName, out _Trans);
        if (_Trans == null)
        {
            Debug.LogWarning("can not find poitn of "+pName);
        }
        return _Trans;
    }

    public static void AddPoint(Transform pPoint)
    {
        // Strips "(Clone)" so instantiated points keep their prefab name, for example
        // "Start(Clone)" is stored as "Start". A name that is already registered logs an error and
        // the first transform stays.
        string _Name = pPoint.name.Replace("(Clone)",string.Empty);
        if (m_Instance.m_PointDict.ContainsKey(_Name))
        {
            ToolLog.LogError(LogUser.All, "point has exist:", _Name);
            return;
        }
        m_Instance.m_PointDict.Add(_Name, pPoint);
    }
}

//CG管理器(关卡中的CG对象)
public class CGManager : ManagerBase
{
    /// <summary>
    /// The single manager. Its dictionaries exist only after Init.
    /// </summary>
    public static readonly CGManager Instance = new CGManager();

    /// <summary>
    /// Every live CgObject keyed by cgObjId. DeleCGObject and ClearCG remove entries.
    /// </summary>
    private Dictionary<string, CgObject> m_CgObjectDict;
    //不挂在CG对象下的物体(特效等),清理CG时一起删除
    private List<GameObject> m_NotParentList;

    public override void Init()
    {
        base.Init();

        // Init also creates the shared fade mask hidden, so FadeManager calls depend on this
        // running first.
        m_CgObjectDict = new Dictionary<string, CgObject>();
        m_NotParentList = new List<GameObject>();

        FadeManager.m_Fade = FadeManager.CreateFadeObj();
        FadeManager.HideFadeObj();
    }

    //加载关卡的CG对象,完成后等待演员NPC加载,再通知场景
    public static void LoadCGObjs(List<CGObjectData> pCgObjectList)
    {
        // Collects each model asset path once, so a model shared by several objects loads only
        // once. The object list travels as the callback argument.
        List<string> _PathList = new List<string>();
        foreach (CGObjectData _CgObjData in pCgObjectList)
        {
            string _Path = CsvTable<Model>.GetRow(_CgObjData.modelId).AssetPath;
            if (!_PathList.Contains(_Path))
            {
                _PathList.Add(_Path);
            }
        }
        AssetManager.LoadBatchAsync(_PathList, 2, FinishLoadCGObjs, pCgObjectList);
    }

    private static void FinishLoadCGObjs(float pProgress, params object[] pArgs)
    {
        // The batch callback also runs for partial progress. Objects are built only when progress
        // reaches 1, and NPCBirthMgr is then asked to check NPC loading.
        if (pProgress < 1)
        {
            return;
        }

        List<CGObjectData> _CgObjectList = (List<CGObjectData>)pArgs[0];
        foreach (CGObjectData _CgObjData in _CgObjectList)
        {
            CreateCGObject(_CgObjData);
        }

        NPCBirthMgr.CheckLoadNpc();
    }

    private static void CreateCGObject(CGObjectData pCgObjData)
    {
        // A repeated id is logged and skipped, and the first object stays.
        if (Instance.m_CgObjectDict.ContainsKey(pCgObjData.cgObjId))
        {
            ToolLog.LogError(LogUser.All, "cg object has exist:", pCgObjData.cgObjId);
            return;
        }
        string _Path = CsvTable<Model>.GetRow(pCgObjData.modelId).AssetPath;
        // The asset is already loaded by LoadCGObjs, so the model is instantiated at once. The
        // birth point is looked up by its name in CgPoint.
        GameObject _Model = AssetManager.GetFinishLoadAsset(_Path).CreateGameObject();

        CgObject _CgObject = new CgObject(pCgObjData);
        _CgObject.SetModel(_Model, CgPoint.GetPoint(pCgObjData.birthPoint));
        _CgObject.SetRotation(pCgObjData.rotation);
        Instance.m_CgObjectDict.Add(pCgObjData.cgObjId, _CgObject);
    }

    //清理关卡的CG
    public static void ClearCG()
    {
        // Releases the CG camera and shake first, then every object, then the detached objects and
        // listeners. Points are cleared last, so the next level registers its own.
        CgCamera.Instance.Release();
        CgCameraShake.StopShake();

        foreach (CgObject _CgObject in Instance.m_CgObjectDict.Values)
        {
            _CgObject.Release();
        }
        Instance.m_CgObjectDict.Clear();

        foreach (GameObject _GameObj in Instance.m_NotParentList)
        {
            if (_GameObj != null)
            {
                GameObject.Destroy(_GameObj);
            }
        }
        Instance.m_NotParentList.Clear();

        CgObjectManager.Release();
        CgPoint.ClearPoint();
    }

    public static CgObject GetCGObject(string pCgObjId)
    {
        // Null for an unknown id.
        CgObject _CgObject = null;
        Instance.m_CgObjectDict.TryGetValue(pCgObjId, out _CgObject);
        return _CgObject;
    }

    //获得CG对象中心点
    public static Transform GetCGTransform(string pCgObjId)
    {
        CgObject _CgObject = GetCGObject(pCgObjId);
        if (_CgObject == null)
        {
            return null;
        }
        return _CgObject.GetCGTransform();
    }

    //获得CG对象或者场景中CG点
    public static Transform GetTransform(string pName)
    {
        // Null for a null or empty name. A CG object id wins over a scene point with the same
        // name.
        if (string.IsNullOrEmpty(pName))
        {
            return null;
        }
        Transform _Trans = GetCGTransform(pName);
        if (_Trans == null)
        {
            _Trans = CgPoint.GetPoint(pName);
        }
        return _Trans;
    }

    //删除CG对象
    public static void DeleCGObject(string pCgObjId)
    {
        CgObject _CgObject = GetCGObject(pCgObjId);
        if (_CgObject == null)
        {
            return;
        }
        // The CG camera is told to leave the object's transform before the model is destroyed.
        CgCamera.Instance.LeaveCGObject(_CgObject.GetCGTransform());
        _CgObject.Release();
        Instance.m_CgObjectDict.Remove(pCgObjId);
    }

    public static void AddToNotParent(GameObject pGameObj)
    {
        Instance.m_NotParentList.Add(pGameObj);
    }
}
