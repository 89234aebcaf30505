/*
 * Provides support types for plot dialogues: HeadInfo records one portrait slot, and TimerManager
 * creates objects carrying a Timer that calls a handler after a delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HeadInfo
{
    public Transform HeadTrans;
    public Vector3 HeadPoint;
 
    public HeadAct HeadAction;

    public int HeadId;

    public HeadInfo(Transform pTrans, Vector3 pVec, HeadAct pAct,int pHeadId)
    {
        HeadTrans = pTrans;
        HeadPoint = pVec;
        HeadAction = pAct;
        HeadId = pHeadId;
    }
}

public class TimerManager
{
	public TimerManager()
	{
	}

	public static GameObject CreateTimer()
	{
		GameObject pTimerGo = new GameObject();
		pTimerGo.name = "_Timer";
		pTimerGo.AddComponent<Timer>();
		return pTimerGo;
	}
}

public class Timer : MonoBehaviour
{
	private float m_Time;
	private TimerEndHandle m_Handle;
	private object[] Args;

	public Timer()
	{
	}

	/// <summary>
	/// Each call starts a new coroutine, so earlier countdowns keep running; the fields keep only
	/// the latest arguments.
	/// </summary>
	public void StartTimer(float pTime, TimerEndHandle pHandle, params object[] pArgs)
	{
		m_Time = pTime;
		m_Handle = pHandle;
		Args = pArgs;

		StartCoroutine(Bengin(m_Time, m_Handle, Args));

	}

	public IEnumerator Bengin(float pTime, TimerEndHandle pHandle, object[] pArgs)
	{
		// Counts down in 0.1 s waits, so delays are served in steps of 0.1 s. A delay of 0 or less
		// runs the handler immediately inside StartTimer.
		while (pTime > 0)
		{
			yield return new WaitForSeconds(0.1f);
			pTime -= 0.1f;
		}
		pHandle(pArgs);
	}
}
