/*
 * Manages the 2D screens as named UI groups. Each UI collects its parts from UIManager and
 * controls their visibility and shared alpha. UIChange keeps the groups in a dictionary, tracks
 * the current screen and a navigation stack, and cross-fades between screens. RegistUI must run
 * before any switch, because ChangeTo, DirectShow and GetUIparts all read the dictionary it fills.
 * ChangeTo only records the target; Update then fades the old screen out, shows the new one at
 * zero alpha and fades it in, while Back, driven by UITop's back event, pops the stack to pick the
 * screen to return to.
 */
using System.Collections.Generic;

using UnityEngine;

using Holoville.HOTween;


/// <summary>
/// 加载界面，封装一些功能。
/// 需要一个出淡入淡出效果的界面，解析下。
/// </summary>
[System.Serializable]
public class UI
{
    /// <summary>
    /// 界面名称，会作为GameObject名称的一部分和管理时的字典值
    /// </summary>
    public string name;
    /// <summary>
    /// 界面物体的名称
    /// </summary>
    public string[] parts;

    /// <summary>
    /// Filled by Init. A part adds its UIWidget, or its UIPanel when it has no widget, so the alpha
    /// setter reaches each part through at most one of these lists.
    /// </summary>
    private BetterList<UIWidget> widgets;
    private BetterList<UIPanel> panels;
    private UIBase[] logics;

    /// <summary>
    /// Write-only. It sets the same value on every collected widget and panel, so a part that has
    /// neither component keeps its own alpha.
    /// </summary>
    public float alpha
    {
        set
        {
            int l = widgets.size;
            for (int i = 0; i < l; i++)
            {
                widgets[i].alpha = value;
            }
            l = panels.size;
            for (int i = 0; i < l; i++)
            {
                panels[i].alpha = value;
            }
        }
    }

    /// <summary>
    /// Must run before alpha, Show or Hide, because the lists and the logics array are created
    /// here. A part with neither component is logged but still kept in logics, so it is shown and
    /// hidden without fading.
    /// </summary>
    public virtual void Init()
    {
        int count = parts.Length;
        logics = new UIBase[count];
        widgets = new BetterList<UIWidget>();
        panels = new BetterList<UIPanel>();

        //初始化各部分
        for (int i = 0; i < count; ++i)
        {
            logics[i] = UIManager.GetUIObject(parts[i]);

            UIWidget widget = logics[i].GetComponent<UIWidget>();
            if (widget == null)
            {
                UIPanel panel = logics[i].GetComponent<UIPanel>();
                if (panel == null)
                    Debug.LogError(logics[i] + "需要绑定panel或者widget");
                else
                    panels.Add(panel);
            }
            else
                widgets.Add(widget);
        }
    }

    public void Show()
    {
        for (int i = 0; i < logics.Length; ++i)
        {
            logics[i].Show();
        }
    }

    public void Hide()
    {
        for (int i = 0; i < logics.Length; ++i)
        {
            logics[i].Hide();
        }
    }
}

/// <summary>
/// 2d界面管理器
/// </summary>
public class UIChange : MonoBehaviour
{
    //淡入淡出效果
    private TweenVar fadeIn;
    private TweenVar fadeOut;
    public FadeOption optionIn;
    public FadeOption optionOut;


    /// <summary>
    /// 切换状态枚举
    /// </summary>
    public enum changeState
    {
        /// <summary>
        /// HidePrev fades the old screen out and ShowNext fades the new one in. Finished means no
        /// transition is running, which is the only state in which ChangeTo accepts a switch.
        /// </summary>
        HidePrev,
        ShowNext,
        Finished
    }

    /// <summary>
    /// 全部界面（如果这些界面没有被预先激活，会激活所有子物体为其初始化，初始化后再recover）
    /// </summary>
    public UI[] UIs;
    /// <summary>
    /// 按顺序保存撤销操作
    /// </summary>
    private Stack<string> uiStack;
    /// <summary>
    /// 存储ui
    /// </summary>
    private static Dictionary<string, UI> dic;
    private UI last;
    private UI cur;
    public static UITop top;
    private string beforeCarUpgradeOrBuy = string.Empty;

    private static UILoading loading;

    private static UIChange mInstance = null;
    public static UIChange instance
    {
        get
        {
            // An existing UIChange in the scene is used first; only when there is none is the
            // UIControl asset instantiated and parented under the object named UI Root.
            if (mInstance == null)
            {
                mInstance = FindObjectOfType<UIChange>();
            }

            if (mInstance == null)
            {
                GameObject obj = AssetManager.LoadRightNow("UIControl", LoadParam.ExcelLoad).CreateGameObject();
                mInstance = obj.GetComponent<UIChange>();
                UIGlobal.AddChild(obj.transform,GameObject.Find("UI Root").transform);
            }

            return mInstance;
        }
    }

    #region 3d转换部分

    /// <summary>
    /// 用于获取切换状态
    /// </summary>
    private changeState state;
    /// <summary>
    /// 用于计时当前状态
    /// </summary>
    private float t;
    /// <summary>
    /// 保存值
    /// </summary>
    private float progress;

    /// <summary>
    /// 是否在转换UI
    /// </summary>
    private bool isFadingOut = false;

    #endregion

    /// <summary>
    /// 初始设置
    /// </summary>
    void Awake()
    {
        fadeIn = CreateFade(optionIn);
        fadeOut = CreateFade(optionOut);

        state = changeState.Finished;

        uiStack = new Stack<string>();
    }

    public static void RegistUI()
    {
        instance.Regist();

        top = UIManager.GetUI<UITop>();
        // UITop's back button is routed to Back here, so backing out of a screen goes through the
        // navigation stack.
        top.back += instance.Back;
        loading = UIManager.GetUI<UILoading>();
        UIQuickPayment quickPayment = UIManager.GetUI<UIQuickPayment>();
        UIGame game = UIManager.GetUI<UIGame>();
        quickPayment.pause = game.Pause;
    }

    private static Dictionary<string, int> fg;

    /// <summary>
    /// 注册全部UI信息
    /// </summary>
    private void Regist()
    {
        dic = new Dictionary<string, UI>(UIs.Length);

        //初始化各部分
        for (int i = 0; i < UIs.Length; ++i)
        {
            UIs[i].Init();
            // Dictionary.Add throws on a repeated key, so every entry in UIs needs a distinct
            // name.
            dic.Add(UIs[i].name, UIs[i]);
        }
    }

    /// <summary>
    /// UI界面设置设置rootUI
    /// </summary>
    /// <param name="uiName"></param>
    public void ChangeTo(string uiName)
    {
        // When there is no current screen, the target is shown at full alpha at once, without a
        // fade. JumpTo relies on this by clearing cur.
        if (cur == null)
        {
            cur = dic[uiName];
            this.DirectShow(cur, true);
            uiStack.Push(uiName);
        }
        else
        {
            //不在转换过程中
            //不能转换到自己
            if (state == changeState.Finished && cur.name != uiName)
            {
                // A request made while a fade is running, or for the screen that is already
                // current, is ignored and not pushed. Otherwise the fade itself is carried out
                // later by UpdateState.
                last = cur;

                cur = dic[uiName];

                state = changeState.HidePrev;

                uiStack.Push(uiName);
            }
        }
    }

    public void LoseFocus()
    {
        // The key is handled in priority order: nothing happens during a store purchase, the pause
        // menu opens during play unless readyGo.bStartTime is set, nothing happens while loading,
        // and otherwise the quit dialog may open.
        if (UIStore.inPurchase)
        {
            return;
        }
        UIGame game = UIManager.GetUI<UIGame>();
        if (game.InShowing())
        {
            if (game.readyGo.bStartTime)
            {
                return;
            }
            game.ShowPauseMenu();
            return;
        }

        UILoading loading = UIManager.GetUI<UILoading>();
        if (loading.InShowing())
        {
            return;
        }

        // The quit dialog is offered only outside the aside, tutorial and dialogue pages, and only
        // when TVController.CanExit allows it.
        if (TVController.GetPageState() != TVController.PageState.Page_Aside
            && TVController.GetPageState() != TVController.PageState.Page_Tuturial
            && TVController.GetPageState() != TVController.PageState.Page_Dialogue)
        {
            if (TVController.CanExit())
            {
                WindowPop.instance.PopIn(UIManager.GetUI<UIQuitDialog>().gameObject);
            }
        }
    }

    /// <summary>
    /// 撤销操作
    /// </summary>
    private void Back()
    {
        // Back is ignored during a fade, which keeps the stack and cur in step with what is on
        // screen.
        if (state != changeState.Finished)
        {
            return;
        }

        switch (cur.name)
        {
            //在展示界面，先回去看是否是来自准备界面
            //如果是，则回去继续选车，否则回到主界面
            case "CarPurchase":
            case "CarUpgrade":
                if (UIReady.isReadyAsEntry)
                {
                    UIReady.isReadyAsEntry = false;
                    //第一个是当前界面，第二个就是准备界面
                    while (uiStack.Peek() != "Ready")
                    {
                        // Example: the stack Main, Ready, CarPurchase (top last) loses CarPurchase
                        // here. Ready is then popped and pushed back by ChangeTo, which leaves
                        // Main, Ready.
                        uiStack.Pop();
                    }
                    ChangeTo(uiStack.Pop());
                }
                else
                {
                    // Without the ready-screen entry point, the history is discarded and Main
                    // becomes the only entry.
                    uiStack.Clear();
                    ChangeTo("Main");
                }
                break;
            default:
                // Acts only when the current screen is on top and has a parent below it. ChangeTo
                // pushes the parent again, so Main, Store becomes Main after backing out of Store.
                if (cur.name == uiStack.Peek() && uiStack.Count > 1)
                {
                    //丢弃自己
                    uiStack.Pop();

                    //取出自己的父亲
                    string uiName = uiStack.Pop();

                    //切换
                    ChangeTo(uiName);
                }
                break;
        }
    }

    void Update()
    {
        UpdateState();

        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home) || Input.GetKeyDown(KeyCode.JoystickButton11))
            {
                LoseFocus();
            }
        }
    }

    #region 3d转换

    private void UpdateState()
    {
        // The out phase ends only once the out tween yields 0 or less, and the in phase only once
        // the in tween yields 1 or more. The fade options must reach those values, or the state
        // never leaves the phase.
        switch (state)
        {
            // t counts seconds since the current phase began and is reset to 0 at each phase
            // change, so each tween starts from its beginning.
            case changeState.HidePrev:
                //加时
                t += Time.deltaTime;

                //UI的渐变
                progress = fadeOut.Update(t);

                //应用渐变
                last.alpha = progress;

                //用于是否渐变到目标值
                if (progress <= 0)
                {
                    t = 0;
                    last.Hide();

                    //显示下一个
                    cur.alpha = 0;
                    // The next screen is shown already at alpha 0, so it does not flash at full
                    // opacity before fading in.
                    cur.Show();
                    state = changeState.ShowNext;
                }
                break;

            case changeState.ShowNext:
                //加时
                t += Time.deltaTime;

                //UI的渐变
                progress = fadeIn.Update(t);

                //应用渐变
                cur.alpha = progress;

                //用于是否渐变到目标值

                if (progress >= 1)
                {
                    t = 0;
                    state = changeState.Finished;
                }
                break;
        }
    }

    private static TweenVar CreateFade(FadeOption option)
    {
        // Each fade is built once in Awake from its FadeOption, with src, des, duration and ease
        // passed into a HOTween TweenVar.
        TweenVar fade = new TweenVar(option.src, option.des, option.duration);
        fade.easeType = option.ease;
        return fade;
    }

    #endregion

    #region 总接口和专用接口
    #region 窥视

    /// <summary>
    /// Toggles the current screen directly, without a fade and without changing the stack or cur.
    /// </summary>
    public void HidePeek()
    {
        DirectShow(cur.name, false);
    }

    public void ShowPeek()
    {
        DirectShow(cur.name, true);
    }

    #endregion

    /// <summary>
    /// 直接设置某一个UI是否可见
    /// </summary>
    public static void DirectShow(string uiName, bool isVisible = true)
    {
        // Looks the name up in the registered dictionary, so an unknown name throws
        // KeyNotFoundException and RegistUI must already have run.
        instance.DirectShow(dic[uiName], isVisible);
    }

    private void DirectShow(UI ui, bool isVisible)
    {
ui.alpha = isVisible ? 1 : 0;
if (isVisible)
{
ui.Show();
}
else
{
ui.Hide();
}
    }

    /// <summary>
    /// 退出3d赛道进入UI主场景
    /// </summary>
    public void LeaveRace()
    {
        SceneManager.LevelScene();
        Camera3DSwitch.instance.ForUI();
    }

    public void RaceToReady()
    {
        LeaveRace();
        // Ready is shown directly, so cur and the stack stay as they were before the race.
        DirectShow("Ready", true);
    }

    public void ReadyToRace()
    {
        UIManager.GetUI<UILoading>().Show();
        UI3D.Show(false);
        HidePeek();
    }

    #region 用于转场跳过的设置

    public void JumpTo(string scene)
    {
        // Example: JumpTo("Store") leaves the stack as Main, Store with Store shown at once, while
        // JumpTo("Main") leaves only Main.
        uiStack.Clear();
        if (scene != "Main")
            uiStack.Push("Main");
        cur = null;
        ChangeTo(scene);
    }

    #endregion

    #endregion
    public void LoadAys(System.Action action)
    {
        StartCoroutine(FinishLoad(action));
    }

    System.Collections.IEnumerator FinishLoad(System.Action action)
    {
        loading.Show();
        // Waiting for the end of the frame lets the loading screen be drawn before the action
        // runs. The screen then stays up for one more second, and it is the one cached by
        // RegistUI.
        yield return new WaitForEndOfFrame();
        action();
        yield return new WaitForSeconds(1);
        loading.Hide();
    }

    public static string[] GetUIparts(string uiName)
    {
        return dic[uiName].parts;
    }
}
