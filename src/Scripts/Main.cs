/*
 * Drives startup and the top-level lifecycle of the game scene. Start shows the loading UI and
 * starts MainAsset loading, which calls back into StartGame (config and managers), then
 * FinishManagerInit (UI loading), and finally FinisLoadUI, which starts music and hides the
 * loading screen. A remote check started through PostInfo stores its outcome in the static
 * CheckResult and ErrShow, and Update shows ErrShow in an error panel while ShowError is raised
 * and Config.canShowErr allows it. Puase and OnApplicationPause handle in-game pausing, and
 * OnApplicationQuit saves progress.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class Main : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start; StartGame writes m_HasEnterGame through it, so StartGame must not run
    /// before Start.
    /// </summary>
    public static Main Instance;

    // 这个标志是用于在程序暂停的时候区别用户在
    // 主界面的系统级暂停和在游戏界面的游戏暂停
    bool m_HasEnterGame = false;

    public List<string> uiLst = new List<string>();


    ///添加验证功能b
    private string url = "http://api.verify.example/mini_game/verify/time";
    UIRoot uiRoot;
    UILabel TipLab;
    /// <summary>
    /// Raised by _Post on a zero reply or a network error and cleared by ShowErrorLabel after each
    /// display, so Update refreshes the label once per raise.
    /// </summary>
    bool ShowError = false;

    private string m_Path_err = "BuffIcon/ErrPanel";
    public static string APK_Key = "<APK_KEY_PLACEHOLDER>";
    public static string APK_Key1 = "<APK_KEY1_PLACEHOLDER>";
    public static string APK_Key2 = "<APK_KEY2_PLACEHOLDER>";

    /// <summary>
    /// Holds "-1" until _Post finishes, then holds either the reply text or the WWW error text.
    /// </summary>
    public static string CheckResult = "-1";
    public static string ErrShow = string.Empty;
    // Use this for initialization
    void Start()
    {
        Instance = this;
        Config.canShowErr = false;
        // The key from Pay.GetApkKey is compared against all three stored keys; if none matches,
        // quitting is requested, and the rest of Start still runs this frame.
        if (!(APK_Key.Equals(Pay.GetApkKey()) || APK_Key1.Equals(Pay.GetApkKey()) || APK_Key2.Equals(Pay.GetApkKey())))
        {
            _quit();
        }
        Screen.sleepTimeout = SleepTimeout.NeverSleep;        
        UIManager.Instance.Init();
        UIGlobal.AdaptiveUI();

        // The loading UI is shown before asset loading begins because FinisLoadUI hides it at the
        // end of the chain.
        UIManager.Instance.DoLoadUI("UI/UILoading", false);
        UIManager.GetUI<UILoading>().Show();

        // Starts the asynchronous chain that leads through StartGame and FinishManagerInit to
        // FinisLoadUI.
        MainAsset.LoadMainAsset();

        // NPC spawning is polled after 1 second and then every 3 seconds.
        InvokeRepeating("UpdateNpcBirh", 1, 3);

        
        Config.canTransform = true;
    }

    /// <summary>
    /// 开启远程链接
    /// </summary>
    public void PostInfo()
    {
        // Polls every 3 seconds until Config.canShowErr is true, and only then sends the request.
        if (!Config.canShowErr)
        {
            Invoke("PostInfo", 3f);
            return;
        }
        StartCoroutine(_Post());
    }
    IEnumerator _Post()
    {
        WWWForm form = new WWWForm();
        form.AddField("package_name", "mobi.torrilix.ttbc3d");
        form.AddField("version", "0.6.5");
        // Posts the package name and version as form fields and waits for the reply.
        WWW getData = new WWW(url, form);
        yield return getData;
        if (getData.error == null)
        {
            CheckResult = getData.text;

            // A reply of exactly "0" sets an expiry message and quits after 3 seconds; any other
            // successful reply clears the message.
            if (CheckResult == "0")
            {
                ShowError = true;
                ErrShow = "试用版本，已到期！";
                Invoke("_quit", 3f);
            }
            else
                {
                ShowError = false;
                ErrShow = string.Empty;
            }
            Debug.Log("_Post = " + getData.text);
        }
        else
        {
            // On a network error the error text replaces CheckResult and a connection message is
            // queued; the application keeps running.
            CheckResult = getData.error;
            ShowError = true;
            ErrShow = "网络连接错误！";
        }

    }
    void ShowErrorLabel()
    {
        // The panel is created at most once, under uiRoot, with its ErrorLab label hidden; later
        // calls reuse TipLab.
        if (TipLab == null && uiRoot != null)
        {
            GameObject HP = Instantiate(Resources.Load(m_Path_err)) as GameObject;
            HP.transform.parent = uiRoot.transform;
            HP.transform.localPosition = Vector3.zero;
            HP.transform.localScale = Vector3.one;
            TipLab = HP.transform.FindChild("ErrorLab").GetComponent<UILabel>();
            TipLab.gameObject.SetActive(false);
        }
        if (TipLab != null)
        {
            // An empty ErrShow hides the label, so a cleared message disappears at the next
            // display.
            if (!string.IsNullOrEmpty(ErrShow))
            {
                TipLab.text = ErrShow;
                TipLab.gameObject.SetActive(true);
            }
            else
            {
                TipLab.gameObject.SetActive(false);
            }
        }
        ShowError = false;
    }
    void _quit()
    {
        Application.Quit();
    }
    // Update is called once per frame
    void Update()
    {
        // Saved data is cleared on every frame that F1 is held.
        if (Input.GetKey(KeyCode.F1))
        {
            Save.ClearData();
        }
        if (ShowError && Config.canShowErr)
        {
            ShowErrorLabel();
        }
    }

    void OnApplicationQuit()
    {
        // 保存游戏进度
        Save.SaveData();

        // Forwards to Manager after progress has been saved.
        Manager.OnApplicationQuit();
    }

    void OnApplicationPause()
    {
        // Only StartGame sets m_HasEnterGame, so pausing the app during loading opens no pause
        // menu.
        if (m_HasEnterGame)
        {
            UIGame ig = UIManager.GetUI<UIGame>();
            if (ig.InShowing())
                ig.ShowPauseMenu();
        }
    }

    void UpdateNpcBirh()
    {
        NPCBirthMgr.UpdateNpcBirth();
    }

    /// <summary>
    /// Called by MainAsset after both load batches finish.
    /// </summary>
    public static void StartGame()
    {
        EventManager.TriggerEvent(EventKey.LoadAsset, false, LoadAssetType.MainAsset);

        // Logo 动画展示开始后初始化config文件, 一定要先加载CSV的文件
        Config.Init();

        // Manager.Init calls FinishManagerInit near its end, which starts loading all UI.
        Manager.Init();

        Instance.m_HasEnterGame = true;
    }

    public static void FinishManagerInit()
    {
        UIManager.Instance.StartLoadAllUI();
    }

    /// <summary>
    /// Last startup step, reached once all UI has loaded: it adds the Test component to the main
    /// camera, restarts audio with the configured background id and hides the loading screen.
    /// </summary>
    public static void FinisLoadUI()
    {
        MainDispose.AddTestScript();
        AudioManager.Instance.StopAll();
        AudioManager.Instance.PlayAudio(Config.BgMusic);
        UIManager.GetUI<UILoading>().Hide();

        EventManager.TriggerEvent(EventKey.LoadAsset, false, LoadAssetType.MainAsset);
    }

    /// <summary>
    /// 游戏中是否暂停
    /// </summary>
    /// <param name="pIsPuase"></param>
    public static void Puase(bool pIsPuase)
    {
        // A time scale of 0 freezes time-driven updates; the player and NPC managers are told
        // separately.
        Time.timeScale = pIsPuase?0:1;
        PlayerManager.Puase(pIsPuase);
        NPCManager.Pause(pIsPuase, false);
        GameObject AcceLeration = AudioManager.Instance.Accelerator;
        // With no accelerator object, or one without AudioObj, the method returns before the
        // sources in AudioList are paused or resumed.
        if (!AcceLeration) return;
        AudioObj audio = AcceLeration.GetComponent<AudioObj>();
        if (!audio) return;
        if (pIsPuase)
            audio.PauseAudio();
        else
            audio.PlayAudio();
        foreach (AudioInfo info in AudioManager.Instance.AudioList)
        {
            if (pIsPuase)
                info.audioSource.audio.Pause();
            else
                info.audioSource.audio.Play();
        }
    }
}
