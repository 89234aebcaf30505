/*
 * Keeps two static run counters, Coin and CollectionCount, beside helpers that add to or subtract
 * from the saved PackData balances and prop counts directly. The helpers fire no refresh events
 * and do no range checks, so a reduction can push a value below zero. ReleasePack resets only the
 * two counters.
 */
using UnityEngine;


public class PackManager : ManagerBase
{

    #region Instance

    public static PackManager Instance = new PackManager();

    #endregion

    #region 组成元素

    // 金币
    public static int Coin { get; set; }

    //收集品 累计购买数量
    public static int CollectionCount { get; set; }

    #endregion

    #region 功能函数

    public override void Init()
    {

    }
    //金币加
    public static void CoinAdd(int pCoin)
    {
        PackData pd = Save.GetPackData();
        pd.CoinCount += pCoin;
    }

    //金币减
    public static void CoinReduce(int pCoin)
    {
        PackData pd = Save.GetPackData();
        pd.CoinCount -= pCoin;
    }

    //宝石加
    public static void DiamondAdd(int pDiamond)
    {
        PackData pd = Save.GetPackData();
        pd.DiamondCount += pDiamond;
    }

    //宝石减
    public static void DiamondReduce(int pDiamond)
    {

        PackData pd = Save.GetPackData();
        pd.DiamondCount -= pDiamond;
    }

    //普通道具加
    public static void CommonPropAdd(int pPropId, int pPropCount)
    {
        PackData pd = Save.GetPackData();
        // The id is looked up as a string key, so an id not already present in CommonProps throws.
        pd.CommonProps[pPropId.ToString()] += pPropCount;
    }

    //普通道具减
    public static void CommonPropReduce(int pPropId, int pPropCount)
    {
        PackData pd = Save.GetPackData();
        pd.CommonProps[pPropId.ToString()] -= pPropCount;
    }

    //释放金币和收集品
    public static void ReleasePack()
    {
        Coin = 0;
        CollectionCount = 0;
    }

    #endregion
}
