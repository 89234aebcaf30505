/*
 * Singleton that holds the level being raced, which Record copies from the detail panel, and
 * applies the race result afterwards. RefreshCupsAndUnlockGoods upgrades the stored cup and
 * records a gold cup in ChapterSave. On a first pass it also removes the girl-unlock marker,
 * grants the level's unlocks through Unlock and, for the configured level, activates the first
 * Destron level. Record must run first, because the refresh reads playedLevel and id.
 */
using System;

public class RaceLevel
{
    private static RaceLevel mInstance = new RaceLevel();
    public static RaceLevel instance { get { return mInstance; } }

    

    public string raceImg;

    public string goal;

    public string suggestSpeed;

    public string seq;

    public int id;

    public int chapter;
    
    public UILevel playedLevel;

    public UIChapters uiChapter;

    private RaceLevel() 
    {
        // uiChapter is always null here, so the lookup runs once, when the singleton is first
        // built.
        if (uiChapter == null)
        {
            uiChapter = UIManager.GetUI<UIChapters>();
        }
    }

    public void Record(UILevelDetail detail, UILevel level,int view)
    {
        raceImg = detail.raceLabel.text;
        goal = detail.introLabel.text;
        suggestSpeed = detail.suggestSpeedLabel.text;
        seq = level.seq;
        id = level.id;
        playedLevel = level;
        chapter = view;
    }


    //首次解锁出一些功能:多种类车辆，妮娜，电影，更多关卡
    public bool RefreshCupsAndUnlockGoods(GKRewardLevel cup)
    {
        //本关卡放回TRUE
        bool isFirst = playedLevel.ownCup == GKRewardLevel.notPass && true;

        // isFirst was read before Passed changes ownCup. The cup is replaced only when its enum
        // value is greater than the owned one, so a worse result keeps the better cup.
        if (playedLevel.ownCup < cup)
        {
            if (cup == GKRewardLevel.gold)
            {
                ChapterSave save = Save.GetChapterData();
                // RecordGoldenCup ignores a level that already holds gold, so a repeat gold raises
                // no gainOneCup.
                save.RecordGoldenCup(chapter, playedLevel.index);
            }
            playedLevel.Passed(cup);
        }

        if (isFirst)
        {
            var unlock  = playedLevel.transform.FindChild("UnlockGirl(Clone)");
            
            if(unlock)
            {
                //告知女车出现开关已被触发，可以播放出来闪出的特效
                UnlockGirlDispose.IsShowTip = true;
                //告知UILevel当前关卡Id,以便将来生成女车时候，能够从UILevel的属性找到判断数据
                UnlockGirlDispose.CurrentLevId = playedLevel.id;
                
                UnityEngine.Object.Destroy(unlock.gameObject);
            }

                //出现一辆变形车辆时，并且女车同时出现;女车和卡车在关键关卡解锁
                 Unlock();

                 if(Config.DestronUnlockLevel == id)
                 {
                     FactionType t = FactionType.Destron;

                     UINotify.Show(LanguageManager.Instance.GetText("已解锁狂派剧情!"));

                     // GetLevel is 1-based, so the id below is the first level of Destron's first
                     // chapter.
                     Faction f = LevelLoader.instance.Get(t);
                     
                     //化繁为简:假如每个阵营关卡必须从第二章某个关卡开始的话
                     //第一章1:4个关卡;表格id是从14开始
                     var levelId = f.chapters[0].GetLevel(1);
                     //        假如表格关卡ID=15,本次通过7，那么实际关卡ID=2，索引=1，

                     GKManager.SetGKActive(levelId);
                 }
        }

        return isFirst;
    }

    //解锁车车;女车等
    public void Unlock()
    {
        Level row = CsvTable<Level>.GetRow(id);

        if (row == null)
        {
            ToolLog.LogError(LogUser.All, "获取关卡信息失败: ", id);
            return;
        }

        int[] cars = row.UnlockCars;
        
        // Each list counts only when its first element is nonzero; in that case every id in it is
        // unlocked.
        if (cars[0] != 0)
        {
            var save = Save.GetCarData();
            for (int i = 0; i < cars.Length; i++)
            {
                save.unlock.Now(cars[i]);
            }
        }

        int[] girls = row.UnlockGirls;
        if (girls[0] != 0)
        {
            var save = Save.GetGirlData();
            for (int i = 0; i < girls.Length; i++)
            {
                save.unlock.Now(girls[i]);
            }
        }

        int[] funcs = row.UnlockFuncs;
        if (funcs[0] != 0)
        {
            for (int i = 0; i < funcs.Length; i++)
            {
                FuncLockControl.instance.Unlock(funcs[i]);
            }
        }
    }
}
