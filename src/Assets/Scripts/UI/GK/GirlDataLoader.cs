/*
 * Builds a singleton at type initialization that parses every Girl table row into a GirlDecode,
 * turning each Enhance string into one GirlEnhance per level keyed by the girl's three property
 * IDs; GetLevel then looks levels up by girl ID and 1-based level.
 */
using System;
using System.Collections.Generic;


/// <summary>
/// 女神属性数据
/// </summary>
public class GirlDataLoader
{
    public const int EnhanceCount = 3;
    private int[] enhanceIDs;
    public Dictionary<int, GirlDecode> decodeGirls;

    GirlDataLoader()
    {
        enhanceIDs = new int[EnhanceCount];
        decodeGirls = new Dictionary<int, GirlDecode>();

        Dictionary<int, Girl> gks = CsvTable<Girl>.GetTable();
        foreach (var item in gks)
        {
            Analysis(item.Value);
        }
    }

    static GirlDataLoader m_instance= new GirlDataLoader();
    public static GirlDataLoader instance
    {
        get
        {
            return m_instance;
        }
    }

    /// <summary>
    /// Half-width colon, comma and full-width comma are all treated as separators.
    /// </summary>
    char[] seps = new char[] { ':', ',', '，' };
    /// <summary>
    /// The GirlDecode is added first because the loop appends to decodeGirls[data.ID]; a duplicate
    /// ID throws. Each Enhance entry reads costType, cost, then values matched by position to P1,
    /// P2, P3. Example: "2:300:10:5*1.5" gives costType 2, cost 300, P1 = 10 and, if P2 is the 超级控制
    /// property, P2 = {5, 1.5}.
    /// </summary>
    public void Analysis(Girl data)
    {
        decodeGirls.Add(data.ID, new GirlDecode(data));
        string[] levelArray = data.Enhance;
        enhanceIDs[0] = data.P1;
        enhanceIDs[1] = data.P2;
        enhanceIDs[2] = data.P3;

        string level = string.Empty;
        for (int levelIndex = 0; levelIndex < levelArray.Length; levelIndex++)
        {
            GirlEnhance girlEn = new GirlEnhance();
            level = levelArray[levelIndex];
            string[] fieldArray = level.Split(seps);
            girlEn.costType = (MoneyType)(int.Parse(fieldArray[0]));
            girlEn.cost = int.Parse(fieldArray[1]);
            for (int fieldIndex = 2; fieldIndex < fieldArray.Length; fieldIndex++)
            {
                EnhanceField field = new EnhanceField();
                // Token position selects the property: the third token maps to P1, so more than
                // three value tokens would index past enhanceIDs.
                idIndex = fieldIndex - 2;
                if (isDoubleField(enhanceIDs[idIndex]))
                {
                    string[] values = fieldArray[fieldIndex].Split(new char[] { '*' });
                    field.values[0] = float.Parse(values[0]);
                    field.values[1] = float.Parse(values[1]);
                }
                else
                {
                    field.values[0] = float.Parse(fieldArray[fieldIndex]);
                }
                girlEn.Add(enhanceIDs[idIndex], field);
            }
            this.decodeGirls[data.ID].Add(girlEn);
        }
    }
    int idIndex;
    /// <summary>
    /// 得到这一个级别的属性
    /// </summary>
    /// <param name="girlID"></param>
    /// <param name="lv"></param>
    /// <returns></returns>
    public GirlEnhance GetLevel(int girlID, int lv)
    {
        GirlDecode data = decodeGirls[girlID];
        return data.levels[lv - 1];
    }

    /// <summary>
    /// Only this property stores two values, written as a*b in the table.
    /// </summary>
    public bool isDoubleField(int id)
    {
        return id == (int)PropertyID.超级控制;
    }
}
