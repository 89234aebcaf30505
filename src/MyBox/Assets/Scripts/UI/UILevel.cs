/*
 * Runs one level button on a chapter page. OnLoad caches the child widgets and sets the
 * chapter-level label, and Change then binds the button to a level id, thumbnail, cup and locked
 * or unlocked look. Passed shows the cup for a reward grade, and Unlock flips the look and
 * activates the level in GKManager. SetGirlNow adds or removes an unlock-girl tip depending on
 * whether the level has been finished.
 */
using UnityEngine;

public class UILevel : MonoBehaviour
{
	private UISprite cup;
	private GameObject passed;
	private UISprite thumbnail;
	private UILabel seqLabel;
	private GameObject group;

    private GameObject locked;
    private GameObject unlocked;

	public int id{ get; private set; }

	[HideInInspector]
	public GameObject storyIcon;

	/// <summary>
	/// Resolves the child widgets by path. OnLoad must run before Change, Passed or Unlock, since
	/// they use these references.
	/// </summary>
	private void Cached()
	{
		Transform t = transform;

		thumbnail = t.GetComponent<UISprite>();
		cup = t.FindChild("Unlock/Cup").GetComponent<UISprite>();
		passed = t.FindChild("Unlock/Passed").gameObject;

		locked = t.FindChild("Locked").gameObject;
		unlocked = t.FindChild("Unlock").gameObject;
		seqLabel = t.FindChild("Seq").GetComponent<UILabel>();

		group = gameObject;
	}

	public Vector3 pos
	{
		get
		{
			return transform.position;
		}
	}

	public string seq
	{
		get
		{
			return seqLabel.text;
		}
	}

	public GKRewardLevel ownCup
	{
		get;
		private set;
	}

	public void Passed(GKRewardLevel reward)
	{
		ownCup = reward;
		bool passed = reward != GKRewardLevel.notPass;
		if (passed)
		{
			cup.spriteName = UIGlobal.GetCupSpriteName(reward);
		}
		else
		{
			cup.spriteName = string.Empty;
		}

		this.passed.SetActive(passed);
	}

	public int index
	{
		get;
		private set;
	}

	public int chapterIndex
	{
		get;
		private set;
	}

	public void OnLoad(int levelIndex, int chapterIndex)
	{
		Cached();

		index = levelIndex;
		this.chapterIndex = chapterIndex;

		// Example: chapterIndex 0 and index 2 give "1-3", which is used as a localization key.
		string lname = GetLevelSeq(this.chapterIndex + 1, this.index + 1);
		seqLabel.text = LanguageManager.Instance.GetText(lname);
	}

    public void Change(int id, bool isUnlocked, string thumbnailImg, GKRewardLevel reward, bool isStory)
    {
        this.id = id;
        
        if (thumbnail.spriteName != thumbnailImg)
        {
            thumbnail.spriteName = thumbnailImg;
        }
        

        // Story levels skip Passed, so their cup and passed badge keep their earlier state.
        if (!isStory)
		{
			Passed(reward);
		}

        locked.SetActive(!isUnlocked);
        unlocked.SetActive(isUnlocked);

		SetGirlNow();
    }

	private void SetGirlNow()
	{
		// A zero finish count means the level hasn't been finished. A single 0 in UnlockGirls
		// means there is no girl, and otherwise a tip is shown for the first girl id. A finished
		// level removes any child tip by its clone name.
		int n = Save.GetAchSaveData().FinishLevDict[id.ToString()];
		if (n == 0)
		{
			int[] untips = CsvTable<Level>.GetRow(id).UnlockGirls;
			if (untips.Length == 1 && untips[0] == 0)
			{
				return;
			}

			new UnLockGirlTip(untips[0], transform);
		}
		else
		{
			Transform trans = transform.FindChild("UnlockGirl(Clone)");
			if (trans)
			{
				Destroy(trans.gameObject);
			}
		}
	}

    public void Unlock()
    {
        locked.SetActive(false);
        unlocked.SetActive(true);

        // Besides the visuals, this marks the level active, which UIChapters checks before
        // selecting or entering it.
        GKManager.SetGKActive(id);
    }

    public bool isVisible
    {
        set
        {
            group.SetActive(value);
        }
    }

	private static string GetLevelSeq(int chapter, int num)
	{
		return string.Format("{0}-{1}", chapter, num);
	}
}
