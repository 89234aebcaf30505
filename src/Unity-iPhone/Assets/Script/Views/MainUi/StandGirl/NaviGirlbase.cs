/*
 * Base for gallery girls: Load caches the transform in mtrans, and Focus tints the girl white when
 * unlocked or dark grey when locked.
 */
using UnityEngine;

public class NaviGirlbase
	: MonoBehaviour
{
	[HideInInspector]
	public Transform mtrans;
	protected static Color UnlockColor =
		Color.white;
	protected static Color lockColor =
	new Color(0x1E / 255f, 0x1E / 255f, 0x1E / 255f);

	public virtual Color color
	{
		get
		{
			return Color.white;
		}
	}

	public virtual void Load()
	{
		if (mtrans == null)
		{
			mtrans = transform;
		}
	}
	bool isFirst = true;

	public virtual void Fade(Color value)
	{

	}

	private bool unlockStatus = true;
	public void Focus(bool owned)
	{
		// The first call always applies; later calls apply only when the unlock status changes.
		if (isFirst)
		{
			isFirst = false;
			UpdateFocus(owned);
		}
		else if(unlockStatus != owned)
		{
			UpdateFocus(owned);
		}
	}
	protected virtual void UpdateFocus(bool value)
	{
		unlockStatus = value;
		Fade(unlockStatus ? UnlockColor : lockColor);
	}

	public void SetVisible(bool value)
	{
		this.gameObject.SetActive(value);
	}
	public virtual void Standby()
	{
	}
	public virtual void SayHello()
	{

	}
}
