/*
 * Holds one Girl table row with its parsed per-property maximum levels, plus the list of
 * enhancement levels that GirlDataLoader.Analysis appends one GirlEnhance at a time. Each
 * GirlEnhance maps an enhancement ID to an EnhanceField holding one or two values.
 */
using System.Collections.Generic;

/// <summary>
/// 解释好的女神数据
/// </summary>
public class GirlDecode
{
    public Girl data;
    public int[] maxes;
    public int MaxLevel
    {
        get; private set;
    }

    /// <summary>
    /// data.Max must have no more than GirlDataLoader.EnhanceCount entries, or the copy into maxes
    /// goes out of range. MaxLevel ends as the largest parsed value, e.g. Max {"5","8","3"} gives
    /// 8.
    /// </summary>
    public GirlDecode(Girl data)
    {
        levels = new List<GirlEnhance>(MaxEnhance);
        this.data = data;
        this.maxes = new int[GirlDataLoader.EnhanceCount];

        for (int i = 0; i < data.Max.Length; i++)
        {
            this.maxes[i] = int.Parse(data.Max[i]);
            MaxLevel = maxes[i] > MaxLevel ? maxes[i] : MaxLevel;
        }

    }

    public List<GirlEnhance> levels;
    /// <summary>
    /// Levels are appended in table order, so index 0 is level 1, which is why
    /// GirlDataLoader.GetLevel reads levels[lv - 1].
    /// </summary>
    public void Add(GirlEnhance enhance)
    {
        this.levels.Add(enhance);
    }

    const int MaxEnhance = 10;

    public void CalculateMaxLevels()
    {
        for (int level = 0; level < levels.Count; level++)
        {
            foreach (var item in levels[level].enhances)
            {

            }
        }
    }

}

public class GirlEnhance
{
    public MoneyType costType;
    public int cost;
    public Dictionary<int, EnhanceField> enhances;

    public GirlEnhance()
    {
        enhances = new Dictionary<int, EnhanceField>();
    }

    /// <summary>
    /// Dictionary.Add throws if the same enhanceID appears twice in one level.
    /// </summary>
    public void Add(int enhanceID, EnhanceField field)
    {
        this.enhances.Add(enhanceID, field);
    }
}

public class EnhanceField
{
    public float[] values;

    public EnhanceField()
    {
        values = new float[2];
    }

    /// <summary>
    /// Compares element by element up to this field's length and stops at the first difference;
    /// next needs at least as many values.
    /// </summary>
    public bool UnEqual(EnhanceField next)
    {
        bool re = false;
        for (int i = 0; i < values.Length; i++)
        {
            if (values[i] != next.values[i])
            {
                re = true;
                break;
            }
        }
        return re;
    }

    public void Print()
    {
    }
}
