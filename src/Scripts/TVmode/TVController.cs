using UnityEngine;
using System.Collections.Generic;
using System;

public class TVController : MonoBehaviour
{
	public static TVController Instance = null ;
	public Transform Finger ;
	public Transform Top ;
	public Transform Buttom ;
	public Transform Left ;
	public Transform Right ;
	/// <summary>
	/// Six rows; Init gives each 7 slots.
	/// </summary>
	public TVButton[] tvButton = new TVButton[6];
	private bool canChange = true;
	private bool canExit = true;
	private PageState currentPage ;
	private PageState oldPage ;
	private PageState lastPage ;
	public enum PageState
	{
		Page_Start ,
		Page_Main ,
		Page_Buy ,
		Page_Upgrade ,
		Page_Girl ,
		Page_Store ,
		Page_Selection ,
		Page_Ready ,
		Page_Gaming ,
		Page_Result ,
		Page_Other ,
		Page_Aside ,
		Page_Dialogue ,
		Page_Tuturial,
		Page_Ask,
		/// <summary>
		/// Shares the value 2 with Page_Buy, so comparing a PageState against it also matches
		/// Page_Buy.
		/// </summary>
		Page_Girlbutton = 2,//女郎界面招募/选择按钮所在行
	}

	private click clickMethod ; 
	private UIBase currentUI ;
	private string uiName = string.Empty;
	private int uiNum ;
	public int totolRow ;
	private int curRow ;
	private int curColumn ;	
	private int oldRow ;
	private int oldColumn ;
	private bool isInTutorial ;
	/// <summary>
	/// One row of up to 7 buttons; count is the number of filled slots from 0.
	/// </summary>
	public struct TVButton 
	{
		public Transform[] objs ;
		public click[] clicks ;
		public bool iscycle ;
		public int count ;
	}; 

	public delegate void click();

	/// <summary>
	/// Instance is set here, so static calls made before Start throw, except SetPageState and
	/// ClearAllTVbutton.
	/// </summary>
	void Start () 
	{
		Instance = this;
		currentPage = PageState.Page_Start ;
		oldPage = PageState.Page_Start ;
		lastPage = PageState.Page_Start;
		curRow = 0;
		curColumn = 0;
		Init();
	} 


	void Init()
	{
		for(int i = 0 ; i < tvButton.Length ; ++i)
		{
			tvButton[i].objs = new Transform[7]; 
			tvButton[i].clicks = new click[7]; 
		}

	}

	 void Update () 
	{
	
		// Unscaled time keeps key repeat and click cooldown running while Time.timeScale is 0.
		if(curDir != Direction.NONE)
		{
			time += Time.unscaledDeltaTime ;
		}

		if(!canClick)
		{
			clickTime += Time.unscaledDeltaTime ; 
			// OK is accepted at most once per 0.3 s.
			if(clickTime >= 0.3f)
			{
				clickTime = 0 ; 
				canClick = true;
			}
		}

		if(Main.Instance != null && Main.Instance.uiLst.Count > 0 && canChange)
		{
			int count = Main.Instance.uiLst.Count;
			// Rebuild for a popup only when the top of uiLst changed, in count or in name;
			// otherwise the same popup would rebuild its buttons every frame.
			if(currentPage != PageState.Page_Other || (currentPage == PageState.Page_Other && (count != uiNum || !uiName.Equals(Main.Instance.uiLst[count - 1]))))
			{
				uiNum = count;
				uiName = Main.Instance.uiLst[uiNum-1];
				Do_SetPageState(PageState.Page_Other);
			}
		}
		else if(currentPage == PageState.Page_Other&&Main.Instance.uiLst.Count == 0)
		{
			Do_BackToOldState();
		}
		else if(!canChange && currentPage != PageState.Page_Tuturial)
		{
			canChange = true;
		}

		// Switching between tutorial and aside with no rows registered falls back to lastPage, so
		// the cursor is not left with nothing to select.
		if((oldPage == PageState.Page_Tuturial && currentPage == PageState.Page_Aside) || (oldPage == PageState.Page_Aside && currentPage == PageState.Page_Tuturial))
		{
			if(totolRow == 0)
			{
				Do_SetPageState(lastPage);
			}
		}
	}

	/// <summary>
	/// Rows whose slot 0 is empty are skipped, since rows are filled from slot 0.
	/// </summary>
	void Do_ClearAllTVbutton()
	{
		totolRow = 0 ;
		curColumn = 0 ;
		curRow = 0 ;
		for(int i = 0 ; i < tvButton.Length ; ++i)
		{
			if(tvButton[i].objs[0] != null)
			{
				for(int j = 0 ; j < tvButton[i].objs.Length ; ++j)
				{
					tvButton[i].objs[j] = null ;
					tvButton[i].clicks[j] = null ;
					tvButton[i].count = 0 ;
				}
			}
		}
	}

	/// <summary>
	/// totolRow drops only when the row was occupied and never goes below 0.
	/// </summary>
	void Do_ClearOneTVbutton(int index)
	{
		if(tvButton[index].objs[0] != null)
		{
			for(int i = 0 ; i < tvButton[index].objs.Length ; ++i)
			{
				tvButton[index].objs[i] = null ;
				tvButton[index].clicks[i] = null ;
				tvButton[index].count = 0 ;
				tvButton[index].iscycle = false;
			}

			totolRow -- ;
			if(totolRow < 0)
			{
				totolRow = 0;
			}
		}
	}

	/// <summary>
	/// obj and click must have equal length, at most 7. With index -1 the first row with an empty
	/// slot 0 is used.
	/// </summary>
	void Do_AddTVbutton(Transform[] obj , click[] click , bool iscycle = false , int index = -1)
	{
		if(index >= 0)
		{
			for(int i = 0 ; i < obj.Length ; ++i)
			{
				tvButton[index].count = obj.Length;
				tvButton[index].iscycle = iscycle;
				tvButton[index].objs[i] = obj[i];
				tvButton[index].clicks[i] = click[i];
			}
		}
		else
		{
			for(int i = 0 ; i < tvButton.Length ; ++i)
			{
				if(tvButton[i].objs[0] == null)
				{
					tvButton[i].count = obj.Length;
					tvButton[i].iscycle = iscycle;
					for(int j = 0 ; j < obj.Length ; ++j)
					{
						tvButton[i].objs[j] = obj[j];
						tvButton[i].clicks[j] = click[j];
					}
					break;
				}
			}
		}
		totolRow ++;
	}

	void Do_CheckIndex()
	{
		// Resets only when both row and column are above 0 and the slot is empty; an empty row
		// sends the cursor to 0,0.
		if(curColumn > 0 && curRow > 0 && tvButton[curRow].objs[curColumn]==null)
		{
			if(tvButton[curRow].objs[0] == null)
			{
				curRow = 0;
				curColumn = 0;
			}
			else
			{
				curColumn = 0;
			}
		}
		Do_RefreshPos();
	}

	/// <summary>
	/// Shifts entries pos..count-1 one slot right before writing; with count 3 and pos 1, entries 1
	/// and 2 move to 2 and 3 and count becomes 4. The row must hold fewer than 7 entries.
	/// </summary>
	void Do_InsertOneButton(int index, int pos , Transform obj , click click)
	{
		int oldCount = tvButton[index].count;
		if(tvButton[index].objs[pos] == null)
		{
			tvButton[index].objs[pos] = obj;
			tvButton[index].clicks[pos] = click;
			tvButton[index].count = oldCount + 1;
		}
		else
		{
			int start = pos + 1;
			int moveCount = oldCount - pos;
			Transform[] movedObjs = new Transform[moveCount];
			click[] movedClicks = new click[moveCount];
			for(int i = pos ; i < oldCount ; ++i)
			{
				movedObjs[i - pos] = tvButton[index].objs[i];
				movedClicks[i - pos] = tvButton[index].clicks[i];
				tvButton[index].objs[i] = null;
				tvButton[index].clicks[i] = null;
			}
			tvButton[index].objs[pos] = obj;
			tvButton[index].clicks[pos] = click;
			tvButton[index].count = oldCount + 1;
			for(int j = 0 ; j < movedObjs.Length ; ++j)
			{
				tvButton[index].objs[start + j] = movedObjs[j];
				tvButton[index].clicks[start + j] = movedClicks[j];
			}
		}
		// Grows totolRow so MoveUp and MoveDown can reach the row just written.
		if(index >= totolRow)
		{
			totolRow = index+1;
		}
	}

	/// <summary>
	/// With an index only slot 0 is overwritten; other slots in that row keep their entries.
	/// </summary>
	void Do_AddOneButton(Transform obj ,click click , int index = -1)
	{
		if(index >= 0)
		{
			tvButton[index].objs[0] = obj;
			tvButton[index].clicks[0] = click;
			tvButton[index].count = 1;
		}
		else
		{
			for(int i = 0 ; i < tvButton.Length ; ++i)
			{
				if(tvButton[i].objs[0] == null)
				{
					tvButton[i].objs[0] = obj;
					tvButton[i].clicks[0] = click;
					tvButton[i].count = 1;
					break;
				}
			}
		}
		totolRow ++;
	}

	void BackPress()
	{
		if(UIChange.instance != null)
		{
			UIChange.instance.LoseFocus();
		}
	}

	/// <summary>
	/// The first press moves at once; holding repeats every maxtime (0.6 s), because time grows
	/// only while curDir is not NONE.
	/// </summary>
	void LeftArrowPress()
	{
		if(curDir != Direction.LEFT)
		{
			time = 0 ;
			oldDir = curDir;
			curDir = Direction.LEFT ;
			
			MoveLeft();
			GamingMoveLeft();
		}
		else if(time >= maxtime)
		{
			time = 0 ;
			MoveLeft();
			GamingMoveLeft();
		}
	}

	/// <summary>
	/// Moves the player as well as the cursor, but only in Page_Gaming outside a tutorial and while
	/// the game accepts controller input.
	/// </summary>
	void GamingMoveLeft()
	{
		if(currentPage == PageState.Page_Gaming && !isInTutorial)
		{
			if(gameScript != null && !gameScript.getControllerEnable())
			{
				return;
			}
			PlayerManager.EnterHorMove(MoveType.Left);
		}
	}
	
	/// <summary>
	/// Releasing ends the horizontal move that the press started.
	/// </summary>
	void LeftArrowRelease()
	{
		time = 0 ;
		oldDir = curDir;
		curDir = Direction.NONE ;

		if(currentPage == PageState.Page_Gaming && !isInTutorial)
		{
			if(gameScript != null && !gameScript.getControllerEnable())
			{
				return;
			}
			PlayerManager.LevelHorMove(MoveType.Left);
		}
	}

	void RightArrowPress()
	{
		if(curDir != Direction.RIGHT)
		{
			time = 0 ;
			oldDir = curDir;
			curDir = Direction.RIGHT ;
			
			MoveRight();
			GamingMoveRight();
		}
		else if(time >= maxtime)
		{
			time = 0 ;
			MoveRight();
			GamingMoveRight();
		}
	}

	void GamingMoveRight()
	{
		if(currentPage == PageState.Page_Gaming && !isInTutorial)
		{
			if(gameScript != null && !gameScript.getControllerEnable())
			{
				return;
			}
			PlayerManager.EnterHorMove(MoveType.Right);
		}
	}
	
	void RightArrowRelease()
	{
		time = 0 ;
		oldDir = curDir;
		curDir = Direction.NONE ;

		if(currentPage == PageState.Page_Gaming && !isInTutorial)
		{
			if(gameScript != null && !gameScript.getControllerEnable())
			{
				return;
			}
			PlayerManager.LevelHorMove(MoveType.Right);
		}
	}

	void UpArrowPress()
	{
		if(curDir != Direction.UP)
		{
			time = 0 ;
			oldDir = curDir;
			curDir = Direction.UP ;

			MoveUp();
		}
		else if(time >= maxtime)
		{
			time = 0 ;
			MoveUp();
		}
	}

	void DownArrowPress()
	{
		if(curDir != Direction.DOWN)
		{
			time = 0 ;
			oldDir = curDir;
			curDir = Direction.DOWN ;
		
			MoveDown();
		}
		else if(time >= maxtime)
		{
			time = 0 ;
			MoveDown();
		}
	}


	/// <summary>
	/// Ignored while the loading screen shows. With no rows registered, OK rebuilds the current
	/// page instead of clicking.
	/// </summary>
	void OKPress()
	{
		if(canClick)
		{
			canClick = false;
			if(!loadScript)
			{
				loadScript = UIManager.GetUI<UILoading>();
			}
			if(loadScript.InShowing())
				return;
			if(curRow >= totolRow)
			{
				if(totolRow == 0)
				{
					Do_ChangeState();
				}
				curRow = 0;
				return;
			}
			
			if(curColumn >= tvButton[curRow].count)
			{
				curColumn = 0;
				return;
			}			
			if(tvButton[curRow].objs[curColumn]!=null)
			{
				tvButton[curRow].clicks[curColumn]();
			}
		}
	}

	public static void ChangeState()
	{
		Instance.Do_ChangeState();
	}

	public static void BackToOldState()
	{
		Instance.Do_BackToOldState();
	}

	public static void SetPageState(PageState state)
	{
		if(Instance != null)
		{
			Instance.Do_SetPageState(state);
		}
	}

	public static PageState GetPageState()
	{
		return Instance.Do_GetPageState();
	}
	
	public static Vector3 GetFingerPos()
	{
		return Instance.Do_GetFingerPos() ;
	}

	public static void AddTVbutton(Transform[] obj , click[] click ,bool iscycle = false , int index = -1)
	{
		Instance.Do_AddTVbutton(obj,click,iscycle,index);
	}

	public static void AddOneButton(Transform obj , click click , int index = -1)
	{
		Instance.Do_AddOneButton(obj , click , index);
	}

	public static void InsertOneButton(int index , int pos , Transform obj , click click)
	{
		Instance.Do_InsertOneButton(index , pos , obj , click);
	}

	public static void ClearAllTVbutton()
	{
		if(Instance != null)
		{
			Instance.Do_ClearAllTVbutton();
		}
	}

	public static void ClearOneTVbutton(int index)
	{
		Instance.Do_ClearOneTVbutton(index);
	}

	public static void SetFingerActive(bool isActive)
	{
		Instance.Do_SetFingerActive(isActive);
	}

	public static void RefreshFinger()
	{
		Instance.Do_RefreshPos();
	}

	public static void CheckIndex()
	{
		Instance.Do_CheckIndex();
	}

	public static void ShowSingleWindow()
	{
		Instance.Do_ShowSingleWindow();
	}

	public static int GettotolRow()
	{
		return Instance.totolRow;
	}

	public static void PressLeftArrow()
	{
		Instance.LeftArrowPress();
	}

	public static void ReleaseLeftArrow()
	{
		Instance.LeftArrowRelease();
	}

	public static void PressRightArrow()
	{
		Instance.RightArrowPress();
	}

	public static void ReleaseRightArrow()
	{
		Instance.RightArrowRelease();
	}

	public static void PressUpArrow()
	{
		Instance.UpArrowPress();
	}

	public static void PressDownArrow()
	{
		Instance.DownArrowPress();
	}

	public static void PressOK()
	{
		Instance.OKPress();
	}

	public static void PressBack()
	{
		Instance.BackPress();
	}

	public static bool CanExit()
	{
		return Instance.canExit;
	}

	public static void SetCanExit(bool canexit)
	{
		Instance.canExit = canexit;
	}

	/// <summary>
	/// Returning to Page_Other is never done here, and Selection is not restored while the skip
	/// button is visible.
	/// </summary>
	void Do_BackToOldState()
	{
		if(CgDispose.SkipBtn != null && CgDispose.SkipBtn.activeInHierarchy && oldPage == PageState.Page_Selection)
		{
			return;
		}
		if(oldPage != PageState.Page_Other)
		{
			Do_SetPageState(oldPage);
		}
	}
	/// <summary>
	/// A UIFailGuide popup during a tutorial puts the state back to Page_Tuturial without
	/// rebuilding; canChange stays false so Update does not switch to Page_Other again.
	/// </summary>
	void Do_ChangeState()
	{
		if(currentPage == PageState.Page_Other && oldPage == PageState.Page_Tuturial)
		{
			int count = Main.Instance.uiLst.Count;
			if(count > 0 && Main.Instance.uiLst[count-1].Equals("UIFailGuide(Clone)"))
			{
				canChange = false;
				oldPage = PageState.Page_Other;
				currentPage = PageState.Page_Tuturial;
				return;
			}
		}
		// Every rebuild starts from an empty grid; each page's GetButtonTrans registers its rows
		// afresh.
		isInTutorial = false;
		Do_ClearAllTVbutton();
		switch(currentPage)
		{
		case TVController.PageState.Page_Start:
			UIManager.GetUI<UIStart>().GetButtonTrans();
			break;
		case TVController.PageState.Page_Main:
			Do_MainUI();
			// Main opens with the cursor on the last row at column 4.
			curRow = totolRow - 1;
			curColumn = 4;
			break;
		case TVController.PageState.Page_Buy:
			Do_BuyUI();
			break;
		case TVController.PageState.Page_Upgrade:
			Do_UpgradeUI();
			break;
		case TVController.PageState.Page_Girl:
			Do_GirlUI();
			break;
		case TVController.PageState.Page_Store:
			Do_StoreUI();
			break;
		case TVController.PageState.Page_Selection:
			// Selection and Ready always allow exit again.
			if(!canExit)
			{
				canExit = true;
			}
			Do_SelectionUI();
			curRow = totolRow - 1;
			break;
		case TVController.PageState.Page_Ready:
			if(!canExit)
			{
				canExit = true;
			}
			Do_ReadyUI();
			curRow = totolRow - 1;
			// Ready opens with the cursor on the last row at column 1.
			curColumn = 1;
			break;
		case TVController.PageState.Page_Gaming:
			Do_GamingUI();
			break;
		case TVController.PageState.Page_Result:
			break;
		case TVController.PageState.Page_Other:
			Do_OtherUI();
			break;
		case TVController.PageState.Page_Aside:
			isInTutorial = true;
			break;
		case TVController.PageState.Page_Dialogue:
			break;
		case TVController.PageState.Page_Tuturial:
			isInTutorial = true;
			break;
		case TVController.PageState.Page_Ask:
			break;
		}

		if(tvButton[curRow].objs[curColumn] != null)
		{
			Do_RefreshPos();
			// Invoke uses scaled time, so this second refresh waits while Time.timeScale is 0.
			Invoke("Do_RefreshPos" , 0.3f);
		}
	}

	/// <summary>
	/// Nothing moves for an empty row or a column at or past the 7 slots; an empty slot falls back
	/// to slot 0.
	/// </summary>
	void Do_RefreshPos()
	{
		if(tvButton[curRow].objs[0] == null || curColumn >= 7)
			return;

		if(tvButton[curRow].objs[curColumn] != null)
		{
			Finger.position = tvButton[curRow].objs[curColumn].position;
		}
		else
		{
			Finger.position = tvButton[curRow].objs[0].position;
		}
		FixFingerPos();
	}

	Vector3 Do_GetFingerPos()
	{
		return Finger.position;
	}

	void Do_SetFingerActive(bool isActive)
	{
		Finger.gameObject.SetActive(isActive);
	}
	
	void Do_MainUI()
	{
		if(topScript == null)
		{
			topScript = UIManager.GetUI<UITop>();
		}
		if(mainScript == null)
		{
			mainScript = UIManager.GetUI<UIMain>();
		}
		topScript.GetButtonTrans();
		mainScript.GetButtonTrans();
		CarSwitch.instance.GetButtonTrans();
	}
	
	void Do_BuyUI()
	{
		if(carbuyScript == null)
		{
			carbuyScript = UIManager.GetUI<UICarPurchase>();
		}
		topScript.GetButtonTrans();
		carbuyScript.GetButtonTrans(); 
	}
	
	void Do_UpgradeUI()
	{
		if(carupgradeScript == null)
		{
			carupgradeScript = UIManager.GetUI<UICarUpgrade>();
		}
		topScript.GetButtonTrans();
		carupgradeScript.GetButtonTrans();
	}
	
	void Do_GirlUI()
	{
		if(girlScript == null)
		{
			girlScript = UIManager.GetUI<UIGirl>();
		}
		topScript.GetButtonTrans();
		girlScript.GetButtonTrans();
	}
	
	void Do_StoreUI()
	{
		if(storeScript == null)
		{
			storeScript = UIManager.GetUI<UIStore>();
		}
		topScript.GetButtonTrans();
		storeScript.GetButtonTrans();
	}
	
	void Do_SelectionUI()
	{
		if(chapterScript == null)
		{
			chapterScript = UIManager.GetUI<UIChapters>();
		}
		topScript.GetButtonTrans();
		chapterScript.GetButtonTrans();
		Do_SetFingerActive(true);
	}
	
	void Do_ReadyUI()
	{
		if(readyScript == null)
		{		
			readyScript = UIManager.GetUI<UIReady>();
		}
		topScript.GetButtonTrans();
		readyScript.GetButtonTrans();
	}

	void Do_GamingUI()
	{
		if(gameScript == null)
		{
			gameScript = UIManager.GetUI<UIGame>();
		}
		gameScript.GetButtonTrans();
	}

	void Do_AsideUI()
	{
		if(asideScript == null)
		{
			asideScript = transform.parent.GetComponentInChildren<AsideUI>();
		}
		asideScript.GetButtonTrans();
	}

	void Do_DialogueUI()
	{
		Debug.Log("Do_DialogueUI");
		Do_SetFingerActive(true);
		Do_InsertOneButton(1 , 0 , CgDispose.SkipBtn.transform , CgDispose.SkipCgOnClick);
	}
	
	void Do_ShowSingleWindow()
	{
		Do_SetPageState(PageState.Page_Other);
	}
	
	/// <summary>
	/// uiName is the top UI object's name with the "(Clone)" suffix Unity adds on Instantiate;
	/// names not listed register no buttons.
	/// </summary>
	void Do_OtherUI()
	{
		if(Main.Instance.uiLst.Count <= 0)
		{
			Do_BackToOldState();
			return;
		}
		switch(uiName)
		{
		case "UILogin(Clone)":
			if(loginScript == null)
			{
				loginScript = UIManager.GetUI<UILogin>();
			}
			loginScript.GetButtonTrans();
			break;
		case "AchUIMgr(Clone)":
			if(achScript == null)
			{
				achScript = UIManager.GetUI<AchUIMgr>(); 
			}
			achScript.GetButtonTrans();
			break;
		case "UIBulletin(Clone)":
			if(bulletinScript == null)
			{
				bulletinScript = UIManager.GetUI<UIBulletin>(); 
			}
			bulletinScript.GetButtonTrans();
			break;
		case "UIKeFuPopup(Clone)":
			if(kefuScript == null)
			{
				kefuScript = UIManager.GetUI<UIKeFuPopup>();
			}
			kefuScript.GetButtonTrans();
			break;
		case "UISettings(Clone)":
			if(setScript == null)
			{
				setScript = UIManager.GetUI<UISettings>();
			}
			setScript.GetButtonTrans();
			break;
		case "MissionUIMgr(Clone)":
			if(missionScript == null)
			{ 
				missionScript = UIManager.GetUI<MissionUIMgr>();
			}
			missionScript.GetButtonTrans();
			break;
		case "UISinglePopup(Clone)":
			if(singleScript == null)
			{
				singleScript = UIManager.GetUI<UISinglePopup>();
			}
			singleScript.GetButtonTrans();
			break;	
		case "UIGiftPay(Clone)":
			if(giftScript == null)
			{
				giftScript = UIManager.GetUI<UIGiftPay>();
			}
			giftScript.GetButtonTrans();
			break;	
		case "MaxUpgradePopup(Clone)":
			if(maxupgradeScript == null)
			{
				maxupgradeScript = UIManager.GetUI<MaxUpgradePopup>();
			}
			maxupgradeScript.GetButtonTrans();
			break;	
		case "UIQuickPayment(Clone)":
			if(quickpayScript == null)
			{
				quickpayScript = UIManager.GetUI<UIQuickPayment>();
			}
			quickpayScript.GetButtonTrans();
			break;	
		case "UIBagPopup(Clone)":
			if(bagScript == null)
			{
				bagScript = UIManager.GetUI<UIBagPopup>();
			}
			bagScript.GetButtonTrans();
			break;	
		case "PauseMenu(Clone)":
			if(pauseScript == null)
			{
				pauseScript = UIManager.GetUI<PauseMenu>();
			}
			pauseScript.GetButtonTrans();
			break;	
		case "UIQuitDialog(Clone)":
			if(quitScript == null)
			{
				quitScript = UIManager.GetUI<UIQuitDialog>();
			}
			quitScript.GetButtonTrans();
			break;	
		case "UISettleSuccess(Clone)":
			if(successScript == null)
			{
				successScript = UIManager.GetUI<UISettleSuccess>();
			}
			successScript.GetButtonTrans();
			break;	
		case "UISettleFail(Clone)":
			if(failScript == null)
			{
				failScript = UIManager.GetUI<UISettleFail>();
			}
			failScript.GetButtonTrans();
			break;	
		case "UIRevive(Clone)":
			if(reviveScript == null)
			{
				reviveScript = UIManager.GetUI<UIRevive>();
			}
			reviveScript.GetButtonTrans();
			break;	
		case "UIFailGuide(Clone)":
			if(guideScript == null)
			{
				guideScript = UIManager.GetUI<UIFailGuide>();
			}
			guideScript.GetButtonTrans();
			break;	

		case "UITrialPopup(Clone)":
			if(trialScript == null)
			{
				trialScript = UIManager.GetUI<UITrialPopup>();
			}
			trialScript.GetButtonTrans();
			break;	
		case "UISalePopup(Clone)":
			if(saleScript == null)
			{
				saleScript = UIManager.GetUI<UISalePopup>();
			}
			saleScript.GetButtonTrans();
			break;		
		case "UIGirlMgr(Clone)":
			if(girlmgrScript == null)
			{
				girlmgrScript = UIManager.GetUI<UIGirlMgr>();
			}
			girlmgrScript.GetButtonTrans();
			break;		
		case "Ask(Clone)":
			if(askScript == null)
			{
				askScript = UIManager.GetUI<AskUI>();
			}
			askScript.GetButtonTrans();
			break;	
		case "UIExchange(Clone)":
			if(exchangeScript == null)
			{
				exchangeScript = UIManager.GetUI<UIExchange>();
			}
			exchangeScript.GetButtonTrans();
			break;	
		default:
			break;
		}
	}

	/// <summary>
	/// Wraps: with count 3, left from column 0 goes to column 2. Rows with no buttons ignore the
	/// key.
	/// </summary>
	void MoveLeft()
	{
		int count = tvButton[curRow].count;
		if(count < 1)
		{
			return ;
		}
		
		curColumn -- ;
		if(curColumn < 0)
		{
			curColumn = count - 1;
		}
		Do_RefreshPos();
	}

	void MoveRight()
	{
		int count = tvButton[curRow].count;
		if(count < 1)
		{
			return ;
		}
		
		curColumn ++ ;
		if(curColumn >= count)
		{
			curColumn = 0;
		}
		Do_RefreshPos();
	}

	/// <summary>
	/// Needs at least two rows; wraps, and every row change restarts at column 0.
	/// </summary>
	void MoveUp()
	{
		if(totolRow <= 1)
		{
			return ;
		}
		curRow --;
		if(curRow < 0)
		{
			curRow = totolRow - 1;
		}
		curColumn = 0;
		Do_RefreshPos();
	}

	void MoveDown()
	{
		if(totolRow <= 1)
		{
			return ;
		}
		curRow ++;
		if(curRow >= totolRow)
		{
			curRow = 0;
		}
		curColumn = 0;
		Do_RefreshPos();
	}

	/// <summary>
	/// Ignored while the aside is showing. Setting the current state again still rebuilds its
	/// buttons.
	/// </summary>
	void Do_SetPageState(PageState state)
	{  
		if(asideScript != null && asideScript.InShowing())
		{
			return;
		}
		if(currentPage != state)
		{
			// lastPage keeps the page before oldPage, skipping tutorial and aside, so Update can
			// return there once a tutorial or aside leaves no rows.
			if(oldPage != lastPage && oldPage != PageState.Page_Tuturial && oldPage != PageState.Page_Aside)
			{
				lastPage = oldPage;
			}
			oldPage = currentPage;
			currentPage = state;
		}
		Do_ChangeState();
	}

	PageState Do_GetPageState()
	{
		return currentPage;
	}

	/// <summary>
	/// Keeps the finger inside the frame: within 25 of an edge it is pulled 80 inside, or 20 below
	/// Top. With Right.x 500 and finger x 480, x becomes 420.
	/// </summary>
	void FixFingerPos()
	{
		if(Finger.localPosition.x >= Right.localPosition.x - 25f)
		{
			Finger.localPosition = new Vector3(Right.localPosition.x - 80f , Finger.localPosition.y);
		}
		else if(Finger.localPosition.x <= Left.localPosition.x + 25f )
		{
			Finger.localPosition = new Vector3(Left.localPosition.x + 80f , Finger.localPosition.y);
		}
		if(Finger.localPosition.y >= Top.localPosition.y)
		{
			Finger.localPosition = new Vector3(Finger.localPosition.x , Top.localPosition.y - 20f);
		}
		else if (Finger.localPosition.y <= Buttom.localPosition.y + 25f)
		{
			Finger.localPosition = new Vector3(Finger.localPosition.x , Buttom.localPosition.y + 80f);
		}
	}

	public enum Direction
	{
		NONE,
		UP,
		DOWN,
		LEFT,
		RIGHT,
	};
	
	private bool canClick ;
	private Direction curDir ;
	private Direction oldDir ;
	/// <summary>
	/// Seconds a held arrow waits between repeated moves.
	/// </summary>
	private float maxtime = 0.6f; 
	private float clickTime ; 
	private UITop topScript ; 
	private UIMain mainScript ;
	private UILogin loginScript;
	private AchUIMgr achScript ;
	private UIBulletin bulletinScript;
	private UIKeFuPopup kefuScript;
	private UISettings setScript;
	private MissionUIMgr missionScript;
	private UISinglePopup singleScript;
	private UIChapters chapterScript;
	private UIReady readyScript;
	private UIGiftPay giftScript;
	private MaxUpgradePopup maxupgradeScript;
	private UIQuickPayment quickpayScript;
	private UICarPurchase carbuyScript ;
	private UICarUpgrade carupgradeScript;
	private UIGirl  girlScript;
	private UIStore storeScript;
	private UIBagPopup bagScript;
	private PauseMenu pauseScript;
	private UIGame gameScript;
	private UIQuitDialog quitScript;
	private UISettleSuccess successScript;
	private UISettleFail failScript;
	private UIRevive reviveScript;
	private UIFailGuide guideScript;
	private AsideUI asideScript;
	private DialogueUI dialogueScript;
	private UITrialPopup trialScript;
	private UIGirlMgr girlmgrScript;
	private UISalePopup saleScript;
	private UILoading loadScript;
	private AskUI askScript;
	private UIExchange exchangeScript;
	
	private float time ; 
	float testTime ;
	float testTime1;
	bool IsMove ;
	
	bool isShow;

	static Dictionary<string , int> di;
}
