/*
 * Runs the chapter and level selection screen. Preload reads per-chapter level counts. LoadOnce
 * builds one page per chapter, each holding a two-row grid of UILevel buttons, and RefleshFaction
 * binds those buttons to the current faction's levels. Pages sit side by side, and moving dragObj
 * to a chapter's pageOffsets entry centres that page. Swipes, drags, arrow buttons and DirectShow
 * change curView, and Update slides dragObj to targetPos and then refreshes the page dots, cups,
 * labels and highlighted level. OnLoad builds chapter 0 only, and the remaining chapters are built
 * on the first OnEnable.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIChapters : UIBase
{
	public GameObject group;
	public GameObject levelPrefab;
	public Transform dragObj;
	private Vector3 targetPos;

	public PageDotNavi navi;
	public Transform selectedBox;

	private GameObject selected;

	public float chapterWidth = 1280f;
	public int levelWidth = 200;
	public int levelHeight = 150;
	public float offsetY = -30f;

	/// <summary>
	/// Replaced by the length of loader.maxLevelCounts in Preload and by the faction's chapter
	/// count in ChangeFaction.
	/// </summary>
	private int totalChapters = 10;
	/// <summary>
	/// Per chapter, the negated page position from LoadOnce, used as dragObj's local position to
	/// centre that page.
	/// </summary>
	private Vector3[] pageOffsets;

	/// <summary>
	/// Minimum horizontal screen distance between swipe start and end needed to turn the page.
	/// </summary>
	public float dragThreshold = 180f;

	public enum SwipeState
	{
		Auto,
		Manual,
		None,
	}

	private bool isSwaping = false;
	public GameObject left;
	public GameObject right;

	private Vector3 swipeStart;
	private Vector3 swipeEnd;

	private const int Row = 2;
	private const int Column = 5;

	/// <summary>
	/// Index of the shown chapter, and the key into pageOffsets and allLevels; it stays -1 until
	/// the first DirectShow.
	/// </summary>
	private int curView = -1;
	/// <summary>
	/// MoveToChapter acts only while this is None, and Update sets it back to None when the slide
	/// arrives.
	/// </summary>
	private SwipeState state = SwipeState.None;

	public UILevelDetail detail;

	private UILevel selectedLevel;

	/// <summary>
	/// Chapter index mapped to that chapter's buttons in grid order.
	/// </summary>
	private Dictionary<int, List<UILevel>> allLevels;

	private LevelLoader loader;

	/// <summary>
	/// Set by Continue so that further presses and selections are ignored until OnShow clears it.
	/// </summary>
	private bool isEnterReady;

	[HideInInspector]
	private PlayProgress progress;

	public bool isEndLevel
	{
		get
		{
			return progress.cur.isFinished;
		}
	}

	public CupRewardHint cupHint;
	public CupRewardTrigger[] cupTriggers;

	private GKObject tempGK;

	public StoryChoose choose;

	public UILabel chapterNameLabel;
	public UILabel chapterSeqLabel;

	public CupManager cupM;

	private string locklevelstr = "关卡未解锁";
	private string chapterStr = "第{0}章";

	public ParticleSystem flashEffect;

	private Transform continueBtn;

	/// <summary>
	/// Order matters: progress must exist before Preload, and Preload must size pageOffsets,
	/// allLevels and cupCounts before LoadOnce and RefleshFaction fill chapter 0.
	/// </summary>
	public override void OnLoad()
	{
		base.OnLoad();

		locklevelstr = LanguageManager.Instance.GetText(locklevelstr);
		chapterStr = LanguageManager.Instance.GetText(chapterStr);

		loader = LevelLoader.instance;
		progress = new PlayProgress(loader);

		Preload();

		LoadOnce(0, 1);
		RefleshFaction(0, 1);
		choose.choosed += ChangeFaction;

		UIEventListener.Get(left).onClick += Prev;
		UIEventListener.Get(right).onClick += Next;

		for (int i = 0; i < cupTriggers.Length; i++)
		{
			cupTriggers[i].OnLoad(OnPressCup);
		}

		typeName = GetType().Name;
		Tutorial.cold += ColdForTutorial;

		continueBtn = transform.FindChild("Bottom/Continue");
	}

	/// <summary>
	/// Set on the first OnEnable, which builds chapters 1 onward; building a chapter twice would
	/// fail on the duplicate allLevels key.
	/// </summary>
	private bool isCached;
	/// <summary>
	/// While true, OnEnable skips subscribing the touch events.
	/// </summary>
	private bool isCold;
	private string typeName;

	/// <summary>
	/// Reacts only to Tutorial events for this UI's type name, and unsubscribes itself once the
	/// cold state is lifted.
	/// </summary>
	private void ColdForTutorial(string ui, bool coldStatus)
	{
		if (ui == typeName)
		{
			isCold = coldStatus;

			if(!coldStatus)
			{
				Tutorial.cold -= ColdForTutorial;
			}
		}
	}

	private void OnPressCup(CupRewardTrigger trigger, bool isPressing)
	{
		// Reward data comes from tempGK, the last successfully selected level, so cup hints
		// describe that level.
		List<int> rewardDataList = tempGK.GetRewardData(trigger.reward);
		if (rewardDataList.Count <= 0)
		{
			return;
		}

		if (isPressing)
		{
			cupHint.Pop(rewardDataList, trigger.pxPos);
		}
		else
		{
			cupHint.Stop();
		}
	}

	public override void OnShow()
	{
		base.OnShow();

		isSwaping = false;
		isEnterReady = false;

		state = SwipeState.None;

		cupHint.Enable(true);

		UI3D.instance.Change(HallType.Warehouse);
	}

	/// <summary>
	/// Registers the TV-remote navigation rows. Row one holds the first five level buttons, and row
	/// two holds the rest when there are more than five. The right arrow is inserted at column 5 of
	/// each row, and the left arrow at column 6 when right is shown, otherwise at column 5. The
	/// Continue button is added on its own.
	/// </summary>
	public override void GetButtonTrans()
	{
		base.GetButtonTrans();

		List<UILevel> curLevels = allLevels[curView];

		int levelNum = curLevels.Count;

		Transform[] tvTrans = new Transform[5];
		TVController.click[] funcs = new TVController.click[5];
		for (int i = 0; i < tvTrans.Length; i++)
		{
			tvTrans[i] = curLevels[i].transform;
			funcs[i] = SelectionLv;
		}

		TVController.AddTVbutton(tvTrans, funcs, false);

		Transform[] tvTrans2 = null;
		if (levelNum > 5)
		{
			tvTrans2 = new Transform[5];
			TVController.click[] funcs2 = new TVController.click[5];
			for (int i = 5; i < levelNum; i++)
			{
				tvTrans2[i - 5] = curLevels[i].transform;
				funcs2[i - 5] = SelectionLv;
			}

			TVController.AddTVbutton(tvTrans2, funcs2, false);
		}

        if (right.activeInHierarchy)
        {
            TVController.InsertOneButton(1, 5, right.transform, ShowNext);
			if (tvTrans2 != null)
			{
				TVController.InsertOneButton(2, 5, right.transform, ShowNext);
			}
        }

        if (left.activeInHierarchy)
        {
			TVController.InsertOneButton(1, right.activeInHierarchy ? 6 : 5, left.transform, ShowPrev);
			if (tvTrans2 != null)
			{
				TVController.InsertOneButton(2, right.activeInHierarchy ? 6 : 5, left.transform, ShowPrev);
			}
        }

        TVController.AddOneButton(continueBtn, Continue);
    }


    private void RefreshTVButton()
    {
        // Clears both level rows before rebuilding them for the page now shown.
        TVController.ClearOneTVbutton(1);
        TVController.ClearOneTVbutton(2);
        GetButtonTrans();

        TVController.CheckIndex();
    }

    private void ShowPrev()
    {
        Prev(left);
    }

    private void ShowNext()
    {
        Next(right);
    }

    /// <summary>
    /// The TV-focused button is found by comparing the finger position with each level's world
    /// position, and the match is selected as if it had been pressed.
    /// </summary>
    private void SelectionLv()
    {
        for (int i = 0; i < allLevels[curView].Count; i++)
        {
            if (TVController.GetFingerPos() == allLevels[curView][i].transform.position)
            {
                SelectLevel(allLevels[curView][i].gameObject, true);
            }
        }
    }

	public override void OnHide()
	{
		base.OnHide();

		cupHint.Enable(false);

		isCold = false;
	}

	/// <summary>
	/// Returns false with no changes unless the selected level is the newest one. Otherwise it
	/// advances progress and, if the faction isn't finished, unlocks the button at f's curChapter
	/// and newLevel as read after MoveOn, jumps to it and records it.
	/// </summary>
	public bool UnlockAndSelectNext()
	{
		FactionProgress f = progress.cur;

		bool isNewLevel = progress.IsNewestLevel(selectedLevel);

		if (!isNewLevel)
		{
			return isNewLevel;
		}

		progress.MoveOn();
		if (!progress.cur.isFinished)
		{
			UILevel l = allLevels[f.curChapter][f.newLevel];

			l.Unlock();
			DirectShow(f.curChapter, f.newLevel);

			RaceLevel.instance.Record(detail, l, f.curChapter);
		}

		return isNewLevel;
	}

	private void On_SwipeStart(Gesture gesture)
	{
		swipeStart = gesture.position;
		// The selection box is hidden while the page moves under the finger.
		SetBoxVisible(false);
	}

	private void On_Swipe(Gesture gesture)
	{
		touchDeltaX = gesture.deltaPosition.x;

		maxX = Mathf.Max(maxX, Mathf.Abs(touchDeltaX));
		if (touchDeltaX > 0)
		{
			maxX = -maxX;
		}

		// The page follows the finger by the horizontal delta scaled by frame time and 0.12.
		dragObj.Translate(touchDeltaX * Time.deltaTime * 0.12f, 0, 0);
	}

	/// <summary>
	/// Picks the page to settle on. Example: a left swipe on page 2 from x 900 to x 650 gives a
	/// diff of -250, which is at least 180, so curView becomes 3. A 100 px swipe keeps page 2 and
	/// snaps back. A left swipe on the last page, or any other swipe on page 0, also snaps back.
	/// </summary>
	private void On_SwipeEnd(Gesture gesture)
	{
		// Starts the slide in Update toward the targetPos chosen below.
		isSwaping = true;

		swipeEnd = gesture.position;

		if (gesture.swipe == EasyTouch.SwipeType.Left)
		{
			if (curView == totalChapters - 1)
			{
				targetPos = pageOffsets[totalChapters - 1];
			}
			else
			{
				float diff = swipeEnd.x - swipeStart.x;
				if (Mathf.Abs(diff) >= dragThreshold)
				{
					curView += 1;
				}

				targetPos = pageOffsets[curView];
			}
		}
		else
		{
			if (curView == 0)
			{
				targetPos = pageOffsets[0];
			}
			else
			{
				float diff = swipeEnd.x - swipeStart.x;
				if (Mathf.Abs(diff) >= dragThreshold)
				{
					curView -= 1;
				}

				targetPos = pageOffsets[curView];
			}
		}
	}

	/// <summary>
	/// Drags reuse the swipe handlers, so both gestures move pages the same way.
	/// </summary>
	private void On_DragStart(Gesture gesture)
	{
		On_SwipeStart(gesture);
	}

	private void On_Drag(Gesture gesture)
	{
		On_Swipe(gesture);
	}

	private void On_DragEnd(Gesture gesture)
	{
		On_SwipeEnd(gesture);
	}

	/// <summary>
	/// If the faction is unfinished and the shown page lies past the current progress chapter, it
	/// jumps to the newest level. Otherwise it restores dragObj to the current page's offset.
	/// </summary>
	void OnEnable()
	{
		Tutorial.instance.Enter(this);

		if (!isCold)
		{
			SubscribeEvent();
		}

		if (!isCached)
		{
			isCached = true;

			int start = 1;
			// Builds every chapter except 0, which OnLoad already built.
			LoadOnce(start, chapters.Count - start);
			RefleshFaction(start, chapters.Count - start);

			AfterLoad();
		}

		if (!progress.cur.isFinished)
		{
			if (curView > progress.cur.curChapter)
			{
				DirectShow(progress.cur.curChapter, progress.cur.newLevel);
			}
			else if (curView != -1)
			{
				dragObj.localPosition = pageOffsets[curView];
			}
		}
		else if (curView != -1)
		{
			dragObj.localPosition = pageOffsets[curView];
		}

		CarSaleControl.Check();

		if(UnlockGirlDispose.IsShowTip)
		{
			UnlockGirlDispose.NoticeUnlockGirl(UnlockGirlDispose.CurrentLevId);
		}
		TVController.SetPageState(TVController.PageState.Page_Selection);
	}

	private void SubscribeEvent()
	{
		EasyTouch.On_SwipeStart += On_SwipeStart;
		EasyTouch.On_Swipe += On_Swipe;
		EasyTouch.On_SwipeEnd += On_SwipeEnd;

		EasyTouch.On_DragStart += On_DragStart;
		EasyTouch.On_Drag += On_Drag;
		EasyTouch.On_DragEnd += On_DragEnd;
	}

	/// <summary>
	/// OnDisable and OnDestroy both unsubscribe. Removing a delegate that isn't subscribed has no
	/// effect in C#, so the double call is harmless.
	/// </summary>
	void OnDisable()
	{
		UnsubscribeEvent();
	}

	void OnDestroy()
	{
		UnsubscribeEvent();
	}

	private void UnsubscribeEvent()
	{
		EasyTouch.On_SwipeStart -= On_SwipeStart;
		EasyTouch.On_Swipe -= On_Swipe;
		EasyTouch.On_SwipeEnd -= On_SwipeEnd;
		EasyTouch.On_DragStart -= On_DragStart;
		EasyTouch.On_Drag -= On_Drag;
		EasyTouch.On_DragEnd -= On_DragEnd;
	}

	/// <summary>
	/// NGUI press handler. It acts only on press-down, does nothing after Continue, and ignores a
	/// press on the already selected button.
	/// </summary>
	private void SelectLevel(GameObject obj, bool isPress)
	{
		if (!isPress)
		{
			return;
		}

		if (isEnterReady)
		{
			return;
		}

		if (obj != selected)
		{
			UpdateLevel(obj.GetComponent<UILevel>());
			if (InShowing())
			{
				flashEffect.Play();
			}
		}
	}

	/// <summary>
	/// 更新关卡信息并高亮选中的关卡
	/// </summary>
	private void UpdateLevel(UILevel l)
	{
		GKObject gk = GKManager.GetGKObject(l.id);
		
		// A locked level shows the notice and leaves tempGK, the selection and the detail panel as
		// they were.
		if (!gk.active)
		{
			UINotify.Show(locklevelstr);
			return;
		}

		tempGK = gk;
		
		selectedLevel = l;

		string levelName = CsvTable<Level>.GetRow(l.id).LevelName;

		detail.SetRace(selectedLevel.seq, levelName, tempGK.gkType, tempGK.GetGKDescribe(), tempGK.suggest, tempGK.GetRewardLevel(), tempGK.MyHistory);

		selected = selectedLevel.gameObject;
		// The highlight box is moved to the button's world position, then shown.
		selectedBox.position = selectedLevel.pos;
		selectedBox.gameObject.SetActive(true);
	}

	private void FocusOnChapter(int chapter)
	{
		FocusOnLevel(chapter, 0);
	}

	private void FocusOnLevel(int chapter, int level)
	{
		// The labels use curView and not the chapter argument. Example: curView 2 formats
		// chapterStr with 3.
		chapterSeqLabel.text = string.Format(chapterStr, (curView+1));
		chapterNameLabel.text = LanguageManager.Instance.GetText(chapters[curView].name);

		UILevel l = allLevels[chapter][level];
		UpdateLevel(l);

		SetFlipBtnsVisible();

		RefreshTVButton();
    }

	private int[] levelCounts;
	private int[] cupCounts;

	/// <summary>
	/// Sets the faction from StoryChoose and sizes the pages from loader.maxLevelCounts. chapters
	/// is fetched only if it is still null. cupCounts is filled by RefleshFaction and handed to
	/// cupM in AfterLoad.
	/// </summary>
	private void Preload()
	{
		choose.Init(FactionType.Autobots);

		FactionType f = StoryChoose.cur;
		progress.Change(f);

		allLevels = new Dictionary<int, List<UILevel>>(1);

		levelCounts = loader.maxLevelCounts;

		totalChapters = levelCounts.Length;
		pageOffsets = new Vector3[totalChapters];
		if (chapters == null)
		{
			chapters = loader.Get(f).chapters;
		}

		int chapterNum = chapters.Count;
		cupCounts = new int[chapterNum];

		navi.Load(totalChapters);
	}

	/// <summary>
	/// The last active level found by RefleshFaction, used as the default page and level.
	/// </summary>
	private int openedChapter;
	private int openedLevel;

	/// <summary>
	/// 切换阵营:显示该阵营的章节和关卡
	/// </summary>
	private void ChangeFaction(FactionType f)
	{
		progress.Change(f);
		chapters = loader.Get(f).chapters;
		totalChapters = chapters.Count;
		cupCounts = new int[totalChapters];
		// Reset before RefleshFaction so that they end at the new faction's last active level, or
		// at 0 and 0 if none is active. The existing pages are reused, and buttons past each
		// chapter's levelCount are hidden.
		openedChapter = openedLevel = 0;
		RefleshFaction(0, totalChapters);
		navi.Reflesh(totalChapters);
		progress.Init(openedChapter, openedLevel);
		DirectShow(openedChapter, openedLevel);
	}

	private List<ChapterInfo> chapters;

	/// <summary>
	/// Runs once after all pages are built. It passes the cup counts to cupM and picks the start
	/// page. A finished faction resumes the chapter and level that Continue last saved.
	/// </summary>
	private void AfterLoad()
	{
		navi.Reflesh(chapters.Count);

		if (selectedLevel != null)
		{
			openedLevel = selectedLevel.index;
		}

		progress.Init(openedChapter, openedLevel);

		cupM.Load(cupCounts, openedChapter);
		// ChangeFaction allocates a new array before its own RefleshFaction call, which increments
		// into it.
		cupCounts = null;

		if (progress.cur.isFinished)
		{
			ChapterSave data = Save.GetChapterData();
			DirectShow(data.playingChapter, data.playingLevel);
		}
		else
		{
			DirectShow(openedChapter, openedLevel);
		}
	}

	/// <summary>
	/// Grid example with Row 2 and Column 5: halfLevels is 5, and -5 / 2 truncates to -2, so tempX
	/// is -400. The columns sit at x -400, -200, 0, 200 and 400. Levels 0 to 4 go on the upper row
	/// at offsetY + levelHeight, which is 120, and levels 5 and up go on the lower row at -30.
	/// Chapter n is placed at x 1140 * n, so its pageOffset is -1140 * n.
	/// </summary>
	private void LoadOnce(int start, int pages)
	{
		//获取每章最大关卡数
		int maxLevelsInChapter = 10;
		int halfLevels = Row * Column / 2;

		bool isOneColumn = (Column % 2 == 1);

		float tempX = -halfLevels / 2 * levelWidth;
		if (!isOneColumn)
		{
			tempX += levelWidth / 2;
		}

		chapterWidth = 1140f;

		for (int i = start + pages, cIndex = start; cIndex < i; cIndex++)
		{
			GameObject cp = new GameObject("chapter" + cIndex);

			cp.layer = group.layer;

			cp.transform.parent = group.transform;
			cp.transform.localScale = Vector3.one;

			Vector3 cpPos = new Vector3(chapterWidth * cIndex, offsetY, 0f);
			cp.transform.localPosition = cpPos;
			pageOffsets[cIndex] = -cpPos;

			maxLevelsInChapter = levelCounts[cIndex];
			
			allLevels.Add(cIndex, new List<UILevel>());

			for (int j = 0; j < maxLevelsInChapter; j++)
			{
				GameObject level = NGUITools.AddChild(cp, levelPrefab);
				level.name = j.ToString();

				UILevel info = level.GetComponent<UILevel>();
				
				UIEventListener.Get(level).onPress += SelectLevel;

				// Sets the button's chapter and level indexes and its sequence label before
				// RefleshFaction binds a level id.
				info.OnLoad(j, cIndex);

				allLevels[cIndex].Add(info);

				if (j < Column)
				{
					info.transform.localPosition = new Vector3(tempX + levelWidth * j, offsetY + levelHeight, 0f);
				}
				else
				{
					info.transform.localPosition = new Vector3(tempX + levelWidth * (j - Column), offsetY, 0f);
				}
			}
		}

	}

	public GameObject storyIconPrefab;

	/// <summary>
	/// Only buttons below the chapter's levelCount are bound. The level id comes from the 1-based
	/// GetLevel(j + 1), and the thumbnail from the Level row's ThumbnailID through the Img table.
	/// Story levels get a story icon that is created once and then toggled. Non-story levels count
	/// toward the chapter's cups. Each active level overwrites openedChapter and openedLevel, so
	/// the last active one wins.
	/// </summary>
	private void RefleshFaction(int start, int pages)
	{
		int chapterNum = chapters.Count;

		int p = start + pages;
		for (int cIndex = start; cIndex < p; cIndex++)
		{
			List<UILevel> currChapters = allLevels[cIndex];
			for (int j = 0; j < currChapters.Count; j++)
			{
				bool levelExisten = j < chapters[cIndex].levelCount;
				if (levelExisten)
				{
					int l = chapters[cIndex].GetLevel(j + 1);
					GKObject gk = GKManager.GetGKObject(l);

					int i = CsvTable<Level>.GetRow(l).ThumbnailID;
					string thumbnail = CsvTable<Img>.GetRow(i).Name;

					bool isStory = gk.gkType == GKType.story;
					GameObject storyIcon = currChapters[j].storyIcon;
					if (isStory)
					{
						if (storyIcon == null)
						{
							storyIcon = NGUITools.AddChild(currChapters[j].gameObject, storyIconPrefab);
							storyIcon.GetComponent<UIWidget>().depth = 4;
						}
						storyIcon.SetActive(true);
					}
					else
					{
						cupCounts[cIndex]++;
						if (storyIcon != null)
						{
							storyIcon.SetActive(false);
						}
					}

					currChapters[j].Change(l, gk.active, thumbnail, gk.MaxRLevel, isStory);

					if (gk.active)
					{
						openedChapter = cIndex;
						openedLevel = j;
					}
				}

				currChapters[j].isVisible = levelExisten;
			}
		}
	}

	private float touchDeltaX;
	private float maxX;

	void Update()
	{
		if (isSwaping)
		{
			// Slides at 2000 units per second. MoveTowards lands exactly on the target, so the x
			// equality check does end the slide.
			dragObj.localPosition = Vector3.MoveTowards(dragObj.localPosition, targetPos, Time.deltaTime * 2000f);

			if (dragObj.localPosition.x == targetPos.x)
			{
				isSwaping = false;
				state = SwipeState.None;

				// A page the dots already show means the swipe fell short, so only the selection
				// box comes back. A new page gets the newest level focused in the progress chapter
				// and level 0 elsewhere.
				if (navi.isSamePage(curView))
				{
					SetBoxVisible(true);
				}
				else
				{
					navi.SwitchTo(curView);

					cupM.SwitchTo(curView);

					if (!progress.cur.isFinished)
					{
						if (progress.cur.curChapter == curView)
						{
							FocusOnLevel(curView, progress.cur.newLevel);
						}
						else
						{
							FocusOnChapter(curView);
						}
					}
					else
					{
						FocusOnChapter(curView);
					}
				}
			}
		}
	}

	private bool isUnlockedAll;

	/// <summary>
	/// Runs once. It unlocks every inactive button on the built pages and marks every girl in the
	/// Girl table as unlocked and owned in the save data.
	/// </summary>
	private void UnlockAll()
	{
		if (!isUnlockedAll)
		{
			isUnlockedAll = true;

			Dictionary<int, Level> levels = CsvTable<Level>.GetTable();
			foreach (KeyValuePair<int, List<UILevel>> chapter in allLevels)
			{
				List<UILevel> levelOfChapter = chapter.Value;
				foreach (UILevel l in levelOfChapter)
				{
					GKObject gk = GKManager.GetGKObject(l.id);
					if (gk.active)
					{
						continue;
					}
					l.Unlock();
				}
			}

			Dictionary<int, Girl> girls = CsvTable<Girl>.GetTable();
			GirlSave girlData = Save.GetGirlData();

			foreach (KeyValuePair<int, Girl> g in girls)
			{
				girlData.unlock.Now(g.Key);
				girlData.Own(g.Key);
			}
		}
	}

    private void SetBoxVisible(bool value)
    {
        selectedBox.gameObject.SetActive(value);
    }

	private void SetFlipBtnsVisible()
	{
		if (curView == 0)
		{
			left.SetActive(false);
			right.SetActive(true);
		}
		else if (curView == totalChapters - 1)
		{
			right.SetActive(false);
			left.SetActive(true);
		}
		else
		{
			left.SetActive(true);
			right.SetActive(true);
		}
	}

	public void Continue()
	{
		if (!gameObject.activeInHierarchy)
		{
			return;
		}

		// The chapter and level saved here are what AfterLoad resumes when the faction is
		// finished. isRace reflects the last SetRace, so race levels go to the Ready UI and story
		// levels enter their scene directly.
		if (!isEnterReady && GKManager.GetGKObject(selectedLevel.id).active)
		{
			isEnterReady = true;

			ChapterSave cs = Save.GetChapterData();
			cs.playingChapter = selectedLevel.chapterIndex;
			cs.playingLevel = selectedLevel.index;

			RaceLevel.instance.Record(detail, selectedLevel, selectedLevel.chapterIndex);

			if (UILevelDetail.isRace)
			{
				UIChange.instance.ChangeTo("Ready");
			}
			else
			{
				UIChange.instance.ReadyToRace();
				SceneManager.EnterScene(selectedLevel.id);
			}
		}
	}

	public void Prev(GameObject btn)
	{
		if (curView > 0)
		{
			MoveToChapter(-1);
		}
	}

	public void Next(GameObject btn)
	{
		if (curView < totalChapters - 1)
		{
			MoveToChapter(1);
		}
	}

	private void MoveToChapter(int offset)
	{
		// Arrow moves are ignored while an earlier arrow slide is still running.
		if (state == SwipeState.None)
		{
			state = SwipeState.Auto;

			curView += offset;
			isSwaping = true;
			targetPos = pageOffsets[curView];

			SetBoxVisible(false);
		}
	}

	/// <summary>
	/// Jumps without animation. curView is set before FocusOnLevel because the labels read it. Cups
	/// and page dots are switched only when the page changes.
	/// </summary>
	public void DirectShow(int view, int level)
	{
		bool isPageNotSame = curView != view;
		curView = view;

		dragObj.localPosition = pageOffsets[view];

		FocusOnLevel(view, level);

		if (isPageNotSame)
		{
			cupM.SwitchTo(curView);
			navi.SwitchTo(view);
		}
	}

	public bool IsCurStory
	{
		get
		{
			return tempGK.gkType == GKType.story;
		}
	}

	public GKType SelectNextLevel()
	{
		int n = selectedLevel.index;
		// GetNextLevel moves curView and n to the next level through ref and reports whether one
		// exists. If none exists, the current selection's type is returned.
		bool exsits = progress.GetNextLevel(ref curView, ref n);
		if (exsits)
		{
			UILevel l = allLevels[curView][n];
			GKObject gk = GKManager.GetGKObject(l.id);
			if (!gk.active)
			{
				l.Unlock();
			}
			
			UpdateLevel(l);

			RaceLevel.instance.Record(detail, l, curView);

			return gk.gkType;
		}

		return tempGK.gkType;
	}

	public void SelectCGGK()
	{
		curView = 0;
		progress.Init(openedChapter, openedLevel);
		FocusOnLevel(0, 0);
		RaceLevel.instance.Record(detail, selectedLevel, curView);
	}

	public void RefleshBestGrade()
	{
		if (tempGK != null)
		{
			// Does nothing until some level has been selected.
			detail.bestGradeLabel.text = LanguageManager.Instance.GetText(tempGK.MyHistory);
		}
	}
}
