/*
 * Creates and redeems ten-character hexadecimal gift codes. The first and last characters form a
 * rule number that selects a position table in GiftKey.keyList. The eight middle characters hold a
 * two-digit gift id, a two-digit random filler and a four-digit checksum, scattered over the
 * positions that table gives. Redeeming reads the fields back through the same table, checks the
 * checksum, the id range and the saved list of used ids, then records the id and schedules a popup
 * through TimeManager.
 */
using System;
public class GiftBagManager
{
    /// <summary>
    /// 从key值中转化数值，不超过8位
    /// </summary>
    public static int ToIntOf(string pCodeKey, params int[] pList)
    {
        // Appends the chosen characters after 0x and parses them as hex, e.g. indexes 0 and 2 of
        // "A1B2" give 0xAB = 171. A bad index, a non-hex character, an empty index list or more
        // than eight digits lands in the catch and returns 0.
        string strCode = "0x";
        try
        {
            foreach (int index in pList)
            {
                strCode += pCodeKey[index];
            }
            return Convert.ToInt32(strCode, 16);
        }
        catch
        {
            return 0;
        }
    }

    /// <summary>
    /// 获取异或值
    /// pCodeKey 分组中传入的key
    /// </summary>
    public static int GetERE(string pCodeKey)
    {
        // Reads characters 1, 3, 5 and 7 as one four-digit hex number, which are fixed positions
        // and not the table-driven layout DoGiveBag uses.
        return ToIntOf(pCodeKey, 1, 3, 5, 7);
    }
    /// <summary>
    /// 获取礼包编号
    /// pCodeKey 分组中传入的key
    /// </summary>
    public static int GetPropId(string pCodeKey)
    {
        return ToIntOf(pCodeKey, 2, 6);
    }
    /// <summary>
    /// 获取规则随机
    /// pCodeKey 分组中传入的key
    /// </summary>
    public static int GetRandom(string pCodeKey)
    {
        return ToIntOf(pCodeKey, 0, 4);
    }
    /// <summary>
    /// 获取异或值
    /// </summary>
    public static UInt16 ToEREValue(string pCodeKey, int[] pIndexList)
    {
        int[] index = new int[pIndexList.Length - 2];
        index[0] = 0;//开头占位
        index[1] = pCodeKey.Length - 1;//结尾占位
        // With an eight-entry table, index gets six entries: the first and last characters (the
        // rule), then the first four table positions (id and filler), which is the same order
        // MakeGiveBagKey hashes.
        for (int i = 0; i < pIndexList.Length - 4; i++)
        {
            index[i + 2] = pIndexList[i];
        }
        int iOut = ToIntOf(pCodeKey, index);
        byte[] cBox = BitConverter.GetBytes(iOut);
        return ToolMath.GetERE16(cBox, 0, cBox.Length);
    }
    /// <summary>
    /// 适应性转化为16进制字符
    /// </summary>
    public static string ToFit0x(int pValue, int pLen)
    {
        // Uppercase hex, left-padded with zeros to pLen, e.g. (10, 2) gives "0A"; a longer result
        // such as (300, 2) giving "12C" is returned unpadded.
        string strReturn = string.Format("{0:X}", pValue);
        if (strReturn.Length >= pLen) return strReturn;
        int iValueAdd = pLen - strReturn.Length;
        for (int j = 0; j < iValueAdd; j++)
        {
            strReturn = strReturn.Insert(0, "0");
        }
        return strReturn;
    }
    /// <summary>
    ///  下一个地址
    /// </summary>
    private static int GetIntFormKey(string pCodeKey, int pCount, int[] pIndexList, ref int pIndex)
    {
        // Takes the next pCount table entries starting at pIndex and moves pIndex past them, so
        // successive calls walk the table in order.
        int[] iList = new int[pCount];
        for (int i = 0; i < pCount; i++)
        {
            iList[i] = pIndexList[pIndex++];
        }
        return ToIntOf(pCodeKey, iList);
    }

    /// <summary>
    /// 获得礼包
    /// </summary>
    public static void DoGiveBag(string pCodeKey)
    {
        // Upper-casing and dropping spaces and dashes leave only the ten hex characters, so the
        // indexes below line up with MakeGiveBagKey's layout.
        pCodeKey = pCodeKey.ToUpper();
        pCodeKey = pCodeKey.Replace(" ", string.Empty);
        pCodeKey = pCodeKey.Replace("-", string.Empty);
        //获取随机数规则
        int rule_index = ToIntOf(pCodeKey, 0, pCodeKey.Length - 1);//首尾字符组成
        // An out-of-range rule returns without showing the error popup that the later checks show.
        if (rule_index < 0 || rule_index >= GiftKey.keyList.Count)
        {
            return;
        }
        int[] indexList = GiftKey.keyList[rule_index];

        #region 拆分字符
        int index = 0;
        // The order id, filler, checksum must match the order SortOfKey uses to place them in
        // MakeGiveBagKey.
        int propId = GetIntFormKey(pCodeKey, 2, indexList, ref index);//十六进制2个字符
        int append1 = GetIntFormKey(pCodeKey, 2, indexList, ref index);//十六进制2个字符
        // A checksum of 0 is rejected, which also catches an unreadable field, because ToIntOf
        // returns 0 on failure.
        int eor = GetIntFormKey(pCodeKey, 4, indexList, ref index);//十六进制4个字符
        #endregion
        //校验异或值
        if (eor == 0 || eor != ToEREValue(pCodeKey, indexList))
        {
            //礼品码无效
            TimeManager.AddTimeBack(GiftDispose.ShowGiftBagError, 0f, 0.2f, 1, new object[0]);
            return;
        }
        //检查礼包编号
        if (propId <= 0 || propId > 255)
        {
            //礼品码无效
            TimeManager.AddTimeBack(GiftDispose.ShowGiftBagError, 0f, 0.2f, 1, new object[0]);
            return;
        }
        //检查是否为和已经使用过的礼包
        if (Save.GetGiftBagData().giftBagList.Contains(propId))
        {
            // Only ids are stored, so a different code for an already redeemed id is still
            // rejected here.
            TimeManager.AddTimeBack(GiftDispose.ShowGiftBagReUse, 0f, 0.2f, 1, new object[0]);
            //礼品码已使用
            return;
        }
        //记录已使用礼包
        Save.GetGiftBagData().giftBagList.Add(propId);
        // The id is already recorded at this point, and the event name is "LB_" plus the decimal
        // id, e.g. LB_12.
        string payStr = "LB_" + propId;
        Pay.SendEvent(payStr);
        // propId is passed as the callback argument, which ShowGiftBagWindow reads from pArgs[0].
        TimeManager.AddTimeBack(GiftDispose.ShowGiftBagWindow, 0f, 0.2f, 1, propId);
    }

    private static void SortOfKey(string pKey, ref string[] pKeyPanel, ref int pIndex, int[] pIndexList)
    {
        for (int i = 0; i < pKey.Length; i++)
        {
            // Each character goes to the panel slot named by the next table entry, and the shared
            // pIndex advances for the next field.
            pKeyPanel[pIndexList[pIndex++]] = pKey[i].ToString();
        }
    }

    /// <summary>
    /// 制作一个礼包Key
    /// </summary>
    public static string MakeGiveBagKey(int pPropId)
    {
        #region 规则
        // Range with int bounds excludes the upper bound, so the rule and filler each fall in 0 to
        // 254.
        int rule = UnityEngine.Random.Range(0, 255);
        string ruleStr = ToFit0x(rule, 2);
        #endregion
        #region 礼包编号
        // DoGiveBag accepts only ids 1 to 255 read from two hex digits.
        string propIdStr = ToFit0x(pPropId, 2);
        #endregion
        #region 追加随机数
        int value = UnityEngine.Random.Range(0, 255);
        string appendStr = ToFit0x(value, 2);
        #endregion

        #region 制备校验码
        string eorStr1 = ruleStr + propIdStr + appendStr;
        // The six characters rule, id and filler are read as one number, e.g. "3F0C7A" becomes
        // 0x3F0C7A, and its four bytes feed GetERE16.
        int eorValue = ToIntOf(eorStr1, 0, 1, 2, 3, 4, 5);
        byte[] cBox = BitConverter.GetBytes(eorValue);
        UInt16 eor = ToolMath.GetERE16(cBox, 0, cBox.Length);
        string eorStr2 = ToFit0x(eor, 4);//异或校验
        #endregion

        #region 乱序码值
        int index = 0;
        int[] indexList = GiftKey.keyList[rule];
        // Ten slots: the rule's two characters sit at both ends, and the table places the eight
        // middle characters.
        string[] keyPanel = new string[10];
        keyPanel[0] = ruleStr[0].ToString();//随机数
        keyPanel[keyPanel.Length - 1] = ruleStr[1].ToString();//随机数
        SortOfKey(propIdStr, ref keyPanel, ref index, indexList);//这里乱序动态数据
        SortOfKey(appendStr, ref keyPanel, ref index, indexList);
        SortOfKey(eorStr2, ref keyPanel, ref index, indexList);
        #endregion
        string outStr = string.Empty;
        for (int i = 0; i < keyPanel.Length; i++)
        {
            outStr += keyPanel[i].ToString();
        }
        return outStr;
    }
}
