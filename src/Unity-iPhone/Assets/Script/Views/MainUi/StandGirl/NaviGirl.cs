/*
 * Girl puppet made of Uni2DSprite parts: Fade tints every part, color reads the first part's tint,
 * and the Animator stays off until the girl is first shown unlocked.
 */
using UnityEngine;
public class NaviGirl : NaviGirlbase
{
	public override Color color
	{
		get
		{
			return parts[0].VertexColor;
		}
	}
	static string ISHello = "Hello";
	static string IsStandby = "Standby";
	public override void Fade(Color color)
	{
		for (int i = 0; i < parts.Length; i++)
		{
			parts[i].VertexColor = color;
		}
		return;
	}
	Uni2DSprite[] parts;
	Animator animator;
	public override void Load()
	{
		base.Load();
		if (parts == null)
		{
			var skin = transform.GetChild(0);
			// Includes inactive sprites; the parts array is filled only once.
			parts = skin.GetComponentsInChildren<Uni2DSprite>(true);
			animator = skin.GetComponent<Animator>();
			animator.enabled = false;
		}
	}

	protected override void UpdateFocus(bool value)
	{
		base.UpdateFocus(value);
		if (value && !animator.enabled)
		{
			animator.enabled = true;
		}
	}
	public override void SayHello()
	{
	}
	public override void Standby()
	{
		animator.SetTrigger(IsStandby);
	}
}
