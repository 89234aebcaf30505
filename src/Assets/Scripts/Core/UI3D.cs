/*
 * Keeps one 3D hall backdrop model for each hall type behind the UI, shows only the current one
 * and keeps it centred under a moving target. The instance is found in the scene, or instantiated
 * from a prefab on first access. Preload picks the starting hall, and Change swaps halls, starting
 * an asynchronous model load the first time a hall without an object is shown. The load callback
 * attaches the new object to whichever hall is current when it arrives, then snaps it to the last
 * stored centre. GetCenter and GetOutsides turn screen positions into world x values by casting
 * rays from the main camera onto scene colliders.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class HallInfo {
    public HallType type;
    public int modelId;
    /// <summary>
    /// Filled in by the load callback; null until this hall's model has been created.
    /// </summary>
    [HideInInspector]
    public GameObject obj;
    [HideInInspector]
    public Transform trans;
}

class UI3D : MonoBehaviour {
    static UI3D mInstance;
    public static UI3D instance { 
        get {
            // Lookup order: an instance already in the scene first, then a prefab loaded right
            // away and instantiated.
            if (mInstance == null) {
                mInstance = Object.FindObjectOfType<UI3D>();
            }
            if (mInstance == null) {
                GameObject go = AssetManager.LoadRightNow("UI/3DUI", (int)AssetType.PREFAB).CreateGameObject();
                mInstance = go.GetComponent<UI3D>();
            }
            return mInstance; 
        }
    }


    public Transform centerPoint;
    public HallInfo[] halls;
    public Vector3 center {
        set {
            m_center = value;
            UpdateHallCenter();
        }
    }
    bool isRotate = false;
    public float eulerSpeed = 5f;

    /// <summary>
    /// Static and shared by all instances: it is captured from centerPoint in Awake, and after that
    /// GetCenter only overwrites its x.
    /// </summary>
    static Vector3 centerRelative;
    Vector3 m_center;

    /// <summary>
    /// Static, so the current hall and its object are shared by the static Show and by every
    /// instance.
    /// </summary>
    static HallInfo curBg;


    void Awake() {
        centerRelative = centerPoint.position;
    }

    public void Preload(HallType type) { 
        curBg = GetHall(type);
        LoadModelAsync(curBg.modelId);
    }
    /// <summary>
    /// Expects Preload to have set curBg. A hall whose object already exists is re-activated;
    /// otherwise a new load is started for it.
    /// </summary>
    public void Change(HallType type) {
        if (curBg.type != type) {
            if (curBg.obj != null)
                curBg.obj.SetActive(false);
            curBg = GetHall(type);
            if (curBg.obj != null) {
                curBg.obj.SetActive(true);
            }
            else {
                LoadModelAsync(curBg.modelId);
            }

        }else{
            if (curBg.obj != null)
                curBg.obj.SetActive(true);
        }
    }

	HallInfo GetHall(HallType type){
		for(int i=0;i<halls.Length;i++){
			if(halls[i].type == type){
				return halls[i];
			}
		}
		return null;
	}

    #region load model,,, and set model data

    void LoadModelAsync(int modelID) {
        // 加载Model
        string path = CsvTable<Model>.GetRow(modelID).AssetPath;

        AssetManager.LoadAsync(this, path, FinishLoadModel, AssetGroup.Forever, 1001);
    }

    void FinishLoadModel(AssetResout pAssetResout, params object[] pArgs) {
        GameObject model = pAssetResout.CreateGameObject();
        curBg.obj = model;
        curBg.trans = model.transform;

        // Rotate
        isRotate = true;

        // Center
        UpdateHallCenter();
    }

    /// <summary>
    /// Example: if the ray through the bottom-left viewport corner hits at x = -10, sideL.x becomes
    /// -13; y and z are copied from centerPoint.
    /// </summary>
    public void GetOutsides(out Vector3 sideL,out Vector3 sideR) {
        Vector2 viewPos = new Vector2(0, 0);
        float xLeft = GetX(viewPos) - CarWidth; 

        viewPos = new Vector2(1f, 0);
        float xRight = GetX(viewPos) + CarWidth;

        Vector3 oriPos = centerPoint.position;
        sideL = sideR = oriPos;
        sideL.x = xLeft;
        sideR.x = xRight;
    }

    static float CarWidth = 3f;//需要让摄像机追踪中心点(车)时，调整的值

    /// <summary>
    /// Returns 0 when the ray hits nothing, so a missing collider under the screen edge yields x =
    /// 0.
    /// </summary>
    static float GetX(Vector2 viewPos) {
        Ray left = Camera.main.ViewportPointToRay(viewPos);
        RaycastHit hit;
        Vector3 point = Vector3.zero;
        if (Physics.Raycast(left, out hit)) {
            point = hit.point;
        }
        return point.x;
    }

    /// <summary>
    /// Treats the two widgets' local x as measured from screen centre, converts it to pixels from
    /// the left edge and then to a viewport fraction. Example: width 1280, left -400 and right 200
    /// give 240 and 840, midpoint 540 and factor 0.421875, where a ray is cast at the bottom edge.
    /// </summary>
    public static Vector3 GetCenter(Transform left ,Transform right) {
        float xL = left.localPosition.x;
        float xR = right.localPosition.x;
        int screenWidth = UIManager.activeWidth;
        xR += screenWidth / 2;
        xL += screenWidth / 2;

        float xCenterPx = xL + (xR - xL) / 2f;

        float factor  = xCenterPx / screenWidth;
        float x = GetX(new Vector2(factor, 0));
        centerRelative.x = x;
        return centerRelative;
    }

    public static void Show(bool value) {
        if (curBg != null && curBg.obj != null) {
            curBg.obj.SetActive(value);
        }
    }
    /// <summary>
    /// Moves only x and z; the model keeps its own height.
    /// </summary>
    void UpdateHallCenter() {
        if (curBg == null || curBg.obj == null) return;
        Vector3 targetPosi = m_center;
        targetPosi.y = curBg.trans.position.y;
        curBg.trans.position = targetPosi; 
    }

    #endregion

    #region rotation for per update
    /// <summary>
    /// Only Normal halls spin, at eulerSpeed degrees per second around their local up axis.
    /// </summary>
    void Update() {
        if (curBg != null && curBg.obj != null) {
            if (curBg.type == HallType.Normal) {
                curBg.trans.Rotate(eulerSpeed * Time.deltaTime * Vector3.up);
            }
        }
    }
    #endregion
}
