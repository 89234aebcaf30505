/*
 * Base for settlement windows that share ResultControl's chest opener. Own points the opener at
 * this window's chest center and sets a localized chest status. It shows chests only when the
 * reward has props, and passes coin totals to the coin panel. ResultControl.next runs on show when
 * there are no chests, or once the opener reports all chests opened.
 */
using System;
using UnityEngine;

public class UISettlement : UIBase
{
	private const string HaveChest = "点击打开↓宝箱↓领取奖励";

	private const string NoChest = "无";

	public Transform chestCenter;

	protected UIOpenChest openChest;

	public UICoinSettlement coinSettle;

	public GameObject btns;

	public UILabel chestStatus;

	private bool isZeroChest;

	public virtual void Own(ref RewardInfo info)
	{
		openChest.chestCenter = chestCenter;

		isZeroChest = info.PropList.Count <= 0;
		chestStatus.text = isZeroChest ? LanguageManager.Instance.GetText(NoChest) : LanguageManager.Instance.GetText(HaveChest);
		if (!isZeroChest)
		{
			openChest.Own(info.PropList);
			openChest.Show();
		}
		coinSettle.Own(info.CoinGather, info.CoinBase);
	}

	public override void OnLoad()
	{
		base.OnLoad();
		if (openChest == null)
		{
			openChest = ResultControl.instance.openChest;
		}

		// The opener is shared, so coin gains are added only while this window is showing.
		openChest.gainCoins += count =>
		{
			if (InShowing())
			{
				coinSettle.Add(count);
			}
		};

		SetBtnsVisible(false);
	}

	private void ChestsOpened()
	{
		ResultControl.next();
	}

	public void SetBtnsVisible(bool value)
	{
		btns.SetActive(value);
	}

	public override void OnShow()
	{
		base.OnShow();
		openChest.allOpened = ChestsOpened;
		if (isZeroChest)
		{
			ResultControl.next();
		}
	}

	public override void OnHide()
	{
		base.OnHide();
		btns.SetActive(false);
		openChest.Hide();
	}
}
