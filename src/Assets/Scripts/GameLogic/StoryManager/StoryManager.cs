/*
 * Loads story definitions from a CSV table and per-story XML files into StoryObjects, then fans
 * game events out to them through the StoryManager singleton. StoryManager keeps every story not
 * closed at load time, plus the subset currently entered. Each StoryObject walks its actions in
 * order: EnterStory starts index 0, and each matching FinishAction schedules the next action after
 * that action's stopTime through TimeManager. After the last action, FinishStory deactivates the
 * story, saves it as closed when saving is on, and activates any queued stories. Init must run
 * before any static call, because the dictionaries stay null until then.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

#region Story Manager

public class StoryManager : ManagerBase
{
	public static StoryManager Instance = new StoryManager();
	/// <summary>
	/// Every story loaded and not closed, keyed by story id.
	/// </summary>
	private Dictionary<int, StoryObject> m_StoryObjDict;
	/// <summary>
	/// Stories that have entered and are running actions; EnterStory adds them and FinishStory
	/// removes them.
	/// </summary>
	private Dictionary<int, StoryObject> m_ActiveStoryDict;
	/// <summary>
	/// Story ids waiting to be activated; FinishStory drains this list through DoActiveStory.
	/// </summary>
	private List<int> m_prepareActiveList;
	public override void Init ()
	{
		base.Init ();
		
		m_ActiveStoryDict = new Dictionary<int, StoryObject>();
		m_StoryObjDict = new Dictionary<int, StoryObject>();
		m_prepareActiveList = new List<int>();

		// An asset that is not loaded, or text that is not XML, logs an error and skips only that
		// story.
		Dictionary<int, Story> stories = CsvTable<Story>.GetTable();
		foreach(KeyValuePair<int, Story> pair in stories)
		{
			// load file by story path
			AssetResout fileRes = AssetManager.GetFinishLoadAsset(pair.Value.StoryPath);
			if(fileRes == null)
			{
				Debug.LogError("story file is not exist of " + pair.Value.StoryPath);
				continue;
			}
			
			// analysis file node
			string fileText = fileRes.GetText();
			XmlNode root = XMLManager.GetRootNode(fileText);
			if(root == null)
			{
				Debug.LogError("story file text is not fix of XML:" + pair.Value.StoryPath);
				continue;
			}

			// init story object by story node
			StoryObject storyObj = new StoryObject(pair.Key, root);
			// Closed stories are left out, so no event or lookup can reach them again.
			if(!storyObj.IsClose)
			{
				m_StoryObjDict.Add(pair.Key, storyObj);
			}
		}

	}
	
	/// <summary>
	/// Returns null for unknown ids and for stories dropped as closed at load.
	/// </summary>
	public static StoryObject GetStoryObject(int pStoryId)
	{
		StoryObject result = null;
		Instance.m_StoryObjDict.TryGetValue(pStoryId, out result);
		return result;
	}
	
	public static void ActiveStory(int pStoryId)
	{
		StoryObject actStory = GetStoryObject(pStoryId);
		if(actStory != null)
		{
			actStory.ActiveStory();
		}
	}
	
	/// <summary>
	/// pActionid is the action's position in the story's action list.
	/// </summary>
	public static void FinishAction(int pStoryId, int pActionid, int pValue = 0)
	{
		StoryObject actStory = null;
		if(!Instance.m_StoryObjDict.TryGetValue(pStoryId, out actStory))
		{
			Debug.LogError("can not find StoryObj of " + pStoryId);
			return;
		}
		actStory.FinishAction(pActionid, pValue);
	}

	public static void FinishAction(ActionBase pAction, int pValue = 0)
	{
		FinishAction(pAction.storyId, pAction.actionIndex, pValue);
	}
	
	/// <summary>
	/// Stops at the first story that is active, lists this UI in lockUI, is allowed in the current
	/// GK and actually enters, so one call starts at most one story.
	/// </summary>
	public static bool NoticeUIShow(string pUIName)
	{
		if(string.IsNullOrEmpty(pUIName))
		{
			return false;
		}
		
		foreach(StoryObject storyObj in Instance.m_StoryObjDict.Values)
		{
			if(storyObj.ShowLockUI(pUIName) && storyObj.CanDoAction() && storyObj.EnterStory())
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// A second add of the same id logs an error and keeps the first entry.
	/// </summary>
	public static void AddActiveStory(StoryObject pStoryObj)
	{
		if(pStoryObj == null)
		{
			return;
		}
		
		if(Instance.m_ActiveStoryDict.ContainsKey(pStoryObj.StoryId))
		{
			Debug.LogError("story object has exist " + pStoryObj.StoryId);
			return;
		}
		
		Instance.m_ActiveStoryDict.Add(pStoryObj.StoryId, pStoryObj);
	}
	
	public static void RemoveActiveStory(int pStoryId)
	{
		if(Instance.m_ActiveStoryDict.ContainsKey(pStoryId))
		{
			Instance.m_ActiveStoryDict.Remove(pStoryId);
		}
	}
	
	/// <summary>
	/// NPC and countdown events reach only entered stories, while FailGK, UseCarInGK and RemainTime
	/// go to every loaded story, because the first two can activate stories.
	/// </summary>
	public static void NoticeNearNpc(int pNpcId)
	{
		foreach(StoryObject storyItr in Instance.m_ActiveStoryDict.Values)
		{
			if(storyItr.CanDoAction())
			{
				storyItr.NearNpc(pNpcId);
			}
		}
	}
	
	public static void EndCountDown()
	{
		foreach(StoryObject storyItr in Instance.m_ActiveStoryDict.Values)
		{
			if(storyItr.CanDoAction())
			{
				storyItr.EndCountDown();
			}
		}
	}
	
	public static void FailGK()
	{
		foreach(StoryObject storyItr in Instance.m_StoryObjDict.Values)
		{
			if(storyItr.CanDoAction())
			{
				storyItr.FailGKActive();
			}
		}
	}
	
	public static void UseCarInGK(int pCarId, int pGKId)
	{
		foreach(StoryObject storyItr in Instance.m_StoryObjDict.Values)
		{
			if(storyItr.CanDoAction())
			{
				storyItr.UseCarInGK(pCarId, pGKId);
			}
		}
	}
	
	public static void RemainTime(float pTime)
	{
		foreach(StoryObject storyItr in Instance.m_StoryObjDict.Values)
		{
			if(storyItr.CanDoAction())
			{
				storyItr.RemainTime(pTime);
			}
		}
	}
	
	/// <summary>
	/// Shaped as a TimeManager callback; pArgs[0] must be the ActionBase, or the cast throws.
	/// </summary>
	public static void FinishActionAfterTime(object[] pArgs)
	{
		ActionBase action = (ActionBase)pArgs[0];
		FinishAction(action);
	}
	
	/// <summary>
	/// Returns false while any entered story lists "UIMain" among its lock UIs.
	/// </summary>
	public static bool CanOpenAchieve()
	{
		foreach(var storyItr in Instance.m_StoryObjDict.Values)
		{
			if(!storyItr.InEnter) continue;
			
			if(storyItr.LockUI.Contains("UIMain"))
			{
				return false;
			}
		}
		
		return true;
	}
	
	public static void AddToPrepareActive(int pStoryId)
	{
		if(Instance.m_prepareActiveList.Contains(pStoryId))
		{
			return;
		}
		
		Instance.m_prepareActiveList.Add(pStoryId);
	}
	
	public static void DoActiveStory()
	{
		// Activating here can enter a story at once; the list is cleared only after every queued
		// id has been tried.
		foreach (int item in Instance.m_prepareActiveList) 
		{
			ActiveStory(item);
		}
		
		Instance.m_prepareActiveList.Clear();
	}
	
	/// <summary>
	/// Force-ends the story through OverStory, then refreshes achievement data.
	/// </summary>
	public static void OverStory(int pStoryId)
	{
		StoryObject actStory = null;
		if(!Instance.m_StoryObjDict.TryGetValue(pStoryId, out actStory))
		{
			Debug.LogError("can not find StoryObj of " + pStoryId);
			return;
		}
		actStory.OverStory();
		AchDispose.RefreshAchDict();
	}

}

#endregion

#region Story Object

public class StoryObject
{
	/// <summary>
	/// Index of the action waiting to be finished; it equals the action count once every action is
	/// done.
	/// </summary>
	private int m_CurIndex = 0;
	/// <summary>
	/// Index of the last finished action, whose DoFinish runs when the next action enters or the
	/// story ends; -1 means none.
	/// </summary>
	private int m_lastActIndex = -1;
	private int m_storyId;
	/// <summary>
	/// Active means triggered (persisted when saving); m_IsEnter means actions are running.
	/// </summary>
	private bool m_IsActive = false;
	private bool m_IsEnter = false;
	private List<string> m_LockUI;
	private bool m_Save = false;
	private bool m_Close = false;
	/// <summary>
	/// When the XML failGK value is 1, a level failure activates this story.
	/// </summary>
	private bool m_FailGK = false;
	private List<ActionBase> m_ActList;
	private bool m_IsOverStory = false;
	/// <summary>
	/// Null means every GK is allowed; otherwise CanDoAction passes only the listed GK ids.
	/// </summary>
	private List<int> m_LockGK;
	private List<int> m_CarIdList;
	private List<int> m_LostGKList;
	/// <summary>
	/// Set by OverStory to block FinishAction and any pending DoEnterAction until the story enters
	/// again.
	/// </summary>
	private bool m_lockInOverStory = false;
	
	public StoryObject(int pStoryId, XmlNode pNode)
	{
		m_storyId = pStoryId;
		
		// Saving is on only when the "save" text is exactly "1"; only saved stories can be closed.
		m_Save = XMLManager.GetNodeText(pNode, "save", string.Empty).Equals("1");
		if(m_Save)
		{
			m_Close = Save.GetStoryData().GetStoryClose(m_storyId);
		}
		
		m_FailGK = XMLManager.GetInt(pNode, "failGK", 0) == 1;
		
		string gklockstr = XMLManager.GetStr(pNode, "lockGK", string.Empty);
		m_LockGK = null;
		if(!string.IsNullOrEmpty(gklockstr))
		{
			m_LockGK = new List<int>();
			int[] gklockids = CsvDispose.StringToInts(gklockstr, ';');
			for(int i = 0; i < gklockids.Length; i++)
			{
				m_LockGK.Add(gklockids[i]);
			}
		}
		
		string lockuistr = XMLManager.GetStr(pNode, "lockUI", string.Empty);
		m_LockUI = new List<string>();
		if(!string.IsNullOrEmpty(lockuistr))
		{
			// Empty entries are dropped, e.g. "A;;B;" gives [A, B], so "" never matches a lock UI.
			string[] uiNames = lockuistr.Split(';');
			for(int i = 0; i < uiNames.Length; i++)
			{
				if(!string.IsNullOrEmpty(uiNames[i])) 
				{
					m_LockUI.Add(uiNames[i]);
				}
			}
		}
		
		// Format is "cars;gks", e.g. "3,5;7" gives cars [3, 5] and excluded GK [7]. A missing
		// attribute yields car id 0, because a failed TryParse sets temp to 0. With more than two
		// sections the GK list stays empty.
		string carsStr = XMLManager.GetStr(pNode, "useCar", string.Empty);
		string[] carArrays = carsStr.Split(';');
		string[] carStrs = carArrays[0].Split(',');
		m_CarIdList = new List<int>();
		m_LostGKList = new List<int>();
		int temp = 0;
		for(int i = 0; i < carStrs.Length; i++)
		{
			int.TryParse(carStrs[i], out temp);
			m_CarIdList.Add(temp);
		}
		if(carArrays.Length == 2)
		{
			string[] gkStrs = carArrays[1].Split(',');
			for(int i = 0; i < gkStrs.Length; i++)
			{
				int.TryParse(gkStrs[i], out temp);
				m_LostGKList.Add(temp);
			}
		}
		
		
		m_ActList = new List<ActionBase>();
		XmlNodeList nodeList = pNode.SelectNodes("action");
		// Starts at -1 so each action's index equals its list position, which FinishAction relies
		// on.
		int index = -1;
		foreach(XmlNode nodeItr in nodeList)
		{
			index++;
			ActionBase action = ActionManager.CreateAction(pStoryId, index, nodeItr); 
			m_ActList.Add(action);
		}

		if(m_Save)
		{
			m_IsActive = Save.GetStoryData().GetStoryActive(m_storyId);
		}
		
		// Stories with lock UIs do not enter here; they wait for NoticeUIShow.
		if(m_IsActive && !m_Close && !IsLockUI())
		{
			EnterStory();
		}
	}
	
	private bool IsLockUI()
	{
		return m_LockUI.Count > 0;
	}
	
	public bool IsClose 
	{
		get { return m_Close; }
	}
	
	public bool InEnter
	{
		get 
		{
			return m_IsEnter;
		}
	}
	
	/// <summary>
	/// Returns true when there are no lock UIs or the first showing one is found; a missing UI
	/// object ends the search with false.
	/// </summary>
	private bool LockUIInShow()
	{
		if(!IsLockUI())
		{
			return true;
		}
		
		for(int i = 0; i < m_LockUI.Count; i++)
		{
			UIBase obj = UIManager.GetUIObject(m_LockUI[i]);
			if(obj == null)
			{
				Debug.LogWarning("UI object is null, UIName = " + m_LockUI[i]);
				return false;
			}
			if(obj.InShowing())
			{
				return true;
			}
		}
		return false;
	}
	
	public int StoryId
	{
		get {return m_storyId;}
	}
	
	/// <summary>
	/// Repeat calls do nothing. Entry waits for NoticeUIShow unless no lock UI exists or one is
	/// already showing.
	/// </summary>
	public void ActiveStory()
	{
		if(m_IsActive)
		{
			return;
		}
		
		m_IsActive = true;
		
		if(m_Save)
		{
			Save.GetStoryData().ActiveStory(m_storyId);
		}
		
		if(!IsLockUI() || LockUIInShow())
		{
			EnterStory();
		}
	}
	
	public bool ShowLockUI(string pUIName = "")
	{
		if(!m_IsActive)
		{
			return false;
		}
		return IsLockUI() && m_LockUI.Contains(pUIName);
	}
	
	public List<string> LockUI { get{ return m_LockUI; } }
	
	/// <summary>
	/// Returns false when closed or already entered; otherwise registers as active and schedules
	/// action 0.
	/// </summary>
	public bool EnterStory()
	{
		if(m_Close || m_IsEnter)
		{
			return false;
		}
		
		m_IsEnter = true;
		m_lockInOverStory = false;
		
		if(IsLockUI())
		{//if story lock ui begin 
			Tutorial.instance.OnBegin(StoryId);
		}
		
		StoryManager.AddActiveStory(this);
		
		m_CurIndex = 0;
		EnterAction();
		
		return true;
	}

	/// <summary>
	/// FinishStory takes its fix-finish flag from m_IsOverStory, so that flag is true only around
	/// this call and is passed on to GKManager.
	/// </summary>
	public void OverStory()
	{
		m_lockInOverStory = true;
		m_IsOverStory = true;
		FinishStory(null, true);
		m_IsOverStory = false;
	}
	
	public void FinishAction(int pActionid, int pValue)
	{
		if(!m_IsActive)
		{
			return;
		}
		
		if(m_lockInOverStory)
		{
			return;
		}
		
		if(m_CurIndex >= m_ActList.Count)
		{
			return;
		}
		
		ActionBase action = m_ActList[m_CurIndex];
		// A report for another index does not advance; e.g. with current 2, reporting 3 calls
		// OverGK on action 3 and stays at 2.
		if(m_CurIndex != pActionid)
		{
			m_ActList[pActionid].OverGK();
			return;
		}
		
		if(!action.TryFinish(pValue))
		{
			return;
		}
		
		m_lastActIndex = m_CurIndex;
		float time = action.stopTime;
		// A zero stopTime becomes 0.1 seconds, so the next action is always entered through a
		// timed callback.
		if(time == 0)
		{
			time = 0.1f;
		}
		
		m_CurIndex++;
		EnterAction(time);
	}
	
	public void NearNpc(int pNpcId)
	{
		if(!m_IsActive || m_CurIndex >= m_ActList.Count)
		{
			return;
		}
		
		ActionBase curAct = m_ActList[m_CurIndex];
		if(curAct != null)
		{
			curAct.NearNpc(pNpcId);
		}
	}

	public void EndCountDown()
	{
		if(!m_IsActive || m_CurIndex >= m_ActList.Count)
		{
			return;
		}

		m_ActList[m_CurIndex].EndCountDown();
	}
	
	/// <summary>
	/// First passes the failure to the current action, then activates the story if failGK is set;
	/// ActiveStory ignores stories already active.
	/// </summary>
	public void FailGKActive()
	{
		if(m_IsActive && !IsClose && m_CurIndex >= 0 && m_CurIndex < m_ActList.Count)
		{
			m_ActList[m_CurIndex].FailGK();
		}
		
		if(!m_FailGK || IsClose)
		{
			return;
		}
		
		ActiveStory();
	}
	
	/// <summary>
	/// Activates only when the car is listed and this GK is not excluded.
	/// </summary>
	public void UseCarInGK(int pCarid, int pGKId)
	{
		if(IsClose)
		{
			return;
		}
		if(!m_CarIdList.Contains(pCarid))
		{
			return;
		}
		if(m_LostGKList.Contains(pGKId))
		{
			return;
		}
		
		ActiveStory();
	}
	
	public void RemainTime(float pTime)
	{
		if(!m_IsActive)
		{
			return;
		}
		
		// Index 0 is skipped, so the first action never gets remaining-time updates.
		if(m_CurIndex > 0 && m_CurIndex < m_ActList.Count)
		{
			m_ActList[m_CurIndex].RemainTime(pTime);
		}
	}
	
	private void EnterAction(float pStopTime = 0)
	{
		// After the last action, clears m_IsOverStory so a normal finish reports false to
		// GKManager, then schedules FinishStory after the delay.
		if(m_CurIndex >= m_ActList.Count)
		{
			m_IsOverStory = false;
			TimeManager.AddTimeBack(pArgs => FinishStory(pArgs), 0, pStopTime, 1, null, false);
			return;
		}
		
		TimeManager.AddTimeBack(DoEnterAction, 0, pStopTime);
	}
	
	private void DoEnterAction(object[] pArgs)
	{
		if(m_lockInOverStory) return;
		
		// The previous action's DoFinish runs before the next one enters.
		DoFinishAction();
		
		var actionIndex = m_CurIndex;
		m_ActList[actionIndex].EntryAction();
		
		if(actionIndex >= m_ActList.Count) return;
		// notReturn actions finish right away through the manager, which advances to the next
		// action.
		if(m_ActList[actionIndex].notReturn)
		{
			StoryManager.FinishAction(StoryId, actionIndex);
		}
	}
	
	private void FinishStory(object[] pArgs = null, bool pFixFinish = false)
	{
		pFixFinish = m_IsOverStory;
		m_IsEnter = false;
	
		DoFinishAction();
		
		// Unsaved stories are never closed, so they can be activated and played again.
		m_IsActive = false;
		if(m_Save)
	    {
			m_Close = true;
	        Save.GetStoryData().CloseStory(m_storyId);
	    }

		GKManager.FinishStory(m_storyId, pFixFinish);
		if (IsLockUI() == true )
		{
			Tutorial.instance.OnFinished(StoryId);
		}

		DialogueManager.Instance.EndCurrentDialogue();
		FadeManager.HideFadeObj();
		
		CgDispose.SetSkipActive(false, 0);
		
		// Removal comes before DoActiveStory, so queued stories run once this one is gone from the
		// active set.
		StoryManager.RemoveActiveStory(StoryId);
		StoryManager.DoActiveStory();
		
		CgObjectManager.Release();

	}
	
	private void DoFinishAction()
	{
		if(m_lastActIndex < 0 || m_lastActIndex >= m_ActList.Count) return;
		m_ActList[m_lastActIndex].DoFinish();
	}
	
	public bool CanDoAction()
	{
		if(m_LockGK == null)
		{
			return true;
		}

		return m_LockGK.Contains(GKManager.CurGKId());
	}
}

#endregion
