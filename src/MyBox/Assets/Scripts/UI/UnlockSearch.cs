/*
 * Keeps one shared registry of unlock conditions for cars, girls and functions. Each UnlockData
 * maps an id to the faction, chapter and level that unlock it. GetInfo formats the localized
 * requirement text from the chapter and level.
 */
using System.Collections.Generic;

public class UnlockSearch
{
	private UnlockSearch()
	{
		car = new UnlockData();
		girl = new UnlockData();
		func = new UnlockData();
	}

	/// <summary>
	/// Created eagerly by the static initializer, so instance is never null.
	/// </summary>
	private static UnlockSearch m_instance = new UnlockSearch();

	public static UnlockSearch instance
	{
		get
		{
			return m_instance;
		}
	}

    public UnlockData car;
    public UnlockData girl;

	//Functions
	public UnlockData func;
}

public class UnlockData
{
    public UnlockData()
    {
		fields = new Dictionary<int, UnlockField>(); 
    }

	private const string format = "通过{0}章{1}关后解锁";

    public Dictionary<int, UnlockField> fields;

    public void Record(int id, FactionType f, int c, int l)
    {
        // Dictionary.Add throws on a duplicate id, so each id can be recorded only once.
        fields.Add(id, new UnlockField(f, c, l));
    }

    public bool IsNeedUnlock(int id)
    {
        return fields.ContainsKey(id);
    }

    public string GetInfo(int id)
    {
        // The indexer throws for an unrecorded id, so callers check IsNeedUnlock first.
        UnlockField u = fields[id];
        string faction = u.faction == FactionType.Autobots ? LanguageManager.Instance.GetText("正派") : LanguageManager.Instance.GetText("反派");

		return string.Format(LanguageManager.Instance.GetText(format), u.chapter, u.level);
    }
}

public class UnlockField
{
    public UnlockField(FactionType f, int c, int l)
    {
        faction = f;
        chapter = c;
        level = l;
    }

    public FactionType faction;
    public int chapter;
    public int level;
}
