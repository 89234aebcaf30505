/*
 * Shows one exchange store entry and raises the buy event with its store ID when its buy button is
 * clicked.
 */
using System;
using UnityEngine;

public class ExchangeItem : MonoBehaviour
{
	public UISprite img;

	public UILabel count;

	public UISprite currency;

	public UILabel price;

	public UILabel title;

	public int id { get; private set; }

	public event Action<int> buy;

	public void Load(string imgName, StoreItem item)
	{
		img.spriteName = imgName;
		img.MakePixelPerfect();
		count.text = ToWan(item.Count);
		currency.spriteName = UIGlobal.GetCurrencySpriteName(item.CostType);
		price.text = item.Cost.ToString();
		title.text = LanguageManager.Instance.GetText(item.Name);
		id = item.ID;

		var btn = transform.FindChild("Btn_buy").GetComponent<UIButton>();
		EventDelegate.Add(btn.onClick, OnClick);
	}

	public void OnClick()
	{
		if (buy != null)
		{
			buy(id);
		}
	}

	/// <summary>
	/// Formats in units of ten thousand through localized templates. For example, 25000 gives w=2
	/// and remainder 5000 for "{0}万{1}", 30000 gives "{0}万", and 9999 stays plain.
	/// </summary>
	public static string ToWan(int cost)
	{
		int w = cost / 10000;
		if (w > 0)
		{
			int i = cost % 10000;
			if (i == 0)
			{
				return string.Format(LanguageManager.Instance.GetText("{0}万"), w);
			}
			else
			{
				return string.Format(LanguageManager.Instance.GetText("{0}万{1}"), w, i);
			}
		}
		else
		{
			// Negative values also land here, since integer division gives w ≤ 0.
			return cost.ToString();
		}
	}
}
