/*
 * Holds the stat changes and special helpers one buff broadcasts; SetBuffInfo fills it, and unset
 * fields stay zero or null.
 */
using UnityEngine;

public class BuffInfo
{
	public float MoveSpeed;
	public float MaxSpeed;
	public float Accelerate;
	public float TurnSpeed;
	public float PerMoveSpeed;
	public float PerMaxSpeed;
	public float PerAccelerate;
	public float PerTurnSpeed;
	public float Impact;
	public float PerImpact;
	
	public Magnet magent;
	public Shield shield;
	public Phantom phantom;
	public SpBuff sprint;
}
