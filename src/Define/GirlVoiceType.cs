using UnityEngine;

public enum GirlVoiceType
{
    //面板
    RuWanDao=1,
    //在比赛开始/比赛中
    OverTake = 2,//超车一个npc
    GetDanQi=3,//获得氮气
    MissileFree = 4,//导弹气泡
    KuangBiao=5,//狂飙
    CrashCar=6,//可以撞击其他车辆
    HuanYing=7,//幻影
    GetCiTie=8,//磁铁
    GetCoins=9,//金币道具
    //结算
    OverOneNpcInQualifying = 10,//本次多少名并超过了xxx车手
    OverAllNpcInChase=11,//追逐赛 本次多少名并超过了所有车手
    GetHuDun = 12,//护盾
    GetChest = 13,//百变鱼箱子
    PassCheckPoint = 14,//通过光头立牌
}
