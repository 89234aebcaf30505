/// <summary>
/// Shows the fail settlement window. Own shows the result text, and GetButton registers the retry
/// button, or one TV button per chest while retry is hidden. Once every chest reports opened, the
/// retry button replaces the chest buttons. Retry loads asynchronously and returns to the ready
/// screen.
/// </summary>
internal class UISettleFail : UISettlement
{
	public UILabel failLabel;

	public UIButton retry;

	private UIChest[] allchest;

	private int chestCount;

	private int chestIndex;

	public override void OnLoad()
	{
		base.OnLoad();
		EventDelegate.Add(retry.onClick, delegate
		{
			ToRetry();
		});
		isWindow = true;
	}

	public override void GetButtonTrans()
	{
		base.GetButtonTrans();
		GetButton();
	}

	private void ToRetry()
	{
		UIChange.instance.LoadAys(Retry);
	}

	public override void OnShow()
	{
		base.OnShow();
		Invoke("GetButton", 0.3f);
	}

	public override void Own(ref RewardInfo info)
	{
		base.Own(ref info);
		// The result text is shown as it is, without localization.
		failLabel.text = info.result;
	}

	private void OpenChest()
	{
		chestIndex++;
		// After the last chest, retry is registered without checking whether it is active yet.
		if (chestIndex >= chestCount)
		{
			GetMenuButton();
		}
	}

	private void GetButton()
	{
		if (retry.gameObject.activeInHierarchy)
		{
			GetMenuButton();
		}
		else
		{
			allchest = GetComponentsInChildren<UIChest>();
			chestCount = allchest.Length;
			chestIndex = 0;
			for (int i = 0; i < chestCount; i++)
			{
				allchest[i].opened += OpenChest;
				TVController.InsertOneButton(0, i, openChest.unused[i].transform, openChest.unused[i].OnClick);
			}
		}
		TVController.RefreshFinger();
	}

	private void GetMenuButton()
	{
		TVController.ClearOneTVbutton(0);
		TVController.AddOneButton(retry.transform, ToRetry);
	}

	private void Retry()
	{
		ResultControl.instance.ToReady(this);
	}
}
