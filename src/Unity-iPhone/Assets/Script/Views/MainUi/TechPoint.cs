/*
 * Point marker with a back sprite at depth 4 and a Front child at depth 5; Enable shows or hides
 * the normal front frame and HighLight shows the lit one.
 */
using UnityEngine;
public class TechPoint : MonoBehaviour
{
	const string LightFrame = "Fu3";
	const string NormalFrame = "Fu1";
	GameObject front;
	GameObject back;
	GameObject group;
	UISprite frontImg;

	public void OnLoad()
	{
		// The setup runs only once and must come before the other calls.
		if (group == null)
		{
			group = gameObject;
			var trans = group.transform;
			var img = group.GetComponent<UISprite>();
			img.depth = 4;
			front = trans.FindChild("Front").gameObject;
			back = group;
			frontImg = front.GetComponent<UISprite>();
			frontImg.depth = 5;
		}
	}

	public void Enable(bool value)
	{
		frontImg.spriteName = NormalFrame;
		front.SetActive(value);
	}

	public void SetVisible(bool value)
	{
		group.SetActive(value);
	}

	public void HighLight()
	{
		frontImg.spriteName = LightFrame;
		front.SetActive(true);
	}
}
