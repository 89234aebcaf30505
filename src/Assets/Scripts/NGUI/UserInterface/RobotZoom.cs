/*
 * Moves the main camera between a captured starting pose and one of three configured poses. An In*
 * method picks the target pose. ZoomOut or ZoomIn then enables the component, so Update steps t
 * toward 1 or 0 and lerps position and Euler angles, disabling itself at either end. The starting
 * pose is captured from Camera.main on the first zoom, and Reset snaps back to it, so Reset needs
 * a zoom to have begun first. Camera3DSwitch applies one stored camera setup, including clip
 * planes and field of view, and loads its prefab when none exists in the scene.
 */
using UnityEngine;

public class RobotZoom : MonoBehaviour
{

    ObjectSet origin;

    ObjectSet end;

    public ObjectSet main;
    public ObjectSet buyAndupgrade;
    public ObjectSet ready;

    Camera cam;
    Transform camTrans;

    public static RobotZoom instance = null;
    Vector3 srcPos;
    Vector3 euler;
    float t;
    float duration = 1f;

    int dir;

    public void InMain()
    {
        end = main;
    }

    public void InReady()
    {
        end = ready;
    }

    public void InBuyAndUpgrade()
    {
        end = buyAndupgrade;
    }

    void Awake()
    {
        instance = this;
        // Starts disabled, so Update does nothing until a zoom begins.
        enabled = false;
    }

    void OnLoad(Camera cam)
    {
        this.cam = cam;
        camTrans = cam.transform;

        origin = new ObjectSet();
        origin.pos = camTrans.position;
        origin.rotation = camTrans.eulerAngles;
    }

    void Begin(float duration)
    {
        if (cam == null)
        {
            OnLoad(Camera.main);
        }
        // Keeps t within 0..1, so a new zoom continues from where the last one stopped.
        t = Mathf.Clamp01(t);
        // Durations under 0.1 s become 0.1 s, which also keeps the division in Update away from
        // zero.
        this.duration = duration < 0.1f ? 0.1f : duration;
        enabled = true;

    }

    public void ZoomOut(float duration = 0.5f)
    {
        Begin(duration);
        dir = 1;
    }

    public void ZoomIn(float duration = 0.3f)
    {
        Begin(duration);
        dir = -1;
    }

    void Update()
    {
        // t moves by elapsed time divided by duration: with duration 0.5 and a 0.1 s frame, t
        // changes by 0.2.
        t += dir * Time.deltaTime / duration;

        if (dir > 0 && t >= 1f)
        {
            enabled = false;
        }

        if (dir < 0 && t <= 0f)
        {
            enabled = false;
        }

        // Vector3.Lerp clamps t, so the last frame lands exactly on the end pose or the origin
        // pose.
        camTrans.position = Vector3.Lerp(origin.pos, end.pos, t);
        camTrans.eulerAngles = Vector3.Lerp(origin.rotation, end.rotation, t);
    }

    public void Reset()
    {
        camTrans.position = origin.pos;
        camTrans.eulerAngles = origin.rotation;
    }
}

[System.Serializable]
public class ObjectSet
{
    public Vector3 pos;
    public Vector3 rotation;
}

[System.Serializable]
public class CameraSet
{
    public Vector3 pos;
    public Vector3 rotation;
    public float near, far;
    public int fov;
}

public class Camera3DSwitch : MonoBehaviour
{
    public CameraSet ui;

    Camera cam;

    static Camera3DSwitch mInstance = null;
    public static Camera3DSwitch instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = FindObjectOfType<Camera3DSwitch>();
            }
            if (mInstance == null)
            {
                GameObject go = (AssetManager.LoadRightNow("CameraSetSwitch", (int)LoadDependPriority.Equip)).CreateGameObject();
                mInstance = go.GetComponent<Camera3DSwitch>();
            }
            return mInstance;
        }
    }

    void Awake()
    {
        cam = Camera.main;
    }

    public void ForUI()
    {
        Set(ui);
    }

    void Set(CameraSet set)
    {
        Transform camTrans = cam.transform;
        camTrans.position = set.pos;
        camTrans.rotation = Quaternion.Euler(set.rotation);
        cam.nearClipPlane = set.near;
        cam.farClipPlane = set.far;
        cam.fieldOfView = set.fov;
    }
}
