/*
 * Spins a car's wheels and steers its front pair. Start collects child transforms whose names
 * appear in the CarConst wheel lists. Each Update adds CtrTurnAngle degrees to a shared spin
 * angle, wrapped at 360, applies it as pitch to every wheel, and gives the front wheels a yaw that
 * eases toward the angle set by TurnFrontWheel. CarMove adds this component and switches InTurn
 * off when the car stops.
 */
using UnityEngine;
using System.Collections.Generic;

public class CarWheel : MonoBehaviour
{
    private List<Transform> m_WheelList;  //所有轮子

    private List<Transform> m_FrontWheelList;

    private Transform m_Wheel;
    private float m_CurAngle;
    private float m_TargetAngle;

    private int m_TurnAngle;

    private bool m_InTurn = true;

    public void Start()
    {
      

        //赋予轮子
        m_WheelList = new List<Transform>();
        m_FrontWheelList = new List<Transform>();


        foreach (string name in CarConst.WheelList)
        {
            Transform wheel = ToolDispose.GetChild(transform, name);

            if (wheel != null)
            {
                m_WheelList.Add(wheel);
            }
        }


        foreach (string name in CarConst.FrontWheelList)
        {
            Transform wheel = ToolDispose.GetChild(transform, name);

            if (wheel != null)
            {
                m_FrontWheelList.Add(wheel);
            }
        }


        InTurn = true;
    }


    public void AddWheel(Transform pWheelTransform)
    {
        m_WheelList.Add(pWheelTransform);
    }


    public void TurnFrontWheel(float pAngle)
    {
        // pAngle scales Config.WheeMaxTurnAngle, so ±1 gives full lock.
        m_TargetAngle = pAngle * Config.WheeMaxTurnAngle;
    }

    public bool InTurn
    {
        get { return m_InTurn; }
        set
        {
            m_InTurn = value;
        }
    }



    private void Update()
    {
        if (InTurn == false)
        {
            return;
        }

        // Advances per frame, not per second, so the spin rate follows the frame rate.
        m_TurnAngle += (int)CarConst.CtrTurnAngle;


        // Example: 350 + 20 = 370 wraps to 10.
        m_TurnAngle %= 360;

        for (int i = 0; i < m_WheelList.Count; i++)
        {
            m_Wheel = m_WheelList[i];
     
            // Front wheels are in both lists, so they take this branch.
            if (m_FrontWheelList.Contains(m_Wheel) == false)
            {
                m_Wheel.localRotation = Quaternion.Euler(m_TurnAngle, 0, 0);
            }
            else
            {
                // Both front wheels share m_CurAngle, so the lerp runs once per front wheel each
                // frame.
                m_CurAngle = Mathf.Lerp(m_CurAngle, m_TargetAngle, Time.deltaTime * 0.3f);
                m_WheelList[i].localRotation = Quaternion.Euler(m_TurnAngle, m_CurAngle, 0 );
            }
        }
    }
}
