using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 结算管理: 关卡奖励发放到背包,再通知结算界面
/// </summary>
public class AccountManager : ManagerBase
{
    public static readonly AccountManager Instance = new AccountManager();

    /// <summary>
    /// 关卡奖励(EventKey.GKReward)
    /// pArgs: 评级, 基础金币, 奖励道具{道具Id:宝箱数}, 成绩说明, 是否最好成绩
    /// </summary>
    public void DoAccount(object[] pArgs)
    {
        RewardInfo info = new RewardInfo();
        info.RewardLevel = (GKRewardLevel)pArgs[0];
        info.CoinBase = (int)pArgs[1];
        info.result = (string)pArgs[3];
        info.isMaxLevel = (bool)pArgs[4];
        info.CoinGather = PackManager.Coin;

        // 每个奖励道具一个宝箱: 礼包里是礼包的道具,其他是一个该道具
        info.PropList = new List<RewardProp>();
        Dictionary<int, int> rewardDict = (Dictionary<int, int>)pArgs[2];
        foreach (KeyValuePair<int, int> item in rewardDict)
        {
            for (int i = 0; i < item.Value; i++)
            {
                RewardProp rewardProp = new RewardProp();
                rewardProp.Id = item.Key;
                if (CsvTable<Prop>.GetRow(item.Key).Type == (int)PackPropType.ComboProp)
                {
                    rewardProp.PropList = PropManager.GetPack(item.Key);
                }
                else
                {
                    PropInfo propInfo = new PropInfo();
                    propInfo.PropId = item.Key;
                    propInfo.PropCount = 1;
                    rewardProp.PropList = new List<PropInfo>() { propInfo };
                }
                info.PropList.Add(rewardProp);
            }
        }

        // 发放
        Save.GetPackData().Earn(MoneyType.Coin, info.CoinGather + info.CoinBase);
        foreach (RewardProp rewardProp in info.PropList)
        {
            foreach (PropInfo propInfo in rewardProp.PropList)
            {
                GetProp(propInfo);
            }
        }

        EventManager.TriggerEvent(EventKey.AccountInfo, false, info);
    }

    // 道具放入背包
    private void GetProp(PropInfo pPropInfo)
    {
        Prop prop = CsvTable<Prop>.GetRow(pPropInfo.PropId);
        switch ((PropType)prop.Type)
        {
            case PropType.Car:
                Save.GetCarData().Own(int.Parse(prop.Value));
                break;
            case PropType.Girl:
                Save.GetGirlData().Own(int.Parse(prop.Value));
                break;
            case PropType.Common:
                Save.GetPackData().PickProp(pPropInfo.PropId, pPropInfo.PropCount);
                break;
            case PropType.Diamond:
                Save.GetPackData().Earn(MoneyType.Diamond, pPropInfo.PropCount);
                break;
            case PropType.Coin:
                Save.GetPackData().Earn(MoneyType.Coin, pPropInfo.PropCount);
                break;
        }
    }
}
