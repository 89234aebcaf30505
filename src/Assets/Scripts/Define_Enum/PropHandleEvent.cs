/// <summary>
/// 路上道具被拾取时的处理(Prop表HandleType)
/// </summary>
public enum PropHandleEvent
{
    Candy = 1,          //金币
    Chest = 2,          //宝箱: 随机buff
    Clock = 3,          //检查点: 加时间
    Key = 4,            //收集品
    Stop = 5,           //终点
    Bomb = 6,           //障碍: buff
    CoinDict = 7,       //记录拾取
}
