/*
 * Runs tutorial steps on top of a named UI, working with StoryManager and TVController. Enter
 * records the UI name and asks StoryManager whether a tutorial starts there. OnBegin locks that UI
 * by disabling every button and collider it holds, OnShow points the arrow and tip at one widget
 * and sets how the step advances, and OnFinished unlocks the UI when the matching story ends. A
 * step advances either through the target button or listener, hooked by BtnListener, or through
 * any mouse press caught in LateUpdate. Both paths end in NextHint, which unhooks the target,
 * hides the hints and reports the action finished.
 */
using UnityEngine;

using Holoville.HOTween;

using System;

public class Tutorial : MonoBehaviour {

    public enum BtnType { NguiBtn, NguiListener}


    public static Tutorial instance = null;

    Transform uiTrans;
    bool isEnable = false;
    bool waitClick = false;

    public ArrowHint aHint;

    ActUI cur;
    string uiName;
    int whichStory;
    UITip m_UITip;

    BtnListener listener;

    /// <summary>
    /// Invoked with the UI name and true when a tutorial begins on it, and with false when it ends.
    /// </summary>
    public static System.Action<string,bool> cold;

    /// <summary>
    /// Whether the top bar was showing at OnBegin; its focus is switched off then and restored in
    /// OnFinished.
    /// </summary>
    bool isTopInUI = false;
    BtnsFocus focus;
    Transform topBack = null;

    void Awake() {
        instance = this;
        listener = new BtnListener();
        focus = new BtnsFocus();
    }

    #region Enter the 'Tutorial World' by press On Button

    /// <summary>
    /// Use CS Reflection
    /// </summary>
    public bool Enter(UIBase ui) {
        // Uses the runtime class name as the UI name, so it has to match the names StoryManager
        // and UIManager use.
        string s = ui.GetType().Name;
        ToolLog.Log(LogUser.MIVIVEX, "准备进入教程: " + s);
        return Enter(s);
    }

    /// <summary>
    /// Use UIName
    /// </summary>
    public bool Enter(string ui) {
        // Stored for OnBegin, HideWidgets and isIn to use.
        uiName = ui;
        bool inState = StoryManager.NoticeUIShow(ui);

        if ("UIMain" == ui) {
            AchDispose.ShowAchUI();
        }
        // Returns whatever StoryManager reports; the achievement UI is shown for UIMain either
        // way.
        return inState;
    }
    #endregion


    #region Out the 'Tutorial World' by press On Button

    public void EnableUI(bool value) {
        focus.Focus(value);
    }


    #endregion


    #region the 'Tutorial World' handle
    
    private void NextHint() {
        // A hooked button or listener is unhooked first. For click-once steps, its collider is
        // also turned off and the button greyed, so it cannot fire again.
        if (listener.isBtn) {
            listener.Disorder();
            if (cur.isClickedOnce) {
                listener.JustClickedOnce();
            }
        }
        aHint.isVisible = false;
        if (m_UITip != null)
            m_UITip.SetContentActive(false);
        TVController.BackToOldState();
        StoryManager.FinishAction(cur.storyId, cur.actionIndex, 0);
    }

    private void EnableClick(UIBase ui,bool value) { 
        Collider[] cols = ui.gameObject.GetComponentsInChildren<Collider>(true);
        for (int i = 0; i < cols.Length; i++) {
            cols[i].enabled = value;
        }
    }

    /// <summary>
    /// Requires uiName from Enter. Setup runs once per tutorial, because isEnable blocks repeats
    /// until OnFinished, but whichStory and the lock through EnableUI(false) are applied on every
    /// call.
    /// </summary>
    public void OnBegin(int beginStoryID) {

        whichStory = beginStoryID;
        if (isEnable == false) {
            isEnable = true;
            isTopInUI = UIChange.top.InShowing();
            if (isTopInUI) {
                UIFocus.instance.On(UIChange.top, false);
            }
            // The collected buttons and colliders are held statically by BtnsFocus until Clear.
            GameObject go = UIManager.GetUIObject(uiName).gameObject;
            uiTrans = go.transform;
            focus.Collect(uiTrans.gameObject);
            waitClick = false;

            if (cold != null) {
                cold(uiName, true);
            }
        }
        EnableUI(false);
    }

    public void OnShow(ActUI data) {
        aHint.isVisible = true;
        // An @back path is redirected to the top bar's back button, and data.path is overwritten
        // on the passed object. The button is looked up once and cached in topBack. Its collider
        // is re-enabled because OnBegin may have locked the top bar.
        if (data.path.Contains("@back")) {
            Transform topTrans = UIChange.top.transform;
            data.path = "Normal/Btn_Back";
            if (topBack == null) {
                topBack = topTrans.FindChild(data.path);
                UIButton btn = topBack.GetComponent<UIButton>();
                btn.SetState(UIButtonColor.State.Normal, false);
            }
            topBack.collider.enabled = true;
            aHint.Set(topTrans, data);
        }
        else {
            aHint.Set(uiTrans, data);
        }
        // A new tip is created for every step.
        m_UITip = new UITip(transform, data.msg, data.arrowDir);

        cur = data;

        GameObject hintWidgetObj = aHint.widget.gameObject;
        bool hintVisible = hintWidgetObj.activeSelf;

        // An inactive target widget is never hooked, so the step falls through to the
        // wait-for-any-click path.
        bool isBtn = false;
        if (hintVisible) {
            listener.CheckBtn(aHint.widget, out isBtn);
        }

        // Hooked steps advance only through their target. Other steps set waitClick, so any left
        // mouse press, or the TV controller button registered over the whole UI, advances them.
        if (isBtn && data.isClickEnable) {
            listener.Order(NextHint);
        }
        else {
            waitClick = true;
            TVController.SetPageState(TVController.PageState.Page_Tuturial);
            TVController.AddOneButton(uiTrans, NextHint, -1);
            TVController.RefreshFinger();
        }
    }

    public void OnFinished(int endStoryID) {
        // Teardown runs only when the ending story is the one recorded by OnBegin; the top bar
        // gets its focus back whenever it was showing, whatever the id.
        if (whichStory == endStoryID) {
            whichStory = -1;

            EnableUI(true);
            focus.Clear();

            if (cold != null) {
                cold(uiName, false);
            }

            aHint.isVisible = false;
            isEnable = false;
            uiTrans = null;
            cur = null;
        }

        if (isTopInUI) {
            UIFocus.instance.On(UIChange.top , true);
            if (topBack != null) {
                topBack.GetComponent<UIButton>().enabled = true; 
            }
        }
    }

    void LateUpdate() {
        if (isEnable && waitClick) {
            // waitClick is cleared before NextHint, so the same press is not handled twice.
            if (Input.GetMouseButtonDown(0)) {
                waitClick = false;
                NextHint();
            }
        }
    }

    #endregion

    #region Special Operation Result
    /// <summary>
    /// Paths are relative to the UI locked in OnBegin, so uiTrans must be set; paths that are not
    /// found are skipped.
    /// </summary>
    public void HideWidgets(System.Collections.Generic.List<string> paths) {
        for (int i = 0, len = paths.Count; i < len; i++) {
            Transform child = uiTrans.FindChild(paths[i]);
            if (child != null) {
                child.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Re-enables the UIButton components at these paths; BtnsFocus.Focus(true) restores the Normal
    /// look only for enabled buttons.
    /// </summary>
    public void SetEnableBtns(System.Collections.Generic.List<string> paths) {
        for (int i = 0, len = paths.Count; i < len; i++) {
            Transform child = uiTrans.FindChild(paths[i]);
            if (child != null) {
                UIButton btn = child.GetComponent<UIButton>();
                if (btn != null) {
                    btn.enabled = true;
                }
            }
        }
    }
    #endregion

    #region Interface Method


    /// <summary>
    /// 判断当前是否就是指定的UI
    /// </summary>
    public bool isIn(string uiName) {
        // Compares with the name last passed to Enter, even after the tutorial has ended.
        return this.uiName == uiName;
    }
    #endregion

    /// <summary>
    /// Binds one step's advance callback to the target widget, a UIButton or, when there is none, a
    /// UIEventListener, and also registers the target with TVController.
    /// </summary>
    public class BtnListener {
        
        public UIButton button;
        public UIEventListener listener;
        Collider col;
        public bool isBtn{get;private set;}

        EventDelegate.Callback bindAction;
        /// <summary>
        /// A UIButton takes priority, and a UIEventListener is looked for only when it is absent.
        /// The collider is taken from the widget in either case.
        /// </summary>
        public void CheckBtn(UIWidget widget, out bool isBtn) {
            button = null; listener = null;
            isBtn = false;

            button = widget.GetComponent<UIButton>();
            isBtn = button != null;

            if (!isBtn) {
                listener = widget.GetComponent<UIEventListener>();
                isBtn = listener != null;
            }

            col = widget.collider;
            this.isBtn = isBtn;
        }

        /// <summary>
        /// Registered with TVController in place of a real click. It runs the step callback, then
        /// performs the action the named button or listener would trigger; names not listed only
        /// advance the step.
        /// </summary>
        void Next() {
            bindAction();
            isBtn = true;

            if (button != null) {
                switch (button.name) {
                    case "Girls":
                        UIManager.GetUI<UIMain>().NaviToGirlUI();
                        break;
                    case "Btn_Recruit":
                        UIManager.GetUI<UIGirl>().Recruit();
                        break;
                    case "Btn_Upgrade":
                        UIManager.GetUI<UIGirl>().Upgrade();
                        break;
                    case "Btn_Back":
                        UIManager.GetUI<UITop>().Back();
                        break;
                    case "Play":
                        UIManager.GetUI<UIMain>().NaviToChapters();
                        break;
                    case "Continue":
                        UIManager.GetUI<UIChapters>().Continue();
                        break;
                    case "Buy":
                        UIManager.GetUI<UIReady>().BuyItem();
                        break;
                    case "BeginRaceBtn":
                        UIManager.GetUI<UIReady>().Game();
                        break;
                    case "2":
                        UIManager.GetUI<UIFailGuide>().Upgrade();
                        break;
                    case "BtnBuy":
                        UIManager.GetUI<UICarUpgrade>().upgrade.UpgradeOneLv();
                        break;
                }
            }
            
            if (listener != null) {
                switch (listener.name) {
                    case "Item1":
                        UIManager.GetUI<UIGame>().handChange.items[0].ForceUseItem();
                        break;
                    case "Item2":
                        UIManager.GetUI<UIGame>().handChange.items[1].ForceUseItem();
                        break;
                    case "Item3":
                        UIManager.GetUI<UIGame>().handChange.items[2].ForceUseItem();
                        break;
                }
                Debug.Log("Next listener = " + listener.name);
            }
        }

        public void Order(EventDelegate.Callback nextHint) {
            bindAction = nextHint;
            // The collider is turned back on because OnBegin may have disabled it.
            col.enabled = true;
            if (button != null) { 
                button.SetState(UIButtonColor.State.Normal, false);

                EventDelegate.Add(button.onClick, bindAction);

                // TVController
                TVController.SetPageState(TVController.PageState.Page_Tuturial);
                TVController.AddOneButton(button.transform, Next, -1);
                TVController.RefreshFinger();
            }

            if (listener != null) {
                // The press handler calls the callback without looking at the pressed flag.
                listener.onPress += OnPress_Listened;

                // TVController
                TVController.SetPageState(TVController.PageState.Page_Tuturial);
                TVController.AddOneButton(listener.transform, Next, -1);
                TVController.RefreshFinger();
            }
        }

        void OnPress_Listened(GameObject obj,bool value) {
            bindAction();
        }

        /// <summary>
        /// Removes the delegates Order added, so bindAction must still hold the same callback.
        /// </summary>
        public void Disorder() {
            if (button != null) {
                EventDelegate.Remove(button.onClick, bindAction);
            }
            if (listener != null) {
                listener.onPress -= OnPress_Listened;
            }
        }

        public void JustClickedOnce() {
            col.enabled = false;
            if (button != null) {
                button.SetState(UIButtonColor.State.Disabled, false);
            }
        }
    }

    /// <summary>
    /// Keeps its buttons and colliders in static fields, so all instances share one collected set.
    /// </summary>
    public class BtnsFocus {
        static UIButton[] btns = null;
        static Collider[] cols;

        public void Collect(GameObject ui) { 
            btns = ui.GetComponentsInChildren<UIButton>(true);
            cols = ui.GetComponentsInChildren<Collider>(true);
        }

        /// <summary>
        /// Locking greys every button and disables every collider. Unlocking re-enables all
        /// colliders but restores the Normal look only for buttons whose component is enabled.
        /// </summary>
        public void Focus(bool value) {
            if (btns != null) {
                for (int i = 0; i < btns.Length; i++) {
                    if (!value) {
                        btns[i].SetState(UIButtonColor.State.Disabled, false);
                    }
                    else {
                        if (btns[i].enabled)
                            btns[i].SetState(UIButtonColor.State.Normal, false);
                    }
                }
            }

            if (cols != null) {
                for (int i = 0; i < cols.Length; i++) {
                    cols[i].enabled = value;
                }
            }
        }

        public void Clear() {
            btns = null; cols = null;
        }
    }
}
