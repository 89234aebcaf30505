using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 数学工具
/// </summary>
public class ToolMath
{
    /// <summary>
    /// 把值限制在pMin和pMax之间(先保证不小于pMin)
    /// </summary>
    public static float Limit(float pValue, float pMin, float pMax)
    {
        if (pValue < pMin)
        {
            return pMin;
        }
        if (pValue > pMax)
        {
            return pMax;
        }
        return pValue;
    }

    /// <summary>
    /// 概率是否命中: pProb/pMax
    /// </summary>
    public static bool InProb(int pProb, int pMax)
    {
        return UnityEngine.Random.Range(0, pMax) < pProb;
    }

    /// <summary>
    /// pValue是否在数组中
    /// </summary>
    public static bool IntInValues(int[] pValues, int pValue)
    {
        for (int i = 0; i < pValues.Length; i++)
        {
            if (pValues[i] == pValue)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// [x,y,z]转成Vector3
    /// </summary>
    public static Vector3 FloatsToVector3(float[] pValues)
    {
        return new Vector3(pValues[0], pValues[1], pValues[2]);
    }

    /// <summary>
    /// 保留3位小数,减小存档数据
    /// </summary>
    public static float ToMinFloat(float pValue)
    {
        return (float)Math.Round(pValue, 3);
    }

    /// <summary>
    /// 复制列表(元素不复制)
    /// </summary>
    public static List<T> CopyList<T>(List<T> pList)
    {
        return new List<T>(pList);
    }

    /// <summary>
    /// 16位异或校验: 每两个字节(低位在前)组成一个16位数,依次异或
    /// </summary>
    public static UInt16 GetERE16(byte[] pBuffer, int pStart, int pLength)
    {
        UInt16 ere = 0;
        int end = pStart + pLength;
        for (int i = pStart; i < end; i += 2)
        {
            UInt16 value = pBuffer[i];
            if (i + 1 < end)
            {
                value |= (UInt16)(pBuffer[i + 1] << 8);
            }
            ere ^= value;
        }
        return ere;
    }
}
