/*
 * Counts a buff's duration down in one-second steps, then calls its BuffEnd; mbuffTime keeps the
 * remaining time for the time-stacking path.
 */
using UnityEngine;
using System.Collections;

public class BuffTimer : MonoBehaviour 
{

	private BuffBase buffbase;
	public float mbuffTime;

	public void StartCount(BuffBase buff,float mTime)
	{
		buffbase = buff;
		StartCoroutine (Timer (mTime));
	}

	public void PauseCount()
	{
		StopAllCoroutines();
	}

	IEnumerator Timer(float mTime)
	{
		// A time of 3.5 takes four steps, through 2.5, 1.5 and 0.5, so a fractional time is
		// rounded up.
		while(mTime > 0)
		{
			mbuffTime = mTime;
			yield return new WaitForSeconds(1);
			mTime--;
		}

		buffbase.BuffEnd ();
	}
	
}
