/*
 * Yaws the car's grandchild body model toward a target angle, which is the steering angle plus a
 * drift offset, easing toward it each frame. EnterTurnLeft, EnterTurnRight and StopTurn set the
 * steering part to Config.HorAngle, its negative, or 0. StartDrift adds ±Config.DriftTurnAngle by
 * curve direction and starts the drift sound; StopDrift removes both. Init must run before the
 * first Update, which uses m_Body.
 */
using UnityEngine;


//自身的旋转
public class CarRotation : MonoBehaviour
{
    private Transform m_Body;

    private bool m_InDrift;//是否是漂移
    private float m_DriftAngle;//漂移的角度

    private float m_MaxTurnAngle;//允许转弯的角度
    private float m_TargetAngle;//目标角度
    private float m_CurAngle;//实际角度

    private float m_DriftTurn;//漂移的角度

    private RoadType m_RoadType;


    public void Init()
    {
        m_Body = transform.GetChild(0).GetChild(0);

        m_CurAngle = m_Body.localRotation.eulerAngles.y;
        m_TargetAngle = m_Body.localRotation.eulerAngles.y;
    }


    private float TargetAngle
    {
        get { return m_TargetAngle + m_DriftTurn; }
    }

    protected void Update()
    {
        UpdateRotation();
    }

  

    private void UpdateRotation()
    {
        // Lerp approaches the target but rarely hits it exactly, so this skip mostly applies while
        // the angle is unchanged.
        if (m_CurAngle == TargetAngle)
        {
            return;
        }


        m_CurAngle = Mathf.Lerp(m_CurAngle, TargetAngle, 2f * Time.deltaTime);



        m_Body.localRotation = Quaternion.Euler(new Vector3(0, m_CurAngle, 0));
    }


	//左转
	public void EnterTurnLeft()
	{
        m_TargetAngle = Config.HorAngle;
	}
	
	//右转
	public void EnterTurnRight()
	{
        m_TargetAngle = -Config.HorAngle;
	}


    public void StopTurn()
    {
        m_TargetAngle = 0f;
    }


    /// <summary>
    /// 开始漂移
    /// </summary>
    public void StartDrift(RoadType pRoadType)
    {
        // Repeating the same curve is ignored, so the drift sound is not restarted. StopDrift
        // resets the stored type to None.
        if (m_RoadType == pRoadType)
        {
            return;
        }

        m_RoadType = pRoadType;
        m_InDrift = true;
        AudioManager.Instance.PlayAudio(Config.DriftAudio);

        if (pRoadType == RoadType.LeftCurve)
        {
            // Left curves give a negative drift offset, right curves a positive one.
            m_DriftTurn = -Config.DriftTurnAngle;
        }
        else if (pRoadType == RoadType.RightCurve)
        {
            m_DriftTurn = Config.DriftTurnAngle;
        }
        else
        {
           // Other types are only logged; the drift flag and the sound remain on.
           Debug.LogError("error type:" + pRoadType); 
        }
    }


    //结束漂移
    public void StopDrift()
    {
        if (m_InDrift == false)
        {
            return;
        }

        m_RoadType = RoadType.None;
        AudioManager.Instance.StopAudio(Config.DriftAudio);

        m_DriftTurn = 0f;

        m_InDrift = false;
    }


    public bool InDrift
    {
        get { return m_InDrift; }
    }
}
