using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Stories and their CG scenes (JOBS.md A2, G4, C1): the opening race's story 1 in level 1001, the level's
/// CG objects, the skip button, and the race start after the CG objects load.
/// </summary>
public class StoryTests
{
    static void PressStartTwice()
    {
        Boot.PressStart();
    }

    /// <summary>A fresh start, the title's button pressed twice: the opening race, up to its story.</summary>
    static StoryObject EnterTheOpeningStory()
    {
        Boot.Start();
        PressStartTwice();
        Assert.True(Boot.RunUntil(() => StoryManager.GetStoryObject(1).InEnter));
        return StoryManager.GetStoryObject(1);
    }

    /// <summary>Plays on a copy of the game's data with, in each named file, a piece replaced (file, piece,
    /// replacement, ...): the starts inside read the copy.</summary>
    static void OnChangedData(Action play, params string[] changes)
    {
        string dir = Boot.CopyData();
        for (int i = 0; i < changes.Length; i += 3)
        {
            string file = Path.Combine(dir, "StreamingAssets", changes[i]);
            string text = File.ReadAllText(file);
            int at = text.IndexOf(changes[i + 1]);
            Assert.True(at >= 0, changes[i + 1]);
            File.WriteAllText(file, text.Substring(0, at) + changes[i + 2] + text.Substring(at + changes[i + 1].Length));
        }
        try
        {
            play();
        }
        finally
        {
            Boot.DropData(dir);
        }
    }

    static bool Near(Vector3 a, Vector3 b)
    {
        return Vector3.Distance(a, b) < 0.01f;
    }

    static bool AskShown()
    {
        return DialogueManager.Instance.CurAsk != null && DialogueManager.Instance.CurAsk.DialogueObj != null;
    }

    [Fact]
    public void OpeningStoryRunsItsCgTalkAndAskToTheEnd()
    {
        NewProcess.Run(typeof(StoryTests), nameof(OpeningStoryToItsEnd));
        NewProcess.Run(typeof(StoryTests), nameof(ChosenStoryClosesInStorySave));
    }

    static void OpeningStoryToItsEnd()
    {
        StoryObject story = EnterTheOpeningStory();
        Transform camera = Camera.main.transform;

        // fade in from black, then the camera at its CG point, the rival moved to the end of its run
        UITexture fade = FadeManager.m_Fade.GetComponent<UITexture>();
        Assert.True(Boot.RunUntil(() => FadeManager.m_Fade.activeSelf));
        Assert.True(fade.color.a > 0.5f);
        Assert.True(Boot.RunUntil(() => Near(camera.position, CgPoint.GetPoint("CG_Camera").position)));
        Assert.Equal(0f, fade.color.a);
        Assert.True(Boot.RunUntil(() => Near(CGManager.GetCGTransform("enemy").position, CgPoint.GetPoint("CG_EnemyRun").position)));

        // the camera shakes and comes back to rest
        CgCameraShake shake = null;
        Assert.True(Boot.RunUntil(() => (shake = camera.GetComponent<CgCameraShake>()) != null && shake.enabled));
        Assert.True(Boot.RunUntil(() => !shake.enabled));
        Assert.True(Near(camera.position, CgPoint.GetPoint("CG_Camera").position));

        // the talk read to its end, then the ask: the first answer hands on to the garage tutorial
        Assert.True(Boot.ReadUntil(AskShown, 30f));
        Assert.Equal("好啊，带我看看", UIManager.GetUI<AskUI>().AskBtn[0].GetComponentInChildren<UILabel>().text);
        Engine.Step(); // shown: its buttons are wired in its Start
        Boot.Tap(UIManager.GetUI<AskUI>().AskBtn[0]);
        Assert.True(Boot.RunUntil(() => !story.InEnter));

        // the rival deleted, the screen faded back, the skip button gone; story 1 is not saved (the level
        // ends on it, so a replay plays it again), the story its answer chose is saved as active
        Assert.Null(CGManager.GetCGObject("enemy"));
        Assert.False(FadeManager.m_Fade.activeSelf);
        Assert.False(CgDispose.SkipBtn.activeSelf);
        Assert.False(Save.GetStoryData().GetStoryActive(1));
        Assert.True(Save.GetStoryData().GetStoryActive(2));

        // the opening level ends on its story, and the next level loads
        Assert.True(Boot.RunUntil(() => GKManager.CurGKId() == 1002));
        Assert.Empty(Engine.Exceptions);
    }

    static void ChosenStoryClosesInStorySave()
    {
        // the hub shows: the saved story, bound to it, enters
        Boot.Start(false);
        PressStartTwice();
        StoryObject story = StoryManager.GetStoryObject(2);
        Assert.True(Boot.RunUntil(() => story.InEnter));

        // its talk read, it points at the Play button; the tap on it ends the story
        UIButton play = UIManager.GetUI<UIMain>().transform.Find("Bottom/Play").GetComponent<UIButton>();
        Assert.True(Boot.ReadUntil(() => Tutorial.instance.aHint.widget == play.GetComponent<UIWidget>(), 30f));
        Boot.Tap(play);
        Assert.True(Boot.RunUntil(() => !story.InEnter));
        Assert.True(Save.GetStoryData().GetStoryClose(2));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void CgObjectsLoadBeforeTheRaceAndSkippingTheCgEndsTheStory()
    {
        NewProcess.Run(typeof(StoryTests), nameof(SkipTheOpeningCg));
    }

    static void SkipTheOpeningCg()
    {
        StoryObject story = EnterTheOpeningStory();

        // level 1001's CG objects stand at their birth points, and the player is loaded behind them
        Assert.True(Near(CGManager.GetCGTransform("hero").position, CgPoint.GetPoint("CG_Hero").position));
        Assert.True(Near(CGManager.GetCGTransform("enemy").position, CgPoint.GetPoint("CG_Enemy").position));
        Assert.NotNull(PlayerManager.GetPlayer().CarModel);

        // skipped during the first talk: the story ends with its dialogue, fade and shake
        Assert.True(Boot.RunUntil(() => DialogueManager.Instance.CurDialogueList.Count > 0));
        Boot.Tap(CgDispose.SkipBtn.GetComponent<UIButton>());
        Assert.False(story.InEnter);
        Assert.Empty(DialogueManager.Instance.CurDialogueList);
        Assert.False(FadeManager.m_Fade.activeSelf);
        Assert.False(CgDispose.SkipBtn.activeSelf);

        // the level ends; level 1002 has no CG objects, and its race starts all the same
        Assert.True(Boot.RunUntil(() => GKManager.CurGKId() == 1002 && UIManager.GetUI<UIGame>().GetComponent<UIWidget>().alpha == 1));
        Assert.Null(CGManager.GetCGObject("hero"));
        Assert.False(GKManager.GKInPause());
        Assert.Empty(Engine.Exceptions);
    }

    // a rival coming near, or a countdown ending, in the moment between the story's last action and its end
    // finds no action left, and the story ends all the same
    [Fact]
    public void NoticesBetweenTheLastActionAndTheStoryEndAreLetBe()
    {
        NewProcess.Run(typeof(StoryTests), nameof(NoticesAsTheStoryEnds));
    }

    static void NoticesAsTheStoryEnds()
    {
        StoryObject story = EnterTheOpeningStory();
        Assert.True(Boot.ReadUntil(AskShown, 30f));
        Engine.Step();
        Boot.Tap(UIManager.GetUI<AskUI>().AskBtn[0]);

        // its last action hides the skip button; the story ends a moment later
        Assert.True(Boot.RunUntil(() => !CgDispose.SkipBtn.activeSelf));
        Assert.True(story.InEnter);
        StoryManager.NoticeNearNpc(1);
        GKManager.EndCountDown();
        Assert.True(Boot.RunUntil(() => !story.InEnter));
        Assert.Empty(Engine.Exceptions);
    }

    // a CG object whose effect names more than its three parts (effect, bone level, hidden) loads with its
    // effect on that bone, and the story starts
    [Fact]
    public void CgObjectEffectWithMorePartsLoads()
    {
        NewProcess.Run(typeof(StoryTests), nameof(CgEffectWithMoreParts));
    }

    static void CgEffectWithMoreParts()
    {
        OnChangedData(() =>
        {
            EnterTheOpeningStory();
            Transform bone = CGManager.GetCGTransform("hero").GetChild(0);
            Assert.Contains(bone.GetComponentsInChildren<Transform>(true), t => t.name.StartsWith("Fx_Story"));
            Assert.Empty(Engine.Exceptions);
        }, "Task/1001.xml", "<birthPoint>CG_Hero</birthPoint>", "<birthPoint>CG_Hero</birthPoint><cgObjFx>1301,1,0,0</cgObjFx>");
    }

    // the narration in the short frame shows its lines and goes on by taps to the ask
    [Fact]
    public void ShortNarrationShowsItsLines()
    {
        NewProcess.Run(typeof(StoryTests), nameof(ShortNarration));
    }

    static void ShortNarration()
    {
        OnChangedData(() =>
        {
            EnterTheOpeningStory();
            Assert.True(Boot.RunUntil(() => UIManager.GetUI<UICarIntro>().GetComponent<AsideUI>() != null
                && UIManager.GetUI<UICarIntro>().transform.Find("Value").GetComponent<UILabel>().text == "深夜的城市，街道上空无一人……"));
            Assert.True(Boot.ReadUntil(AskShown, 30f));
            Assert.Empty(Engine.Exceptions);
        }, "Story/Story_1.xml", "<style>1</style>", "<style>2</style>");
    }

    // an ask with its one speaker on the right shows that portrait alone
    [Fact]
    public void AskWithItsSpeakerOnTheRightHidesTheLeftPortrait()
    {
        NewProcess.Run(typeof(StoryTests), nameof(AskOnTheRight));
    }

    static void AskOnTheRight()
    {
        OnChangedData(() =>
        {
            EnterTheOpeningStory();
            Assert.True(Boot.ReadUntil(AskShown, 30f));
            Assert.False(DialogueManager.Instance.HeadDict[PhotoPos.Left].HeadTrans.gameObject.activeSelf);
            Assert.True(DialogueManager.Instance.HeadDict[PhotoPos.Right].HeadTrans.gameObject.activeSelf);
            Assert.Empty(Engine.Exceptions);
        }, "Story/Story_1.xml", "<headPoint>0</headPoint>\n    <style>", "<headPoint>1</headPoint>\n    <style>");
    }
}
