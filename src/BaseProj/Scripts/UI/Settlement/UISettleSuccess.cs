/*
 * Fills the win settlement window and hands its buttons to the TV controller. Own sets the cup,
 * player level sprite, high score badge and localized result text from the reward, then schedules
 * GetButton. GetButton registers the next and back buttons if they are already shown, and
 * otherwise one TV button per chest. Opened chests are counted, and after the last one the menu
 * buttons are registered once they become active. Next and back both load asynchronously before
 * changing UI.
 */
using UnityEngine;

public class UISettleSuccess : UISettlement
{
	private UISprite cup;

	private UISprite playerLevel;

	private GameObject highScore;

	public UILabel result;

	public UIButton nextLevelBtn;

	public UIButton backBtn;

	private int chestCount;

	private int chestIndex;

	private UIChest[] allchest;

	public override void OnLoad()
	{
		base.OnLoad();
		var t = transform;
		cup = UIGlobal.GetChildWidget<UISprite>(t, "Title/Cup");
		playerLevel = UIGlobal.GetChildWidget<UISprite>(t, "Title/PlayerLevel");
		highScore = t.FindChild("Title/HighScore").gameObject;
		EventDelegate.Add(nextLevelBtn.onClick, delegate
		{
			ToNextLevel();
		});
		EventDelegate.Add(backBtn.onClick, delegate
		{
			ToChooseLevel();
		});
		isWindow = true;
	}

	public override void OnShow()
	{
		base.OnShow();
		Invoke("GetButton", 1f);
	}

	public override void GetButtonTrans()
	{
		base.GetButtonTrans();
		GetButton();
	}

	private void GetButton()
	{
		if (nextLevelBtn.gameObject.activeInHierarchy)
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
				// Chest buttons come by index from the shared opener's unused list, so that list
				// must hold at least as many entries as the UIChest children found here.
				TVController.InsertOneButton(0, i, openChest.unused[i].transform, openChest.unused[i].OnClick);
			}
		}
		TVController.RefreshFinger();
	}

	private void OpenChest()
	{
		chestIndex++;
		if (chestIndex >= chestCount)
		{
			if (nextLevelBtn.gameObject.activeInHierarchy)
			{
				GetMenuButton();
			}
			else
			{
				// While the buttons are still hidden, this rechecks every 0.3 s. chestIndex keeps
				// growing, so the count check stays true on each retry.
				Invoke("OpenChest", 0.3f);
			}
		}
	}

	private void GetMenuButton()
	{
		TVController.ClearOneTVbutton(0);
		TVController.InsertOneButton(0, 0, nextLevelBtn.transform, ToNextLevel);
		TVController.InsertOneButton(0, 1, backBtn.transform, ToChooseLevel);
		TVController.RefreshFinger();
	}

	private void ToNextLevel()
	{
		UIChange.instance.LoadAys(NextLevel);
	}

	private void ToChooseLevel()
	{
		UIChange.instance.LoadAys(ChooseLevel);
	}

	private void ChooseLevel()
	{
		ResultControl.instance.Finish();
		UIManager.GetUI<UIChapters>().RefleshBestGrade();
		UIChange.instance.JumpTo("Chapters");
	}

	private void NextLevel()
	{
		var chapters = UIManager.GetUI<UIChapters>();
		bool showStoryChapter = false;
		// If the result unlocked the next level, the current chapter's story flag decides.
		// Otherwise the chapters UI advances to the next level and reports its type.
		if (ResultControl.isUnlockNext)
		{
			showStoryChapter = chapters.IsCurStory;
		}
		else
		{
			var type = chapters.SelectNextLevel();
			showStoryChapter = type == GKType.story;
		}

		// Story levels go back to the chapters screen instead of the ready screen.
		if (showStoryChapter)
		{
			ChooseLevel();
		}
		else
		{
			ResultControl.instance.ToReady(this);
		}
	}

	public override void Own(ref RewardInfo info)
	{
		base.Own(ref info);
		// RewardLevel indexes the cup sprite table directly, so it must lie within
		// UIGlobal.ResultCups.
		cup.spriteName = UIGlobal.ResultCups[(int)info.RewardLevel];
		playerLevel.spriteName = UIGlobal.GetPlayerLevel(info.RewardLevel);
		highScore.SetActive(info.isMaxLevel);
		result.text = LanguageManager.Instance.GetText(info.result);
		Invoke("GetButton", 0.3f);
	}
}
