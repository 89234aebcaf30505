/*
 * Builds the faction, chapter and level hierarchy from the Level CSV table and records which
 * levels unlock cars, girls and functions. The singleton's constructor runs Load, then works out
 * the largest level count for each chapter position across factions and lists the faction types.
 * Load walks the rows in enumeration order and starts a new faction or chapter whenever the
 * Faction or Chapter value differs from the previous row.
 */
using System; 
using System.Collections.Generic; 

/// <summary>
/// 陪派
/// </summary>
public class ChapterInfo
{
    public int seq;

    public string name;
    
    private List<int> ids;

    public ChapterInfo()
    {
        ids = new List<int>();
    }

    public int levelCount { get { return ids.Count; } }

    public void AddLevel(int id)
    {
        ids.Add(id);
    }

    /// <summary>
    /// seq is 1-based: GetLevel(1) returns the first level id, and 0 throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public int GetLevel(int seq)
    {
        return ids[seq - 1];
    }
}

/// <summary>
/// 阵营
/// </summary>
public class Faction
{
    public List<ChapterInfo> chapters;
    public FactionType type;

    public Faction(FactionType type)
    {
        this.type = type;
        chapters = new List<ChapterInfo>();
    }

    public int chapterCount { get { return chapters.Count; } }
}

public class LevelLoader
{
    private static LevelLoader m_instance = new LevelLoader();
    public static LevelLoader instance { get { return m_instance; } }

    //每章节最多有多少关卡
    public int[] maxLevelCounts;
    
    //所有阵营
    public FactionType[] allFactions;

    private List<Faction> factions;

    private LevelLoader()
    {
        Load();

        int maxChapter = 0;
        GetChapterPreloadCount(ref maxChapter);
        // Example: faction A with chapters of 4 and 6 levels and faction B with one chapter of 5
        // levels give maxChapter 2 and maxLevelCounts {5, 6}.
        maxLevelCounts = new int[maxChapter];

        //在各阵营的章节中，找关卡数目最大的那个
        int levelCount = 0;
        int tempLevelCount = -1;    
        for (int i = 0; i < maxChapter; i++)
        {
            levelCount = -1;
            for (int j = 0; j < factions.Count; j++)
            {
                if (i < factions[j].chapters.Count)
                {
                    tempLevelCount = factions[j].chapters[i].levelCount;
                    levelCount = tempLevelCount >= levelCount ? tempLevelCount : levelCount;
                }
            }
            maxLevelCounts[i] = levelCount;//chapter-有关卡数目
        }

        allFactions = new FactionType[factions.Count];
        for (int i = 0; i < factions.Count; i++)
        {
            allFactions[i] = factions[i].type;
        }
    }

    private void GetChapterPreloadCount(ref int value)
    {
        int chapterCount = 0;
        for (int i = 0; i < factions.Count; i++)
        {
            chapterCount = factions[i].chapters.Count;
            // value is only ever raised, so it must start at 0 to give a plain maximum.
            value = chapterCount >= value ? chapterCount : value;
        }
    }

    public void Load()
    {
        var search = UnlockSearch.instance;

        Dictionary<int, Level> dictionary = CsvTable<Level>.GetTable();
        factions = new List<Faction>();
        int chapterIndex = -1;
        int factionIndex = -1;
        int levelIndex = -1;
        Level row;
        Faction curFact = null;
        ChapterInfo chapter = null;

        // Rows must be grouped: (A,1), (A,1), (A,2), (B,1) give A two chapters of 2 and 1 levels
        // and B one chapter of 1 level. A Chapter value that reappears after a different one
        // starts a second ChapterInfo.
        foreach (var pair in dictionary)
        {
            row = pair.Value;
            if (factionIndex != row.Faction)
            {
                factionIndex = row.Faction;

                FactionType modifyFaction = (FactionType)row.Faction;

                // The finished faction is stored once, and returning to a faction already seen
                // reuses its object, so its later rows add chapters to it.
                if (curFact != null)
                {
                    if (!factions.Contains(curFact))
                    {
                        factions.Add(curFact);
                    }
                    Faction find = factions.Find(c => c.type == modifyFaction);

                    if (find != null)
                    {
                        curFact = find;
                    }
                    else
                    {
                        curFact = new Faction((FactionType)factionIndex);
                    }
                }
                else
                {
                    curFact = new Faction((FactionType)factionIndex);
                
                }
                // Resetting forces a new chapter on the first row of each faction, even when its
                // Chapter value equals the previous row's.
                chapterIndex = -1;
            }
            if (row.Chapter != chapterIndex)
            {
                chapterIndex = row.Chapter;
                chapter = new ChapterInfo();
                chapter.seq = chapterIndex;
                chapter.name = row.ChapterName;
                chapter.AddLevel(pair.Key);
                curFact.chapters.Add(chapter);

                // levelIndex is the 1-based position within the chapter; it is passed to
                // RecordUnlock together with the table's Chapter value.
                levelIndex = 1;
            }
            else
            {
                chapter.AddLevel(pair.Key);
                levelIndex++;
            }

            // A first element of 0 means the row unlocks nothing of that kind, and the whole array
            // is skipped.
            if (pair.Value.UnlockCars[0] != 0)
            {
                RecordUnlock(pair.Value.UnlockCars, curFact.type, chapterIndex, levelIndex, ref search.car);
            }

            if (pair.Value.UnlockGirls[0] != 0)
            {
                RecordUnlock(pair.Value.UnlockGirls, curFact.type, chapterIndex, levelIndex, ref search.girl);
            }

            if (pair.Value.UnlockFuncs[0] != 0)
            {
                RecordUnlock(pair.Value.UnlockFuncs, curFact.type, chapterIndex, levelIndex, ref search.func);
            }
        }
        if (!factions.Contains(curFact))
        {
            factions.Add(curFact);
        }
    }

    //kid关卡的id f阵营 c章节 l关卡 
    private void RecordUnlock(int[] ids, FactionType f, int c, int l, ref UnlockData data)
    {
        for (int i = 0; i < ids.Length; i++)
        {
            data.Record(ids[i], f, c, l);
        }
    }

    /// <summary>
    /// 根据阵营获取信息
    /// </summary>
    public Faction Get(FactionType type)
    {
        // Returns null when no faction of that type was loaded.
        return factions.Find(one => one.type == type);
    }
}
