using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// CSV文件路径, 以及把表格/XML里的文字转成数值的方法
/// </summary>
public class CsvDispose
{
    /// <summary>
    /// 所有CSV文件的路径 (StreamingAssets下)
    /// </summary>
    public static List<string> GetCsvFilePaths()
    {
        List<string> result = new List<string>();
        foreach (Type csvType in CsvManager.CsvTypes)
        {
            result.Add(GetCsvFilePath(csvType));
        }
        return result;
    }

    /// <summary>
    /// 一张表的路径: Csv/<行类名>.csv
    /// </summary>
    public static string GetCsvFilePath(Type pRowType)
    {
        return "Csv/" + pRowType.Name + ".csv";
    }

    /// <summary>
    /// "12" -> 12, 空或不是整数时为pDefault
    /// </summary>
    public static int StringToInt(string pStr, int pDefault = 0)
    {
        int result;
        if (pStr == null || !int.TryParse(pStr.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
        {
            return pDefault;
        }
        return result;
    }

    /// <summary>
    /// "1.5" -> 1.5f, 空或不是数时为pDefault
    /// </summary>
    public static float StringToFloat(string pStr, float pDefault = 0)
    {
        float result;
        if (pStr == null || !float.TryParse(pStr.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out result))
        {
            return pDefault;
        }
        return result;
    }

    /// <summary>
    /// "1" 或 "true" -> true, 其它为false
    /// </summary>
    public static bool StringToBool(string pStr)
    {
        if (pStr == null)
        {
            return false;
        }
        string str = pStr.Trim();
        return str == "1" || str.Equals("true", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// "1;2;3" -> {1, 2, 3}, 空字符串为空数组
    /// </summary>
    public static int[] StringToInts(string pStr, char pSplit)
    {
        string[] strs = StringToStrings(pStr, pSplit);
        int[] result = new int[strs.Length];
        for (int i = 0; i < strs.Length; i++)
        {
            result[i] = StringToInt(strs[i], 0);
        }
        return result;
    }

    /// <summary>
    /// "1.5,2" -> {1.5f, 2f}, 空字符串为空数组
    /// </summary>
    public static float[] StringToFloats(string pStr, char pSplit)
    {
        string[] strs = StringToStrings(pStr, pSplit);
        float[] result = new float[strs.Length];
        for (int i = 0; i < strs.Length; i++)
        {
            result[i] = StringToFloat(strs[i], 0);
        }
        return result;
    }

    /// <summary>
    /// "a;b" -> {"a", "b"}, 去掉空项
    /// </summary>
    public static string[] StringToStrings(string pStr, char pSplit)
    {
        if (string.IsNullOrEmpty(pStr))
        {
            return new string[0];
        }
        List<string> result = new List<string>();
        foreach (string str in pStr.Split(pSplit))
        {
            if (str.Trim().Length > 0)
            {
                result.Add(str.Trim());
            }
        }
        return result.ToArray();
    }

    /// <summary>
    /// "x,y" -> Vector2, 缺少的分量为0
    /// </summary>
    public static Vector2 StringToVector2(string pStr, char pSplit)
    {
        float[] values = StringToFloats(pStr, pSplit);
        Vector2 result = Vector2.zero;
        if (values.Length > 0) result.x = values[0];
        if (values.Length > 1) result.y = values[1];
        return result;
    }

    /// <summary>
    /// "x,y,z" -> Vector3, 缺少的分量为0
    /// </summary>
    public static Vector3 StringToVector3(string pStr, char pSplit)
    {
        float[] values = StringToFloats(pStr, pSplit);
        Vector3 result = Vector3.zero;
        if (values.Length > 0) result.x = values[0];
        if (values.Length > 1) result.y = values[1];
        if (values.Length > 2) result.z = values[2];
        return result;
    }

    /// <summary>
    /// "id:count;id:count" -> {id: count}
    /// </summary>
    public static Dictionary<int, int> StrToDictIntInt(string pStr)
    {
        Dictionary<int, int> result = new Dictionary<int, int>();
        foreach (string pair in StringToStrings(pStr, ';'))
        {
            int[] values = StringToInts(pair, ':');
            if (values.Length != 2)
            {
                Debug.LogError("not a pair of key:value: " + pair);
                continue;
            }
            result[values[0]] = values[1];
        }
        return result;
    }

    /// <summary>
    /// "a:b;c:d" (pSplit1 = ';', pSplit2 = ':') -> pFirsts {a, c}, pSeconds {b, d}
    /// </summary>
    public static void StrToIntInt(string pStr, out int[] pFirsts, out int[] pSeconds, char pSplit1, char pSplit2)
    {
        string[] pairs = StringToStrings(pStr, pSplit1);
        pFirsts = new int[pairs.Length];
        pSeconds = new int[pairs.Length];
        for (int i = 0; i < pairs.Length; i++)
        {
            int[] values = StringToInts(pairs[i], pSplit2);
            pFirsts[i] = values.Length > 0 ? values[0] : 0;
            pSeconds[i] = values.Length > 1 ? values[1] : 0;
        }
    }
}
