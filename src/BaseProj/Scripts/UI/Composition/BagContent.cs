/*
 * Fills one bag entry from prop data. The sprite name comes from the image row. The caption is the
 * count, prefixed by a localized name and "x" for common, girl and car props. The sprite is then
 * reset to its native pixel size and multiplied by the row's bag scale.
 */
using UnityEngine;

public class BagContent : MonoBehaviour
{
	[HideInInspector]
	public UISprite img;

	[HideInInspector]
	public UILabel description;

	private bool isCached;

	public void Set(PropType prop, UIAtlas atlas, Img imgData, string name, int count)
	{
		Set(prop, atlas, imgData, name, count.ToString());
	}

	public void Set(PropType prop, UIAtlas atlas, Img imgData, string name, string countStr)
	{
		// Components are looked up only on the first Set, so the caption label must be the entry's
		// first child.
		if (!isCached)
		{
			isCached = true;
			img = GetComponent<UISprite>();
			description = transform.GetChild(0).GetComponent<UILabel>();
		}
		string prefix = string.Empty;
		// Any other prop type gets no prefix, so its caption is just the count string.
		switch (prop)
		{
			case PropType.Common:
			case PropType.Girl:
			case PropType.Car:
				if (string.IsNullOrEmpty(name))
				{
					prefix = "x";
				}
				else
				{
					prefix = LanguageManager.Instance.GetText(name) + "x";
				}
				break;
		}
		prefix += countStr;
		img.spriteName = imgData.Name;

		if (atlas != null && img.atlas != atlas)
		{
			img.atlas = atlas;
		}

		description.text = prefix;

		float scale = imgData.BagScale;
		// A zero or negative scale falls back to 1. For example, scale 0.5 on a 100x80 native
		// sprite gives 50x40.
		if (scale <= 0)
		{
			scale = 1;
		}
		img.MakePixelPerfect();
		img.width = (int)(img.width * scale);
		img.height = (int)(img.height * scale);
	}
}
