/*
 * Drives the main camera as a third-person follow camera. Init makes one instance on the main
 * camera holding two setting tables. ChangeCamer applies a table and picks the player's body or
 * model as the target, and LateUpdate keeps the camera behind the target with damped yaw and
 * height. StartMove and StopMove run coroutines that push the camera out by an extra distance and
 * pull it back. Init must run before the other static methods, which all use Instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CamerFollow : MonoBehaviour
{
    private static CamerFollow Instance=null;
    public Transform car;
    public float distance = 3.2f;
    public float height = 1.4f;
    public float centerHeight;
    public float rotationDamping = 10.0f;
    public float heightDamping = 10.0f;
    public float zoomRacio = 10.0f;
    public float DefaultFOV = 60;
    public bool rotate = true;
    private Vector3 rotationVector;
    private Vector3 centerPosition;

    private Vector3 m_Position;
    private float m_MoveSpeed = 0;
    private float m_MinSpeed = 0.03f;
    private float m_CarMoveDis = 0;
    private bool m_InMoveFront = false;
    private bool m_InMoveBack = false;
    /// <summary>
    /// Index of the applied table, which SetEnable reapplies on enable.
    /// </summary>
    private int m_CamerDataIndex = 0;
    /// <summary>
    /// StartMove calls not yet matched by StopMove. The pull-back starts only when this drops to
    /// zero or below.
    /// </summary>
    private int m_StateCount = 0;
    private List<Dictionary<string, float>> m_CamerData;    

    /// <summary>
    /// Runs once. It reuses a CamerFollow already on the main camera, and the table order fixes
    /// index 0 as the default camera and index 1 as the changed one.
    /// </summary>
    public static void Init()
    {
        if (Instance != null)
        {
            return;
        }
        Instance = Camera.main.gameObject.GetComponent<CamerFollow>();
        if (Instance == null)
        {
            Instance = Camera.main.gameObject.AddComponent<CamerFollow>();
        }
        Instance.m_CamerData = new List<Dictionary<string, float>>();
        Instance.m_CamerData.Add(CamerDispose.CameraOneData);
        Instance.m_CamerData.Add(CamerDispose.CameraTwoData);
    }

    public static void ResetCamera()
    {
        // Drops any extra distance at once and clears the move flags, then applies table 0.
        Instance.m_CarMoveDis = 0;
        Instance.m_InMoveBack = false;
        Instance.m_InMoveFront = false;
        ChangeCamer(0);
    }

    //更改摄像机类型
    public static void ChangeCamer(int pIndex,bool pChangeFollow=true)
    {
        // The camera is detached from any parent even when the index is out of range, which leaves
        // everything else unchanged.
        Camera.main.transform.parent = null;
        if (Instance.m_CamerData.Count<=pIndex)
        {
            return;
        }
        Instance.m_CamerDataIndex = pIndex;
        
        Dictionary<string, float> _Dict = Instance.m_CamerData[pIndex];
        Instance.distance = _Dict["Distance"];
        Instance.height = _Dict["Height"];
        Instance.centerHeight = _Dict["CenterHeight"];
        // With pChangeFollow, IsFix equal to 1 follows the player's CarBody, and any other value
        // follows its CarModel.
        if (pChangeFollow)
        {
            Transform _Transform = null;
            if (_Dict["IsFix"] == 1)
            {
                _Transform = PlayerManager.GetPlayer().CarBody.transform;
            }
            else
            {
                _Transform = PlayerManager.GetPlayer().CarModel.transform;
            }
            Instance.car = _Transform;
        }     
        Camera.main.farClipPlane = _Dict["Far"];
        Camera.main.fieldOfView = _Dict["Fov"];
    }

    public static void StartMove()
    {
        // Cancels a running pull-back. The push-out starts at Config.CameraFS only if it is not
        // already running.
        Instance.m_StateCount++;
        if (Instance.m_InMoveBack)
        {
            Instance.m_InMoveBack = false;
            Instance.StopCoroutine("DoMoveBack");
        }
        //start
        if (!Instance.m_InMoveFront)
        {
            Instance.m_InMoveFront = true;
            Instance.m_MoveSpeed = Config.CameraFS;
            Instance.StartCoroutine("DoMoveFront");
        }
    }

    public static void StopMove()
    {
        // Nested calls unwind: after two StartMove calls, one StopMove leaves the count at 1 and
        // returns. When the count reaches zero, the push-out stops and the pull-back starts at
        // Config.CameraBS.
        Instance.m_StateCount--;
        if (Instance.m_StateCount>0)
        {
            return;
        }
        if (Instance.m_InMoveFront)
        {
            Instance.m_InMoveFront = false;
            Instance.StopCoroutine("DoMoveFront");
        }
        //back
        if (!Instance.m_InMoveBack)
        {
            Instance.m_InMoveBack = true;
            Instance.m_MoveSpeed = Config.CameraBS;
            Instance.StartCoroutine("DoMoveBack");
        }
    }

    /// <summary>
    /// Disabling stops the LateUpdate and FixedUpdate following and sets far clip to 1000. Enabling
    /// reapplies the current table, follow target included.
    /// </summary>
    public static void SetEnable(bool pEnable)
    {
        Instance.enabled = pEnable;
        if (pEnable)
        {
            ChangeCamer(Instance.m_CamerDataIndex);
        }
        else
        {
            Camera.main.farClipPlane = 1000;
        }
    }

    private void OnCameraChange(int pIndex)
    {
        ChangeCamer(pIndex);
    }
    
    private void LateUpdate()
    {
        // Nothing moves until ChangeCamer has set a target.
        if (car == null)
        {
            return;
        }

        // The wanted yaw comes from FixedUpdate. Both lerps move a fraction of damping × deltaTime
        // per frame, for example 10 × 0.02 = 0.2, which is 20% of the remaining gap.
        float wantedRotationAngle = rotationVector.y;
        float wantedHeight = car.position.y + height;

        float currentRotationAngle = transform.eulerAngles.y;
        float currentHeight = transform.position.y;

        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);
      
        Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

        // The camera sits GetDistance behind the target along the damped yaw, with its height
        // replaced by the damped height, and looks at a point centerHeight above the target.
        m_Position = car.position;
        m_Position -= currentRotation * Vector3.forward * GetDistance();
        m_Position.y = currentHeight;
        transform.position = m_Position;

        centerPosition = car.transform.position;
        centerPosition.y += centerHeight;
        transform.LookAt(centerPosition);
    }


    void FixedUpdate()
    {
        if (car == null)
        {
            return;
        }
        // Samples the target's yaw in the physics step for LateUpdate to chase.
        rotationVector.y = car.eulerAngles.y;
    }

    //获得摄像机相对距离
    private float GetDistance()
    {
        return distance + m_CarMoveDis;
    }

    //减少摄像机移动速度
    private void ReduceMoveSpeed()
    {
        // Each step lowers the speed by 0.004 down to 0.03, for example 0.1, 0.096, 0.092 and so
        // on, so the movement slows as it goes.
        m_MoveSpeed -= 0.004f;
        if (m_MoveSpeed < m_MinSpeed)
        {
            m_MoveSpeed = m_MinSpeed;
        }
    }

    private IEnumerator DoMoveFront()
    {
        // Adds the slowing speed to the extra distance every 0.01 s or later, clamped at
        // Config.CameraML, and clears the flag once it is reached.
        while (m_CarMoveDis < Config.CameraML)
        {
            ReduceMoveSpeed();
            m_CarMoveDis += m_MoveSpeed;
            if (m_CarMoveDis > Config.CameraML)
            {
                m_CarMoveDis = Config.CameraML;
            }
            yield return new WaitForSeconds(0.01f);
        }
        Instance.m_InMoveFront = false;
    }

    private IEnumerator DoMoveBack()
    {
        // Mirrors DoMoveFront and lowers the extra distance to zero, clamped there.
        while (m_CarMoveDis > 0)
        {
            ReduceMoveSpeed();
            m_CarMoveDis -= m_MoveSpeed;
            if (m_CarMoveDis < 0)
            {
                m_CarMoveDis = 0;
            }
            yield return new WaitForSeconds(0.01f);
        }
        Instance.m_InMoveBack = false;
    }
}
