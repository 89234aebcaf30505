using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>Bulletin, customer service and gift codes, settings, the TV remote, saving (H1-H5).</summary>
public class ServiceTests
{
    static string GongGaoFile { get { return Application.persistentDataPath + "/GongGao.xml"; } }

    /// <summary>Boots and goes through the title to the hub, as a player does once past the opening race.</summary>
    static void ToHub(bool freshSave)
    {
        Boot.Start(freshSave);
        Boot.EnterHub();
    }

    static void TapTop(string button)
    {
        Boot.Tap(UIManager.GetUI<UITop>().transform.Find(button));
        Engine.RunSeconds(0.5f);
    }

    static UIBulletin Bulletin { get { return UIManager.GetUI<UIBulletin>(); } }

    // ---- H1 bulletin ----

    [Fact]
    public void BulletinIsShownOncePerVersionAndANewerOneFromTheServerReplacesIt()
    {
        Environment.SetEnvironmentVariable("GAME_HTTP_HOST", null);
        NewProcess.Run(typeof(ServiceTests), nameof(ShippedBulletinIsCopiedAndShown));
        NewProcess.Run(typeof(ServiceTests), nameof(SameVersionIsNotShownAgainButTheTopButtonShowsIt));
        using (BulletinServer server = new BulletinServer("<definitions><id>2</id><title>T</title><content>新的公告</content><fontSize>20</fontSize></definitions>"))
        {
            Environment.SetEnvironmentVariable("GAME_HTTP_HOST", server.Host);
            try
            {
                NewProcess.Run(typeof(ServiceTests), nameof(NewerBulletinReplacesTheOfflineCopy));
            }
            finally
            {
                Environment.SetEnvironmentVariable("GAME_HTTP_HOST", null);
            }
        }
    }

    static void ShippedBulletinIsCopiedAndShown()
    {
        ToHub(true);
        Assert.Contains("<id>1</id>", File.ReadAllText(GongGaoFile));
        // what the sign-in reward's close calls
        BulletinLoader.Instance.Pop();
        Engine.RunSeconds(0.5f);
        Assert.True(Bulletin.InShowing());
        Assert.StartsWith("欢迎来到极速赛车", Bulletin.contentLabel.text);
        Save.SaveData();
        Assert.Empty(Engine.Exceptions);
    }

    static void SameVersionIsNotShownAgainButTheTopButtonShowsIt()
    {
        ToHub(false);
        BulletinLoader.Instance.Pop();
        Engine.RunSeconds(0.5f);
        Assert.False(Bulletin.InShowing());
        TapTop("Main/Btn_GongGao");
        Assert.True(Bulletin.InShowing());
        Assert.StartsWith("欢迎来到极速赛车", Bulletin.contentLabel.text);
    }

    static void NewerBulletinReplacesTheOfflineCopy()
    {
        ToHub(false);
        Assert.Contains("<id>2</id>", File.ReadAllText(GongGaoFile));
        BulletinLoader.Instance.Pop();
        Engine.RunSeconds(0.5f);
        Assert.True(Bulletin.InShowing());
        Assert.Equal("新的公告", Bulletin.contentLabel.text);
    }

    // ---- H2 customer service and gift codes ----

    [Fact]
    public void GiftCodeGrantsItsBagOnceAndUsedOrWrongCodesSaySo()
    {
        NewProcess.Run(typeof(ServiceTests), nameof(RedeemGiftCodes));
    }

    static void RedeemGiftCodes()
    {
        ToHub(true);
        TapTop("Main/Btn_KeFu");
        UIKeFuPopup kefu = UIManager.GetUI<UIKeFuPopup>();
        Assert.True(kefu.InShowing());
        Assert.StartsWith("客服电话", kefu.content.text);

        string code = GiftBagManager.MakeGiveBagKey(101);
        kefu.input.value = code;
        Boot.Tap(kefu.transform.Find("Btn_Get"));
        Engine.RunSeconds(0.5f);
        Assert.True(UIManager.GetUI<UIBagPopup>().InShowing());
        Assert.Contains(101, Save.GetGiftBagData().giftBagList);

        kefu.input.value = code;
        Boot.Tap(kefu.transform.Find("Btn_Get"));
        Engine.RunSeconds(0.5f);
        Assert.Equal("该礼品码已经领取过了", Bulletin.contentLabel.text);

        kefu.input.value = "0" + code.Substring(1, code.Length - 2) + "0";
        Boot.Tap(kefu.transform.Find("Btn_Get"));
        Engine.RunSeconds(0.5f);
        Assert.Equal("礼品码错误，请重新输入", Bulletin.contentLabel.text);
        Assert.Empty(Engine.Exceptions);
    }

    // ---- H3 settings ----

    [Fact]
    public void SettingsChangeSoundHandAndNotificationsAndShowHelpAndAbout()
    {
        NewProcess.Run(typeof(ServiceTests), nameof(ChangeSettings));
        NewProcess.Run(typeof(ServiceTests), nameof(SettingsAreKept));
    }

    static void ChangeSettings()
    {
        ToHub(true);
        TapTop("Right/Settings");
        UISettings ui = UIManager.GetUI<UISettings>();
        Assert.True(ui.InShowing());
        Settings settings = Save.GetSettingsData();

        Boot.Tap(ui.voice);
        Assert.False(settings.isVoiceOn);
        Assert.Equal(0f, AudioListener.volume);
        int hand = settings.operateMode;
        Boot.Tap(ui.hand);
        Assert.NotEqual(hand, settings.operateMode);
        Assert.Equal((OperateMode)settings.operateMode, HandChange.mode);
        Boot.Tap(ui.notify);
        Assert.False(settings.isNotifyOn);

        Boot.Tap(ui.transform.Find("Back/InnerBack/Btn_Help"));
        Engine.RunSeconds(0.5f);
        Assert.StartsWith("左右滑动", Bulletin.contentLabel.text);
        Boot.Tap(ui.transform.Find("Back/InnerBack/Btn_About"));
        Engine.RunSeconds(0.5f);
        Assert.EndsWith("版本：" + CurrentBundleVersion.version, Bulletin.contentLabel.text);

        // the text closed, then the settings
        Boot.Tap(Bulletin.closeBtn);
        Boot.Tap(ui.transform.Find("Close"));
        Assert.True(Boot.RunUntil(() => !ui.InShowing() && !Bulletin.InShowing(), 1));
        Save.SaveData();
        Assert.Empty(Engine.Exceptions);
    }

    static void SettingsAreKept()
    {
        ToHub(false);
        Settings settings = Save.GetSettingsData();
        Assert.False(settings.isVoiceOn);
        Assert.False(settings.isNotifyOn);
    }

    // ---- H4 TV remote ----

    [Fact]
    public void RemoteMovesTheFocusOverEachScreensButtonsAndPressesThem()
    {
        NewProcess.Run(typeof(ServiceTests), nameof(NavigateByRemote));
    }

    static void Press(System.Action press, System.Action release = null)
    {
        press();
        if (release != null) release();
        // a held arrow repeats after 0.6 s
        Engine.RunSeconds(0.7f);
    }

    static void NavigateByRemote()
    {
        Boot.Start();
        Save.GetGKData().firstEnter = false;
        // signed in today: no sign-in popup over the hub
        Save.GetLoginData().lastQuit = DateTime.Now.ToShortDateString();

        // the first OK wakes the focus on the title; then the start button's two presses
        Press(TVController.PressOK);
        Press(TVController.PressOK);
        Assert.True(Boot.RunUntil(() => UIManager.GetUI<UIStart>().btn_Start.gameObject.activeInHierarchy));
        Press(TVController.PressOK);
        Assert.True(Boot.RunUntil(() => UIManager.GetUI<UIMain>().InShowing()));

        // the focus starts on the hub's play button; four rows up is the top bar: service, bulletin, settings
        for (int i = 0; i < 4; i++) Press(TVController.PressUpArrow);
        Press(TVController.PressRightArrow, TVController.ReleaseRightArrow);
        Press(TVController.PressRightArrow, TVController.ReleaseRightArrow);
        Press(TVController.PressOK);
        Assert.True(UIManager.GetUI<UISettings>().InShowing());

        // the settings' rows: sound and help, notifications and about, close
        Press(TVController.PressDownArrow);
        Press(TVController.PressDownArrow);
        Press(TVController.PressOK);
        Assert.False(UIManager.GetUI<UISettings>().InShowing());

        Assert.Empty(Engine.Exceptions);

        // back on the hub, the focus is on play again: it opens the chapters
        Press(TVController.PressOK);
        Assert.True(Boot.RunUntil(() => UIManager.GetUI<UIChapters>().InShowing()));
    }

    // ---- H5 saving ----

    [Fact]
    public void WhatAJobChangesSurvivesANewBootAndClearDataStartsAfresh()
    {
        NewProcess.Run(typeof(ServiceTests), nameof(ChangeAndSave));
        NewProcess.Run(typeof(ServiceTests), nameof(KeptThenCleared));
    }

    static void ChangeAndSave()
    {
        ToHub(true);
        Save.GetPackData().Earn(MoneyType.Coin, 1234);
        Save.GetGiftBagData().giftBagList.Add(7);
        Save.SaveData();
    }

    static void KeptThenCleared()
    {
        ToHub(false);
        Assert.Equal(Config.InitCoin + 1234, Save.GetPackData().CoinCount);
        Assert.Contains(7, Save.GetGiftBagData().giftBagList);
        Assert.False(Save.GetGKData().firstEnter);

        Save.ClearData();
        Assert.Equal(Config.InitCoin, Save.GetPackData().CoinCount);
        Assert.Empty(Save.GetGiftBagData().giftBagList);
        Assert.True(Save.GetGKData().firstEnter);
        Assert.False(File.Exists(GongGaoFile));
    }

    /// <summary>The bulletin server, on this machine.</summary>
    sealed class BulletinServer : IDisposable
    {
        readonly HttpListener m_Listener = new HttpListener();
        readonly Thread m_Thread;

        public string Host { get; private set; }

        public BulletinServer(string xml)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Host = "127.0.0.1:" + port;
            m_Listener.Prefixes.Add("http://" + Host + "/");
            m_Listener.Start();
            m_Thread = new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext c = m_Listener.GetContext();
                        byte[] body = Encoding.UTF8.GetBytes(c.Request.Url.AbsolutePath == "/GongGao.xml" ? xml : "");
                        c.Response.StatusCode = body.Length > 0 ? 200 : 404;
                        c.Response.OutputStream.Write(body, 0, body.Length);
                        c.Response.Close();
                    }
                }
                catch (HttpListenerException)
                {
                }
            });
            m_Thread.IsBackground = true;
            m_Thread.Start();
        }

        public void Dispose()
        {
            m_Listener.Stop();
        }
    }
}
