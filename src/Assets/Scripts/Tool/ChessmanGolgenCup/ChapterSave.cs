/*
 * Tracks which levels in each chapter have earned a gold cup, keyed by chapter index as a string.
 * Init creates one ChapterStatus per chapter of the Autobots faction from LevelLoader.
 * RecordGoldenCup adds a level to its chapter and raises gainOneCup only for a level not yet
 * recorded, and GetGoldenCupsIn reads a chapter's count.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChapterStatus
{
    public List<int> cupLevels;//锁定金杯的id         

    public int finishedCups { get { return cupLevels.Count; } }

    public int max;

    public bool Record(int levelIndex)
    {
        // Record adds the level only if it is absent, so a repeat gold on the same level returns
        // false and leaves the count unchanged.
        int exist = cupLevels.FindIndex(one => one == levelIndex);
        bool isExist = exist >= 0;
        bool isSuccess = false;
        if (!isExist)
        {
            isSuccess = true;
            cupLevels.Add(levelIndex);
        }

        return isSuccess;
    }
}

public class ChapterSave : SaveBase
{
    public Dictionary<string, ChapterStatus> gcupStatus;

    private string key;

    public int playingChapter;
    public int playingLevel;

    private int tempChapter = -1;

    public event System.Action<int> gainOneCup;

    public override void Init()
    {
        base.Init();

        var loader = LevelLoader.instance;
        var f = loader.Get(FactionType.Autobots);
        int row = f.chapterCount;

        gcupStatus = new Dictionary<string, ChapterStatus>(row);
        for (int i = 0; i < row; i++)
        {
            var data = new ChapterStatus();
            data.cupLevels = new List<int>();
            gcupStatus.Add(i.ToString(), data); //需要加入所有的操作        
        }
    }

    //记录金杯
    public bool RecordGoldenCup(int chapterIndex, int levelIndex)
    {
        // key is cached for the last chapter used, and tempChapter starts at -1, so the first call
        // always builds it; a chapter with no entry makes the lookup throw KeyNotFoundException.
        if (tempChapter != chapterIndex)
        {
            tempChapter = chapterIndex;
            key = chapterIndex.ToString();
        }

        bool isGainOneCup = gcupStatus[key].Record(levelIndex);
        if(isGainOneCup && gainOneCup != null)
            gainOneCup(tempChapter);
        return isGainOneCup;
    }

    //查找金杯
    public int GetGoldenCupsIn(int chapterIndex)
    {
        return gcupStatus[chapterIndex.ToString()].finishedCups;
    }
}
