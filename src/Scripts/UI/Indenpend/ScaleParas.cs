/*
 * Serializable holder for a single local scale vector.
 */
using UnityEngine;

[System.Serializable]
public class ScaleParas
{
	public Vector3 localScale;
}
