using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs G4-G5 as a player meets them: the opening race's story (talks, a choice, CG moves, camera, fades,
/// skip) and the hub's tutorial, the story that the opening story's first choice leads to.
/// </summary>
public class StoryJobTests
{
    /// <summary>A fresh save's title, pressed twice: the opening race starts with its story.</summary>
    static StoryObject StartOpeningRace()
    {
        Boot.Start();
        Boot.PressStart();
        Assert.True(Boot.RunUntil(() => GKManager.CurGKId() == 1001 && StoryManager.GetStoryObject(1).InEnter));
        return StoryManager.GetStoryObject(1);
    }

    /// <summary>The ask on screen, once its buttons listen.</summary>
    static AskUI WaitForAsk()
    {
        Assert.True(Boot.ReadUntil(() => DialogueManager.Instance.CurAsk != null && DialogueManager.Instance.CurAsk.DialogueObj));
        Engine.Step();
        return UIManager.GetUI<AskUI>();
    }

    /// <summary>The talk screen shows that line under that speaker's name.</summary>
    static bool Says(string name, string line)
    {
        DialogueUI talk = UIManager.GetUI<DialogueUI>();
        return talk != null && talk.gameObject.activeInHierarchy
            && talk.transform.Find("BackGround/Line").GetComponent<UILabel>().text == line
            && talk.transform.Find("BackGround/Name").GetComponent<UILabel>().text == name;
    }

    // G4: the opening race's story: the camera goes to its CG point, the rival car runs its path, the
    // talks go on by taps, the first choice activates the next story (the tutorial), the rival is removed,
    // the screen fades out and the story ends with the level passed
    [Fact]
    public void OpeningStoryRunsItsTalksChoiceAndCgToItsEnd()
    {
        NewProcess.Run(typeof(StoryJobTests), nameof(PlayOpeningStory));
    }

    static void PlayOpeningStory()
    {
        StoryObject story = StartOpeningRace();
        Engine.Step();
        Assert.True(CgDispose.SkipBtn.activeSelf);
        Assert.True(Boot.ReadUntil(() => Says("警长", "注意！一辆可疑的赛车正在城区飞驰！")));

        AskUI ask = WaitForAsk();
        Assert.Equal(CgPoint.GetPoint("CG_Camera").position, Camera.main.transform.position);
        Assert.Equal(CgPoint.GetPoint("CG_EnemyRun").position, CGManager.GetCGTransform("enemy").position);
        Assert.Equal("好啊，带我看看", ask.AskBtn[0].GetComponentInChildren<UILabel>().text);
        Assert.False(Save.GetStoryData().GetStoryActive(2));
        Boot.Tap(ask.AskBtn[0]);
        Engine.RunSeconds(0.2f);
        Assert.True(Save.GetStoryData().GetStoryActive(2));

        Assert.True(Boot.ReadUntil(() => FadeManager.m_Fade.activeSelf && FadeManager.m_Fade.GetComponent<UITexture>().color.a >= 0.99f));
        Assert.Null(CGManager.GetCGObject("enemy"));
        Assert.NotEqual(CgPoint.GetPoint("CG_Camera").position, Camera.main.transform.position);
        Assert.Empty(Engine.Exceptions);

        // the end passes the story level and hands on to the next level's race
        Assert.True(Boot.ReadUntil(() => !story.InEnter, 5f));
        Assert.Equal(1, Save.GetAchSaveData().FinishLevDict["1001"]);
        Assert.True(GKManager.GetGKObject(1002).active);
        Assert.False(FadeManager.m_Fade.activeSelf);
        Assert.False(CgDispose.SkipBtn.activeSelf);
    }

    // G4: the second choice leads to no story, and the skip button ends the story at once
    [Fact]
    public void OtherChoiceLeadsNowhereAndSkipEndsTheStory()
    {
        NewProcess.Run(typeof(StoryJobTests), nameof(ChooseOtherThenSkip));
    }

    static void ChooseOtherThenSkip()
    {
        StoryObject story = StartOpeningRace();
        AskUI ask = WaitForAsk();
        Boot.Tap(ask.AskBtn[1]);
        Engine.RunSeconds(0.5f);
        Assert.True(story.InEnter);
        Assert.False(Save.GetStoryData().GetStoryActive(2));
        Assert.NotNull(CGManager.GetCGObject("enemy"));
        Assert.Empty(Engine.Exceptions);

        Boot.Tap(CgDispose.SkipBtn.transform);
        Assert.False(story.InEnter);
        Assert.False(CgDispose.SkipBtn.activeSelf);
        Assert.Equal(1, Save.GetAchSaveData().FinishLevDict["1001"]);
        Assert.False(Save.GetStoryData().GetStoryActive(2));
    }

    // G5: the tutorial bound to the hub locks the hub, points at its Play button and goes on when Play is
    // tapped; closed, it stays closed after a restart (StorySave), and the hub shows the sign-in instead
    [Fact]
    public void HubTutorialLocksTheHubUntilItsButtonIsTapped()
    {
        NewProcess.Run(typeof(StoryJobTests), nameof(PlayHubTutorial));
        NewProcess.Run(typeof(StoryJobTests), nameof(TutorialStaysClosed));
    }

    static void PlayHubTutorial()
    {
        Boot.Start();
        StoryManager.ActiveStory(2); // as the opening story's first choice leaves it
        UIMain hub = Boot.EnterHub();
        StoryObject tutorial = StoryManager.GetStoryObject(2);
        Assert.True(tutorial.InEnter);
        Assert.False(UIManager.GetUI<UILogin>().InShowing());
        UIButton store = hub.transform.Find("Bottom/Store").GetComponent<UIButton>();
        UIButton play = hub.transform.Find("Bottom/Play").GetComponent<UIButton>();
        Assert.False(store.isEnabled);
        Assert.False(play.isEnabled);
        Assert.True(Boot.RunUntil(() => Says("莉莉", "这里是车库，可以购买、改装赛车，还能招募领航员。")));

        // the arrow at Play, with the tip beside it
        Assert.True(Boot.ReadUntil(() => Tutorial.instance.aHint.widget.gameObject == play.gameObject));
        Assert.True(Tutorial.instance.aHint.arrow.gameObject.activeSelf);
        UITipMono tip = Tutorial.instance.aHint.GetComponent<UITipMono>();
        Assert.True(tip.TipTrans.gameObject.activeSelf);
        Assert.Equal("点击这里开始比赛", tip.TipLabel.text);
        Assert.True(play.isEnabled);
        Assert.False(store.isEnabled);

        Boot.Tap(store);
        Engine.RunSeconds(1);
        Assert.True(tutorial.InEnter);
        Boot.Tap(play);
        Assert.True(Boot.RunUntil(() => !tutorial.InEnter, 1f));
        Assert.True(Save.GetStoryData().GetStoryClose(2));
        Assert.False(Tutorial.instance.aHint.arrow.gameObject.activeSelf);
        Assert.False(tip.TipTrans.gameObject.activeSelf);
        Assert.True(store.isEnabled);
        Assert.True(play.isEnabled);
        Assert.Empty(Engine.Exceptions);

        Application.Quit();
        Engine.Step();
    }

    static void TutorialStaysClosed()
    {
        Boot.Start(false);
        Boot.EnterHub();
        Assert.Null(StoryManager.GetStoryObject(2));
        Assert.True(UIManager.GetUI<UILogin>().InShowing());
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>A tutorial story bound to the chapter screen, of UI steps (a path, or "@back": the top bar's back).</summary>
    static string ChapterTutorial(params string[] paths)
    {
        string xml = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<definitions>\n  <save>0</save>\n  <lockUI>UIChapters</lockUI>\n";
        foreach (string path in paths)
        {
            xml += "  <action type=\"3\">\n    <path>" + path + "</path>\n    <arrowDir>3</arrowDir>\n    <offset>0,0</offset>\n"
                + "    <clickedOnce>1</clickedOnce>\n    <clickEnable>" + (path == "@back" ? 1 : 0) + "</clickEnable>\n    <msg>" + path + "</msg>\n  </action>\n";
        }
        return xml + "</definitions>\n";
    }

    // G5: two tutorials on the chapter screen point at the top bar's back button: the first, then the second
    // after a step of its own, each at that button
    [Fact]
    public void EachTutorialStepAtTheBackButtonPointsAtIt()
    {
        string dir = Boot.CopyData();
        try
        {
            File.WriteAllText(Path.Combine(dir, "StreamingAssets", "Story", "Story_4.xml"), ChapterTutorial("@back"));
            File.WriteAllText(Path.Combine(dir, "StreamingAssets", "Story", "Story_5.xml"), ChapterTutorial("Bottom/Continue", "@back"));
            File.AppendAllText(Path.Combine(dir, "StreamingAssets", "Csv", "Story.csv"), "4|Story/Story_4.xml|\n5|Story/Story_5.xml|\n");
            NewProcess.Run(typeof(StoryJobTests), nameof(TwoTutorialsAtTheBackButton));
        }
        finally
        {
            Boot.DropData(dir);
        }
    }

    static void TwoTutorialsAtTheBackButton()
    {
        Boot.Start();
        StoryManager.ActiveStory(4);
        StoryManager.ActiveStory(5);
        UIMain hub = Boot.EnterHub();
        Transform back = UIManager.GetUI<UITop>().transform.Find("Normal/Btn_Back");
        ArrowHint hint = Tutorial.instance.aHint;

        GarageTests.Open<UIChapters>(hub, "Bottom/Play");
        Assert.True(StoryManager.GetStoryObject(4).InEnter);
        Assert.Same(back.gameObject, hint.widget.gameObject);
        Boot.Tap(back);
        Assert.True(Boot.RunUntil(() => hub.InShowing() && !StoryManager.GetStoryObject(4).InEnter));
        Engine.RunSeconds(1);

        UIChapters chapters = GarageTests.Open<UIChapters>(hub, "Bottom/Play");
        Assert.True(StoryManager.GetStoryObject(5).InEnter);
        Assert.Same(chapters.transform.Find("Bottom/Continue").gameObject, hint.widget.gameObject);
        Input.PressMouseButton(0);
        Engine.RunSeconds(1);
        Assert.Same(back.gameObject, hint.widget.gameObject);
        Boot.Tap(back);
        Assert.True(Boot.RunUntil(() => hub.InShowing() && !StoryManager.GetStoryObject(5).InEnter));
        Assert.Empty(Engine.Exceptions);
    }
}
