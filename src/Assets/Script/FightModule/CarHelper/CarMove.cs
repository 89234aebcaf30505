/*
 * Drives a car along the scene road with a HOTween path tween whose timeScale follows a simulated
 * speed, and slides the child body sideways for steering, knockback and scripted lane moves. Init
 * converts the configured speeds, finds the body and adds a CarWheel. PrepareMove builds the
 * paused tween, and StartMove plays it. Each Update first ramps speed and acceleration toward
 * their targets, then runs either normal steering followed by a move toward m_HorLen, or the
 * collision knockback while m_HorHitSpeed is nonzero. Buffs, the curve flag and pausing all change
 * the targets this loop pursues.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class CarMove : MonoBehaviour
{
    /// <summary>
    /// Tween time is measured at base speed, so road distance = tween position * m_BaseTargetSpeed;
    /// GetPosition and SetToLen rely on this.
    /// </summary>
    private Tweener m_Tweener;
    /// <summary>
    /// First child of this object; every lateral move changes only its local x.
    /// </summary>
    private Transform m_CarBody;
           
    //基础速度和加速度
    private float m_BaseAccelerated;

	//基础目标速度
	private float m_BaseTargetSpeed;

    //进弯速度
    private float m_BaseTurnSpeed;

	//当前速度
	public float m_CurMoveSpee;
    private float m_CurAccelerate; //当前加速度
             

    //当前目标速度
    private float m_CurTargetSpeed;
    //当前目标加速度
    private float m_CurTargetAcce;

    //变化的速度 加速 或 减速
    private float m_ChangeSpeed;


	//--------------横移---------------
	private Vector3 m_HorChange;

    private float m_CurHorSpeed;//当前横移的速度
    private float m_MaxHorSpeed;//最大横移速度
    private float m_CenterSpeed;//推向中心的速
    /// <summary>
    /// The integer part of the SetHorSpeed argument; 0 means no steering input.
    /// </summary>
    private int m_HorMoveDirection = 0; //横移方向0为中心

	//横移碰撞的速度
	private float m_HorHitSpeed;
	/// <summary>
	/// Set by SetHorHitMove to the opposite sign of the hit speed, so drag always pulls that speed
	/// back toward zero.
	/// </summary>
	private int   m_HitType = 0;

    private CarWheel m_CarWheel;
    private BuffInfo m_BuffInfo;
    private bool m_InTurnRoad;
        
    private bool m_IsPuase;
    /// <summary>
    /// The local x that UpdateHorMovePoint moves toward. Steering and knockback overwrite it with
    /// the current x, which cancels any pending scripted move.
    /// </summary>
    private float m_HorLen;



    private float m_HorLenSpeed = 10;

    public SpeedChangeHandle m_SpeedChangeHandle;

    public float FixPlayerSpeed = 0;//跟随主角的修正值
    public float m_ReadSpeed;
    /// <summary>
    /// Added to the acceleration once per frame, not per second. LowMove sets it to 0, which
    /// freezes the acceleration ramp.
    /// </summary>
    private float accAdd = 0.2f;

    public void Init(float pTargetSpeed, float pAccelerated, float pTurnSpeed, SpeedChangeHandle pSpeedChangeHandle = null)
    {
        // A zero target would make m_BaseTargetSpeed zero, and it is a divisor in PrepareMove,
        // UpDataVerSpeed and SetToLen.
        if (pTargetSpeed == 0f)
        {
            pTargetSpeed = 1000f;

        }


        // Example: 360 / 3.6 = 100 internal units per second.
        m_BaseTargetSpeed =  pTargetSpeed  / CarConst.CarSpeedParam;
        m_CurTargetSpeed = m_BaseTargetSpeed;

        m_BaseAccelerated = pAccelerated / CarConst.CarAccelerateParam;
        m_CurAccelerate = m_BaseAccelerated;
        m_CurAccelerate *= Config.AccelerateBL;

        m_CurTargetAcce = m_CurAccelerate;

        m_BaseTurnSpeed = pTurnSpeed / CarConst.CarSpeedParam;

        m_SpeedChangeHandle = pSpeedChangeHandle;


        // The car body must be the first child.
        m_CarBody = transform.GetChild(0);

        // Adds a new CarWheel on every call, so Init is meant to run once per car.
        m_CarWheel = m_CarBody.gameObject.AddComponent<CarWheel>();

        m_HorLen = m_CarBody.transform.localPosition.x;

        m_CurMoveSpee = 0;

        accAdd = 0.2f;
    }


    public void Update()
    {
        if (m_IsPuase == true)
        {
            return;
        }


        // There is no tween until PrepareMove has run, so nothing moves before then.
        if (m_Tweener == null)
        {
            return;
        }
       
        UpDataVerSpeed();

		// Knockback replaces normal steering until its speed has decayed to exactly zero.
		if (m_HorHitSpeed == 0f)
		{
            UpdateHorMove();
            UpdateHorMovePoint();
		}
		else
		{
            UpdateHorHitMove();
		}
    }



    //角色升级，修改属性
    public void ChangeMoveBuff(BuffInfo pBuffInfo)
    {
        m_BuffInfo = pBuffInfo;

		// Example: base 100, PerMaxSpeed 0.1 and MaxSpeed 36 give 100 + 10 + 36/3.6 = 120.
		float targetSpeed = m_InTurnRoad ? m_BaseTurnSpeed : m_BaseTargetSpeed;
        float per = targetSpeed * pBuffInfo.PerMaxSpeed;
        m_CurTargetSpeed = targetSpeed + per + pBuffInfo.MaxSpeed / CarConst.CarSpeedParam;
        
        //加速度
        float acc = m_BaseAccelerated * pBuffInfo.PerAccelerate;
        m_CurTargetAcce = m_BaseAccelerated + acc + pBuffInfo.Accelerate / CarConst.CarSpeedParam;
        m_CurTargetAcce *= Config.AccelerateBL;
        m_CurAccelerate = m_CurTargetAcce;

        //速度
        float speed = m_CurMoveSpee * pBuffInfo.PerMoveSpeed;
        m_CurMoveSpee += speed + pBuffInfo.MoveSpeed / CarConst.CarSpeedParam;


        // Move-speed bonuses apply only once. They are cleared on the shared BuffInfo so that a
        // later InTurnRoad change does not add them again.
        m_BuffInfo.PerMoveSpeed = 0;
        m_BuffInfo.MoveSpeed = 0;

        // If the speed equals the new target, it is set one unit below so the ramp still runs. If
        // it is above the target, it is cut to one unit over, so the car eases down instead of
        // dropping at once.
        if (m_CurMoveSpee == m_CurTargetSpeed)
        {
            m_CurMoveSpee = m_CurTargetSpeed - 1;
        }
        else if (m_CurMoveSpee > m_CurTargetSpeed)
        {
            m_CurMoveSpee = m_CurTargetSpeed + 1;
        }
    }


    //准备
    public void PrepareMove()
    {

        // Killing any earlier tween lets this run again, for example on restart.
        if (m_Tweener != null)
        {
            m_Tweener.Kill();
        }

        //计算线的长度
        float roadLen = SceneManager.GetRoadAllLen();


        // Chosen so that timeScale 1 means base speed. Example: a road of 1000 at base 100 gives a
        // 10-second tween.
        float time = roadLen / m_BaseTargetSpeed;

        PlugVector3Path path = SceneManager.GetPlugVector3Path();


         m_Tweener = HOTween.To(this.transform, time,
                 new TweenParms().Prop("position", path).Ease(EaseType.Linear));

        m_Tweener.Pause();

        // Sets timeScale and notifies the handler before the first frame.
        UpDataVerSpeed();
    }

	#region 垂直速度
	private void UpDataVerSpeed()
	{
        // A nonzero factor makes this car copy the player's speed times the factor and skip the
        // acceleration ramp.
        if (FixPlayerSpeed != 0)
        {
            //和主角的跟随速度
            if (PlayerManager.GetPlayer() != null)
            {
                m_CurMoveSpee = PlayerManager.GetPlayer().GetCurMoveSpee() * FixPlayerSpeed;
            }
        }
        else
        {


        // Returning here also skips the timeScale and handler update below for this frame.
        if (m_CurMoveSpee == m_CurTargetSpeed)
        {

            return;
        }


        if (m_CurMoveSpee < m_CurTargetSpeed)
        {
            // Example: speed 90, target 100, acceleration 20, deltaTime 0.5 gives 100, clamped so
            // it cannot overshoot.
            m_CurMoveSpee += m_CurAccelerate * Time.deltaTime;

            if (m_CurMoveSpee > m_CurTargetSpeed)
            {

                m_CurMoveSpee = m_CurTargetSpeed;
            }
        }
        else
        {
            m_CurMoveSpee -= m_CurAccelerate * Time.deltaTime;

            if (m_CurMoveSpee < m_CurTargetSpeed)
            {
                m_CurMoveSpee = m_CurTargetSpeed;
            }
        }

            // Acceleration moves toward its target by accAdd per frame, clamped at the target.
            if (m_CurAccelerate < m_CurTargetAcce)
            {
                m_CurAccelerate += accAdd;

                if (m_CurAccelerate > m_CurTargetAcce)
                {
                    m_CurAccelerate = m_CurTargetAcce;
                }
            }
            else if (m_CurAccelerate > m_CurTargetAcce)
            {
                m_CurAccelerate -= accAdd;

                if (m_CurAccelerate < m_CurTargetAcce)
                {
                    m_CurAccelerate = m_CurTargetAcce;
                }
            }
        }



        // Maps the internal speed through CarSpeedChange's piecewise bands.
        m_ReadSpeed = CarSpeedChange.ChangeSpeed(m_CurMoveSpee);

        // Example: a mapped speed of 50 against a base of 100 plays the path at half rate.
        m_Tweener.timeScale = m_ReadSpeed / m_BaseTargetSpeed;

        // Only a car given a handler writes PlayerManager.playerSpeed.
        if (m_SpeedChangeHandle != null)
        {
        
            PlayerManager.playerSpeed = m_ReadSpeed;
            // Sends the rounded speed in input units and the fraction of the target reached.
            m_SpeedChangeHandle((int)(m_CurMoveSpee * CarConst.CarSpeedParam +0.5f), m_CurMoveSpee / m_CurTargetSpeed);
        }

	}
    #endregion




    #region 普通横移

	//横移 默认
    private void  UpdateHorMove()
    {
        // With no steering input, no center drift and no lateral speed, there is nothing to do.
        if (MaxHorSpeed == 0f && m_CurHorSpeed == 0f)
        {
            return;
        }

        //趋向最大横移
        if (m_CurHorSpeed > MaxHorSpeed)
        {
            m_CurHorSpeed -= Config.HorCutSpeed * Time.deltaTime;

            if (m_CurHorSpeed < MaxHorSpeed)
            {
                m_CurHorSpeed = MaxHorSpeed;
            }
        }
        else
        {
            m_CurHorSpeed += Config.HorAccelSpeed * Time.deltaTime;

            if (m_CurHorSpeed > MaxHorSpeed)
            {
                m_CurHorSpeed = MaxHorSpeed;
            }
        }

        //限制匀速
        if (m_CurHorSpeed > Config.MaxHorSpeed)
        {
            m_CurHorSpeed = Config.MaxHorSpeed;
        }
        else if (m_CurHorSpeed < -Config.MaxHorSpeed)
        {
            m_CurHorSpeed = -Config.MaxHorSpeed;
        }


		m_HorChange = m_CarBody.localPosition;
        // m_CurHorSpeed is added once per frame without deltaTime, so it acts as a per-frame
        // offset.
        m_HorChange.x += m_CurHorSpeed;
		// Keeping m_HorLen equal to the body's x leaves UpdateHorMovePoint with nothing to do.
		m_HorLen = m_HorChange.x;
        m_CarBody.localPosition = m_HorChange;
    }

	#endregion

	#region 横移碰撞
	//横移被碰撞
	//碰撞样式不一样，应该是有所区别，速度样式一样
	//主角身上碰撞速度
	//车和车碰撞的速度
	private void UpdateHorHitMove()
	{
		//减速碰撞
		if (m_HitType > 0)
		{
			m_HorHitSpeed += Config.HorHitDrag * Time.deltaTime;
            if (m_HorHitSpeed > 0f)
            {
                m_HorHitSpeed = 0f;
            }

		}
		else
		{
			m_HorHitSpeed -= Config.HorHitDrag * Time.deltaTime;

            if (m_HorHitSpeed < 0f)
                m_HorHitSpeed = 0f;
		}


		m_HorChange = m_CarBody.localPosition;
        m_HorChange.x += m_HorHitSpeed * Time.deltaTime;
        // Knockback keeps the body within ±5, tighter than the ±6 used for scripted moves.
        m_HorChange.x = ToolMath.Limit(m_HorChange.x, -5, 5);
        m_HorLen = m_HorChange.x;
        // Steering speed restarts from zero once knockback ends.
        m_CurHorSpeed = 0;
		m_CarBody.localPosition = m_HorChange;
	}

    #endregion





    private void UpdateHorMovePoint()
    {
        // Scripted moves only progress in frames where UpdateHorMove returned early, that is, when
        // there is no steering input and no lateral speed; otherwise m_HorLen already equals x.
        if (m_HorLen == m_CarBody.localPosition.x)
        {
            return;
        }
        Debug.Log("UpdateHorMovePoint");
        m_HorChange = m_CarBody.localPosition;

        // Steps m_HorLenSpeed units per second and clamps so the body cannot pass m_HorLen.
        if (m_HorLen > m_CarBody.localPosition.x)
        {
            m_HorChange.x += m_HorLenSpeed * Time.deltaTime;

            if (m_HorChange.x > m_HorLen)
            {
                m_HorChange.x = m_HorLen;
            }
        }
        else
        {
            m_HorChange.x -= m_HorLenSpeed * Time.deltaTime;

            if (m_HorChange.x < m_HorLen)
            {
                m_HorChange.x = m_HorLen;
            }
        }


        m_HorChange.x = ToolMath.Limit(m_HorChange.x, -6, 6);

        m_CarBody.localPosition = m_HorChange;
    }






	
    public void SetHorHitMove(float pSpeed)
	{
        m_HorHitSpeed = pSpeed;
		// Example: pSpeed 8 gives m_HitType -1, and UpdateHorHitMove then lowers 8 toward 0.
		m_HitType = pSpeed > 0f ? -1 : 1;
	}
    


    public void LowMove()
    {
        // Drops to 10% of the target. With acceleration and accAdd both zero, the speed stays
        // there until ChangeMoveBuff or StartMove(true) sets the acceleration again.
        m_CurMoveSpee = m_CurTargetSpeed * 0.1f;
        m_CurAccelerate = 0f;
        accAdd = 0f;
    }



   
    private float CurHorSpeed
    {
        get
        {
           return m_CurHorSpeed * m_HorMoveDirection + m_CenterSpeed;
        }
    }


    private float MaxHorSpeed
    {
        get 
        {
            // Lateral speed grows with forward speed. Example: speed 100 with Config.HorVerBL 50,
            // no center drift and direction -1 gives -2, if Config.MinHorSpeed is at most 2.
            float curSpeed = m_CurMoveSpee / Config.HorVerBL;


            if (m_HorMoveDirection == 0)
            {
                curSpeed = m_CenterSpeed;
            }
            else
            {
                curSpeed += m_CenterSpeed;

                // Passing curSpeed itself as the upper bound leaves only the Config.MinHorSpeed
                // floor.
                curSpeed = ToolMath.Limit(curSpeed, Config.MinHorSpeed, curSpeed);

                curSpeed *= m_HorMoveDirection;
            }

            return curSpeed;
        }
    }
    

    public void SetHorSpeed(float pSpeed)
    {
        // The cast truncates, so 0.9 gives direction 0, yet the float check below still passes and
        // sets the speed to the center-only target / 1.2.
        m_HorMoveDirection = (int)pSpeed;

        if (pSpeed != 0)
        {
            // Starting at 1/1.2 of the target makes steering respond at once. An argument of 0
            // keeps the current speed, which UpdateHorMove then eases toward the center drift.
            m_CurHorSpeed = MaxHorSpeed / 1.2f;
        }
    }



    public void StartCenterMove(RoadType pRoadType)
    {
        if (pRoadType == RoadType.LeftCurve)
        {
            // Example: speed 100 / 2000 gives a drift of 0.05 per frame; positive for left curves,
            // negative for every other road type.
            m_CenterSpeed = m_CurMoveSpee / CarConst.CenterDrag;
        }
        else
        {
            m_CenterSpeed = -m_CurMoveSpee / CarConst.CenterDrag;
        }
    }


    //停止向中心运动
    public void StopCenterMove()
    {
        m_CenterSpeed =  0f;
    }



    public void ReduceCurSpeed(float pPercent)
    {
        // pPercent is a fraction: 0.5 halves both speed and acceleration.
        m_CurMoveSpee *= pPercent;
        m_CurAccelerate *= pPercent;
    }



    public void SetToLen(float pRoadLen, float pVerDis = 0)
    {
        // Converts distance into tween seconds. Example: 500 at base 100 gives 5.
        m_Tweener.position = pRoadLen / m_BaseTargetSpeed;

        // Translate defaults to the body's local space; the new x becomes the lane target.
        m_CarBody.Translate(new Vector3(pVerDis, 0, 0));

        m_HorLen = m_CarBody.transform.localPosition.x;
    }



    public void StartMove(bool pToMaxSpeed = false)
    {
        m_Tweener.PlayForward();

        if (pToMaxSpeed == true)
        {
            // One unit below the target lets the ramp finish on the next frame, at base
            // acceleration.
            m_CurMoveSpee = m_CurTargetSpeed - 1;
            m_CurAccelerate = m_BaseAccelerated * Config.AccelerateBL;
        }
    }


    //停止运动
    public void StopMove()
    {
        m_IsPuase = true;
        m_Tweener.Pause();

        // Stops the wheels spinning. Puase(false) clears the pause flag and resumes the tween.
        m_CarWheel.InTurn = false;

    }

    public float GetPosition()
    {
        return m_Tweener.position * m_BaseTargetSpeed;
    }


    public bool InTurnRoad
    {
        get { return m_InTurnRoad; }
        set
        {
            m_InTurnRoad = value;

            // A fresh BuffInfo has no bonuses, so only the target switches between the turn and
            // straight base speeds.
            if (m_BuffInfo == null)
            {
                m_BuffInfo = new BuffInfo();
            }


            ChangeMoveBuff(m_BuffInfo);
        }
    }



    public int GetBodyDirection()
    {
        // Points back toward the center: a body at or right of center gives -1.
        if (m_CarBody.transform.localPosition.x >= 0f)
        {
            return -1;
        }

        return 1;
    }




    public void Puase(bool pIsPuase)
    {
        m_IsPuase = pIsPuase;

        if (pIsPuase == true)
        {
            m_Tweener.Pause();
        }
        else
        {
            m_Tweener.Play();
        }
    }




    //横移行动
    public void HorMoveTo(float pHorLen, float pSpeed = 10)
    {
        // Clamped to ±6; the speed is in units per second and is used by UpdateHorMovePoint.
        pHorLen = ToolMath.Limit(pHorLen, -6, 6);
        m_HorLen = pHorLen;
        m_HorLenSpeed = pSpeed;
    }





  

    public float GetCurMoveSpee()
    {
        return m_CurMoveSpee;
    }



    public void TurnFrontWheel(float pAngle)
    {
        m_CarWheel.TurnFrontWheel(pAngle);
    }


    public void ResetHorLen()
    {
        // Recentres the body, clears knockback, follow speed and the pause flag. The tween itself
        // is not resumed here.
        m_HorHitSpeed = 0f;
        m_IsPuase = false;
        m_HorLen = 0;
        Vector3 v3 = m_CarBody.localPosition;
        v3.x = 0;
        m_CarBody.localPosition = v3;

        FixPlayerSpeed = 0;
    }



    public float CurTargetSpeed
    {
        // Converts back to input units, for example 100 * 3.6 = 360.
        get { return m_CurTargetSpeed * CarConst.CarSpeedParam; }

    }



    public void ResetCurMaxSpeed(float pMaxSpeed)
    {
        // Takes internal units, unlike Init. Setting the speed one below the target keeps the ramp
        // running.
        m_CurTargetSpeed = pMaxSpeed;
        m_CurMoveSpee = pMaxSpeed - 1;
        
    }
}
