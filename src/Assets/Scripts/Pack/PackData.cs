/*
 * Holds a player's saved currencies, prop counts, mounts and paid amount, and changes them by
 * spending, earning, picking up and using props. Spending goes through Cost, which debits a
 * currency only when the balance stays non-negative and fires a refresh event on success. On
 * failure Cost opens a quick-payment window for the shortfall. CommonProps keys counts by the prop
 * id as a string and is always accessed through the indexer, so an id missing from it throws.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using JsonFx.Json;

public class PackData : SaveBase
{
    public bool isFirstExchange;
    //金币
    public int CoinCount;
    //宝石
    public int DiamondCount;
    //奖杯
    public int cups;
    //普通道具
    public Dictionary<string, int> CommonProps;
    //坐骑
    public List<int> Cars;
    //消费RMB数量 充值金额数~！~
    public float rmb;
    //vip等级
    public int vipLevel;

    public PackData()
    {
        isFirstExchange = true;
        // These three keys start at zero so the += in PickProp and BuyProp has an entry to add to.
        this.CommonProps = new Dictionary<string, int>()
        {
            { "1001001", 0 },
            { "1001002", 0 },
            { "1001003", 0 },
        };
        this.Cars = new List<int>() { };
    }

    /// <summary>
    /// 是否是VIP
    /// </summary>
    public bool isVip
    {
        get { return vipLevel >= 1; }
    }

    public override void Init()
    {
        base.Init();
        //新账号，初始货币数为
        CoinCount = Config.InitCoin;
        DiamondCount = Config.InitDiamond;
        // Each starting prop from the config JSON is credited through PickProp, so its id has to
        // be one of the keys seeded in the constructor.
        StartProp[] Startprops = JsonReader.Deserialize<StartProp[]>(Config.StartPropJson);
        for (int i = 0; i < Startprops.Length; i++)
            PickProp(Startprops[i].id, Startprops[i].count);
    }

    /// <summary>
    /// 使用道具
    /// </summary>
    /// <param name="id"></param>
    public bool UseProp(int id)
    {
        string dict_id = id.ToString();
        int count = CommonProps[dict_id];

        // Key 0 weighs the girl's probability value p for this prop and key 1 weighs 100 - p. With
        // p = 30, GetProb returns 0 for rolls 1 to 29 and 1 for rolls 30 to 99.
        Dictionary<int, int> pProbDict = new Dictionary<int, int>
        {
            { 0, 0 + GirlDispose.Instance.girlAtbs.PropProbDict[dict_id] },
            { 1, 100 - GirlDispose.Instance.girlAtbs.PropProbDict[dict_id] }
        };

        if (GetProb(pProbDict) == 1)
        {
            count--;
        }
        else
        {
            GirlVoiceControl.instance.Speak(GirlVoiceType.MissileFree);
        }
        // Only a roll of 1 spends a prop. From a count of 0 that gives -1, so the call returns
        // false and the stored count stays 0. A roll of 0 returns true without touching the count.
        bool isSucceed = count >= 0;
        if (isSucceed)
        {
            CommonProps[dict_id] = count;
        }
        return isSucceed;
    }

    /// <summary>
    /// 購買道具
    /// </summary>
    /// <param name="id"></param>
    /// <param name="cost"></param>
    /// <param name="propCount"></param>
    public bool BuyProp(int id, int propCount, MoneyType costType, int cost)
    {
        bool isSucceed = true;
        Cost(costType, cost, out isSucceed);//需要判断是否能够消费
        if (isSucceed)
        {
            string dict_id = id.ToString();
            CommonProps[dict_id] += propCount;
        }
        return isSucceed;
    }

    /// <summary>
    /// 消费
    /// </summary>
    /// <param name="costType"></param>
    /// <param name="cost"></param>
    /// <param name="isSuccess"></param>
    public void Cost(MoneyType costType, int cost, out bool isSuccess)
    {
        isSuccess = false;
        switch (costType)
        {
            case MoneyType.Coin:
                isSuccess = CostEnable(ref CoinCount, cost);
                if (isSuccess) EventManager.TriggerEvent(EventKey.RefleshCoin);
                break;
            case MoneyType.Diamond:
                isSuccess = CostEnable(ref DiamondCount, cost);
                if (isSuccess) EventManager.TriggerEvent(EventKey.RefleshDiamond);
                break;
        }
        if (!isSuccess)
        {
            // A MoneyType other than Coin or Diamond leaves isSuccess false and is measured
            // against DiamondCount here. Example: 50 coins and a cost of 80 give a lack of 30,
            // which picks the matching exchange item.
            int haveMoney = costType == MoneyType.Coin ? CoinCount : DiamondCount;
            int lackMoney = cost - haveMoney;
            //弹出兑换界面
            var item = UIManager.GetUI<UIExchange>().FindRightPay(costType, lackMoney);
            var exs = UIManager.GetUI<UIQuickPayment>();
            exs.Set(costType, item.img.spriteName, item.count.text, item.id);
            WindowPop.instance.PopIn(exs.gameObject);
        }
    }
    private bool CostEnable(ref int money, int cost)
    {
        // Subtracts first and adds the cost back when the result is negative, so a failed debit
        // leaves the balance unchanged. With 50 and a cost of 80 it returns false and money stays
        // 50.
        money -= cost;
        bool isSucceed = money >= 0;
        if (!isSucceed) money += cost;
        return isSucceed;
    }
    /// <summary>
    /// 获取货币
    /// </summary>
    /// <param name="type">获取类型</param>
    /// <param name="count"></param>
    public void Earn(MoneyType type, int count)
    {
        if (type == MoneyType.Diamond)
        {
            DiamondCount += count;
            EventManager.TriggerEvent(EventKey.RefleshDiamond);
        }
        else if (type == MoneyType.Coin)
        {
            CoinCount += count;
            EventManager.TriggerEvent(EventKey.RefleshCoin);
        }
    }

    /// <summary>
    /// 获得道具
    /// </summary>
    /// <param name="id">道具id</param>
    public void PickProp(int id, int count)
    {
        CommonProps[id.ToString()] += count;
    }

    /// <summary>
    /// 获得道具概率
    /// </summary>
    /// <param name="pProbDict"></param>
    /// <returns></returns>
    public int GetProb(Dictionary<int, int> pProbDict)
    {
        int mMaxRate = 0;
        int mGetId = 0;
        foreach (KeyValuePair<int, int> pair in pProbDict)
        {
            mMaxRate += pair.Value;
        }
        // The draw is an integer from 1 to mMaxRate - 1, and each entry claims the next Value
        // numbers in enumeration order. If no entry claims the draw, 0 is returned.
        int nRandom = UnityEngine.Random.Range(1, mMaxRate);
        foreach (KeyValuePair<int, int> pair in pProbDict)
        {
            if (nRandom < pair.Value)
            {
                mGetId = pair.Key;
                break;
            }
            nRandom -= pair.Value;
        }
        return mGetId;
    }
}
