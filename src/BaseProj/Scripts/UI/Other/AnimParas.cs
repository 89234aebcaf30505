/*
 * Serializable easing type and duration, 0.3 by default, for tweens.
 */
using Holoville.HOTween;

[System.Serializable]
public class AnimParas
{
	public EaseType ease;

	public float duration = 0.3f;
}
