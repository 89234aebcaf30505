/*
 * Tracks, for each faction, the newest playable chapter and level (both 0-based) and whether the
 * faction is complete. PlayProgress creates one FactionProgress for each faction in
 * LevelLoader.allFactions. Change selects the active one and its chapter data, and it must come
 * before Init, MoveOn and the level queries, which read cur and f.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 阵营进度
/// </summary>
public class FactionProgress
{
    public int curChapter;//开始章节

    public int newLevel;//新开启关卡

    public bool isFinished;

    public void Update(int chapter, int level)
    {
        curChapter = chapter;
        newLevel = level;
    }
}

/// <summary>
/// 进度管理器
/// </summary>
public class PlayProgress
{
    //每个阵营的进度
    public Dictionary<FactionType, FactionProgress> progresses;
    //根据不同阵营来取出当前关卡信息
    private LevelLoader loader;

	private FactionType curFaction;

    public FactionProgress cur;

    private Faction f;

    public PlayProgress(LevelLoader loader)
    {
        this.loader = loader;
        progresses = new Dictionary<FactionType, FactionProgress>();
        for (int i = 0; i < loader.allFactions.Length; i++)
        {        
            progresses.Add(loader.allFactions[i], new FactionProgress());
        }
    }

    public void Change(FactionType type)
    {
        curFaction = type;
        f = loader.Get(type);
        cur = progresses[type];
    }

    public void Init(int chapterIndex, int levelIndex)
    {   
        cur.Update(chapterIndex, levelIndex);
        if (IsLastLevel(chapterIndex, levelIndex))
        {
            cur.isFinished = true;
        }
    }


    //章节数最大章节数  levelCount关卡数 
    public bool IsLastLevel(int chapterIndex,int levelIndex)
    {
        // With 3 chapters and 5 levels in the last one, (2, 4) is the last level and (2, 3) is
        // not; any larger index also counts as last.
        int chapterCount = f.chapterCount;
        int lastChapter = chapterCount-1;

        //最后一章并且最后一关
        bool isLast = chapterIndex >= lastChapter && levelIndex >= f.chapters[lastChapter].levelCount - 1;
        return isLast;
    }
    
    public void MoveOn()
    {
        if (cur.isFinished)
            return;

        cur.newLevel++; //当前关+1

        // With 4 levels in chapter 0, MoveOn from (0, 3) gives (1, 0). Stepping past the final
        // level of the last chapter sets isFinished and leaves curChapter equal to chapterCount.
        if (cur.newLevel >= f.chapters[cur.curChapter].levelCount)
        {
            cur.curChapter++;
            cur.newLevel = 0;

            if (cur.curChapter >= f.chapterCount)
            {
                cur.isFinished = true;
            }
        }
    }

    public bool IsNewestLevel(int chapter, int level)
    {
        return cur.curChapter == chapter && cur.newLevel == level;
    }

    public bool IsNewestLevel(UILevel level)
    {
        return cur.curChapter == level.chapterIndex && cur.newLevel == level.index;
    }

    //获得下一关卡
    public bool GetNextLevel(ref int chapterIndex, ref int levelIndex)
    {
        if (IsLastLevel(chapterIndex, levelIndex))
        {
            return false;
        }
        // Rolls over the same way as MoveOn, but on the caller's indexes, and returns false
        // instead of moving past the last level.
        int levelCount = f.chapters[chapterIndex].levelCount;
        levelIndex = levelIndex + 1;
        if (levelIndex >= levelCount)
        {
            levelIndex = 0;
            chapterIndex = chapterIndex + 1;
        }
        return true;
    }
}
