/*
 * Runs the end-of-race result sequence. An AccountInfo event, or a direct Pass call, picks the win
 * or lose logo and settlement panel, and the state machine driven from Update shows the logo,
 * floats it up, holds it, and then shows the settlement panel. Settlement panels later invoke the
 * static next callback, which schedules BeforeEnd. BeforeEnd then chooses between a trial-car
 * popup, a pending tutorial jump, the fail-guide window, or restarting MPControl. Flags such as
 * isTrialPopEnable, isTutorial and isGameAfterStory are set by one call and consumed by a later
 * one, so the call order matters.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System;

public class ResultControl : MonoBehaviour
{
    private static ResultControl mInstance = null;
    /// <summary>
    /// Resolves the singleton lazily: it first searches the scene, and only if none is found does
    /// it instantiate the "ResultControl" asset and take its component.
    /// </summary>
    public static ResultControl instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = FindObjectOfType<ResultControl>();
            }
            if (mInstance == null)
            {
                GameObject ctrl = AssetManager.LoadRightNow("ResultControl").CreateGameObject();
                mInstance = ctrl.GetComponent<ResultControl>();
            }
            return mInstance;
        }
    }
    public ResultLogo win;
    public ResultLogo lose;
    
    /// <summary>
    /// Logo settings (sprite name, particle, hold time) for the current result, switched between
    /// win and lose in Pass.
    /// </summary>
    private ResultLogo data;

    /// <summary>
    /// Waiting has no case in UpdateState, so the machine leaves it only through the FlowUp
    /// completion callback (to LogoEnd) or through SettleFinished (to SettlementEnd).
    /// </summary>
    private enum ResultState
    {
        None,//起始状态，结算结束
        LogoBegin,//logo开始出现
        LogoEnd,//logo结束出现，消失
        SettlementBegin,//结算开始
        Waiting,//正在结算
        SettlementEnd,//结算结束
    }

    private bool isPassed;
    public float flowTime = 0.5f;
    public UISprite logo;
    private UISettlement success;
    private UISettlement fail;
    private UISettlement curSettle;
    private GameObject failGuide;

    /// <summary>
    /// Guards the one-time openChest.Init and settlement panel lookups in Pass.
    /// </summary>
    private bool isCached = false;
    public UIOpenChest openChest;
    private RaceLevel raceL;

    public GameObject mask;

    private CarTrialControl trialControl;
    private bool isTrialPopEnable = false;
    ResultState State = ResultState.None;

    Clock clock;

    /// <summary>
    /// Reassigned in Start; calling it schedules BeforeEnd through TimeManager instead of running
    /// it at once.
    /// </summary>
    public static Action next;
    public static bool isUnlockNext;


    /// <summary>
    /// Logo start position captured once so FlowUp can reset it; the tween is relative, so without
    /// the reset each result would push the logo another 30 units higher.
    /// </summary>
    Vector3 srcPos;
    void Start()
    {
        srcPos = logo.transform.position;
        clock = new Clock();
        // The AccountInfo event is the entry point of the result flow through SetResultInfo.
        EventManager.RegisterEvent(EventKey.AccountInfo, SetResultInfo, false);
        isTutorial = false;
        next = () =>
        {
            TimeManager.AddTimeBack(BeforeEnd, 0f, 1f, 1);
        };

        trialControl = CarTrialControl.instance;
    }
    /// <summary>
    /// The checks run in priority order and each early return skips the rest, so a pending trial
    /// popup defers the tutorial jump and the settlement buttons to a later call.
    /// </summary>
    void BeforeEnd(object[] args)
    {
        if (isTrialPopEnable)
        {
            isTrialPopEnable = false;
            trialControl.Popup();
            return;
        }
        if (isTutorial)
        {
            ContinueTutorial();
            return;
        }
        // Any settlement other than the success panel counts as a failure here.
        bool isFailGuide = curSettle != success;
        bool isPopQuick = false;
        if (isFailGuide)
        {
#region no destroy
            if (failGuide == null)//用fail对象缓存
            {
                failGuide = UIManager.GetUI<UIFailGuide>().gameObject;
            }
#endregion
            
            WindowPop.instance.PopIn(failGuide);
            isPopQuick = true;
        }
        // MPControl is started here only when no fail guide opened; otherwise the guide's Close or
        // its jump path takes over.
        if (!isPopQuick)
        {
            MPControl.instance.Begin();
        }
        curSettle.SetBtnsVisible(true);
    }

    #region 新地图解锁台阶
    void BackAfterStory()
    {
        RaceLevel.instance.Unlock();
        UIManager.GetUI<UIChapters>().UnlockAndSelectNext();
        UIChange.instance.LoadAys(BackToChapters);
    }
    
    /// <summary>
    /// GKType.none from SelectNextLevel means there is no next level, so the flow falls back to the
    /// chapters screen instead of starting a game.
    /// </summary>
    void NextLevelAfterStory()
    {
        RaceLevel.instance.Unlock();
        GKType res = UIManager.GetUI<UIChapters>().SelectNextLevel();
        if (res != GKType.none)
        {
            UIManager.GetUI<UIReady>().Game();
        }
        else
        {
            UIChange.instance.LoadAys(BackToChapters);
        }
    }

    void BackToChapters()
    {
        Camera3DSwitch.instance.ForUI();
        SceneManager.LevelScene();
        UIChange.instance.JumpTo("Chapters");
    }

    bool isGameAfterStory = false;
    #endregion

    /// <summary>
    /// When UILevelDetail.isRace is false, the event ends a story step rather than a race.
    /// isGameAfterStory, set by GameAfterStory, then picks the next-level path once and is cleared.
    /// </summary>
    void SetResultInfo(object[] pArgs)
    {
        if (raceL == null)
        {
            raceL = RaceLevel.instance;
        }
        if (UILevelDetail.isRace == false)
        {
            if (isGameAfterStory == true)//判断新地图解锁后台阶按钮的操作
            {
                isGameAfterStory = false;
                NextLevelAfterStory();
            }
            else
            {
                BackAfterStory();
            }
            return;
        }
        UIManager.GetUI<UIGame>().TimerPause(true);

        // The event is expected to carry a RewardInfo as its first argument.
        var info = pArgs[0] as RewardInfo;

        UIChange.DirectShow("Game", false);
        bool isPass = info.RewardLevel != GKRewardLevel.notPass;
        // Reset for every result; it becomes true only when a pass actually updated cups and the
        // chapter view unlocked the next level.
        isUnlockNext = false;
        if (isPass)
        {
            bool isUpdated = RaceLevel.instance.RefreshCupsAndUnlockGoods(info.RewardLevel);
            if (isUpdated)
            {
                isUnlockNext = raceL.uiChapter.UnlockAndSelectNext();
            }
        }
        else
        {
            // On failure the trial control decides whether BeforeEnd should show the trial-car
            // popup first.
            isTrialPopEnable = trialControl.OnFail(raceL.id);
        }
        Pass(isPass, info);
    }
    /// <summary> 关卡结束时，显示结算界面 </summary>
    public void Pass(bool value, RewardInfo info)
    {
        if (!isCached)
        {
            isCached = true;
            openChest.Init();
            success = UIManager.GetUI<UISettleSuccess>();
            fail = UIManager.GetUI<UISettleFail>();
        }
        isPassed = value;
        NPCManager.Pause(true, false);
        data = value ? win : lose;
        curSettle = value ? success : fail;
        curSettle.Own(ref info);
        // Setting LogoBegin makes the next Update start the logo sequence; Pass itself shows
        // nothing.
        State = ResultState.LogoBegin;
    }

    /// <summary>
    /// After a 1-second delay, the logo moves up 30 units relative to its reset position over
    /// flowTime with a cubic ease-in. On completion it enters LogoEnd, which holds the logo for
    /// data.time before hiding it.
    /// </summary>
    private void FlowUp()
    {
        logo.transform.position = srcPos;
        HOTween.To(logo.transform, flowTime, new TweenParms()
        .NewProp("localPosition", Vector3.up * 30, true)
        .Ease(EaseType.EaseInCubic)
        .Delay(1)
        .OnComplete(() =>
        {
            State = ResultState.LogoEnd;
        }));
    }

    void Update()
    {
        UpdateState();
    }

    private void UpdateState()
    {
        switch (State)
        {
            case ResultState.None:
                break;
            case ResultState.LogoBegin:
                mask.SetActive(true);
                logo.spriteName = data.picName;
                logo.MakePixelPerfect();
                if (data.particle != null)
                {
                    data.particle.Play();
                }
                ShowLogo(true);
                FlowUp();
                State = ResultState.Waiting;
                break;
            case ResultState.LogoEnd:
                // The logo stays visible until the clock reports that data.time has elapsed, then
                // the settlement panel is shown on the next frame.
                if (clock.isDone(ref data.time))
                {
                    ShowLogo(false);
                    State = ResultState.SettlementBegin;
                }
                break;
            case ResultState.SettlementBegin:
                curSettle.Show();
                State = ResultState.Waiting;
                break;
            // Reached only through SettleFinished; it tears down the mask, the panel and
            // MPControl, and returns to idle.
            case ResultState.SettlementEnd:
                mask.SetActive(false);
                curSettle.Hide();
                MPControl.instance.Reset();
                State = ResultState.None;
                break;
        }
    }

    private void ShowLogo(bool value)
    {
        logo.gameObject.SetActive(value);
    }

    /// <summary>
    /// Ends the settlement (torn down on the next Update), leaves the race and restarts the
    /// background music.
    /// </summary>
    public void Finish()
    {
        SettleFinished();
        UIChange.instance.LeaveRace();
        PlayBgMusic();
    }

    public void SettleFinished()
    {
        State = ResultState.SettlementEnd;
    }

    public void PlayBgMusic()
    {
        AudioManager.Instance.StopAll();
        AudioManager.Instance.PlayAudio(Config.BgMusic);
    }

    public void ToReady(UISettlement settle)
    {
        Finish();
        UIChange.DirectShow("Ready", true);
    }
    
    UIRevive revive;
    /// <summary>
    /// The hide handler is attached only when the revive panel is first fetched, so repeated calls
    /// do not stack handlers.
    /// </summary>
    public void ShowRevive(string reason, int price)
    {
        if (revive == null)
        {
            revive = UIManager.GetUI<UIRevive>();
            revive.hide += () =>
            {
                SetReviveVisible(false);
            };
        }
        revive.Preset(reason, price);
        SetReviveVisible(true);
    }
    private void SetReviveVisible(bool value)
    {
        WindowPop.instance.ShowMask(value, revive.gameObject);
        if(value)
        {
            revive.Show();
        }
        else
        {
            revive.Hide();
        }
    }

    private bool isTutorial;
    private string uiName;
    /// <summary>
    /// Only records the target; the jump happens when BeforeEnd runs ContinueTutorial after an
    /// async load.
    /// </summary>
    public void JumpToUIWhileTutorial(string name)
    {
        isTutorial = true;
        uiName = name;
    }

    private void ContinueTutorial()
    {
        if (isTutorial)
        {
            isTutorial = false;
            UIChange.instance.LoadAys(() =>
            {
                Finish();
                UIChange.instance.JumpTo(uiName);
                MPControl.instance.Reset();
            });
        }
    }

    public void BeginTrial(TrialPopupData data)
    {
    }

    public void ShowSalePopup(SalePopupData data)
    {
        UISalePopup popup = UIManager.GetUI<UISalePopup>();
        int price;
        popup.CheckCarPack(data, out price);
        popup.SetContent();
        WindowPop.instance.PopIn(popup.gameObject);
    }

    /// <summary>
    /// Arms the flag that SetResultInfo reads on the next non-race event, and sets the CG car to
    /// the currently selected car.
    /// </summary>
    public void GameAfterStory()
    {
        isGameAfterStory = true;
        int seq = Save.GetCarData().selected;
        UIManager.GetUI<UIReady>().SetCgCar(seq);
    }
}
