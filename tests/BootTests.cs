using UnityEngine;
using Xunit;

public class BootTests
{
    [Fact]
    public void BootShowsTheTitleAndItsStartButtonEntersTheGame()
    {
        NewProcess.Run(typeof(BootTests), nameof(FreshSaveStartsTheOpeningRace));
        NewProcess.Run(typeof(BootTests), nameof(LaterStartsShowTheHub));
    }

    static void FreshSaveStartsTheOpeningRace()
    {
        Boot.Start();
        Assert.True(UIManager.GetUI<UIStart>().InShowing());
        Assert.False(UIManager.GetUI<UILoading>().InShowing());
        Assert.True(Save.GetGKData().firstEnter);

        Boot.PressStart();
        Assert.True(Boot.RunUntil(() => GKManager.CurGKId() == 1001 && StoryManager.GetStoryObject(1).InEnter));
        Assert.False(UIManager.GetUI<UIMain>().InShowing());
        Assert.Empty(Engine.Exceptions);

        // the opening race behind, as it leaves the save
        Save.GetGKData().firstEnter = false;
        Save.SaveData();
    }

    static void LaterStartsShowTheHub()
    {
        Boot.Start(false);
        Boot.PressStart();
        Assert.True(Boot.RunUntil(() => UIManager.GetUI<UIMain>().InShowing()));
        Assert.Empty(Engine.Exceptions);
    }
}
