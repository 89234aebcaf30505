/// <summary>
/// Every member has an explicit value from 0 to 28 with no gaps, so appending leaves existing
/// numbers unchanged.
/// </summary>
public enum ActionType
{
    Talk = 0,       //女郎对话
    Ask = 1,        //玩家对话
    Active = 2,     //NPC显示 直线对话
    UI = 3,        //UI显示
    UIHide = 4,    //UI隐藏
    UIEven = 5,    //打开UI界面
    NearNpc = 6, //靠近NPC
    OverTake = 7,//超越NPC
    Pause = 8,   //暂停游戏
    UIEnable = 9,//禁用UI
    WOpenUI = 10,//禁止UI点击关闭 只能点击跳转UI
    WaitTDown = 11,//等待倒计时
    Trial = 12,//试玩女郎
    GiftBag = 13,//开启礼包 保存玩家当前编队
    FailGK = 14,//失败剧情
    GameCamera = 15,//镜头
    CgCamera = 16,//播放剧情镜头
    CgMove = 17,//角色位移
    Audio = 18,//声音
    Fx = 19,//特效
    DeleteCg = 20,//关闭剧情镜头
    Gradual = 21,//渐变
    PlayAni = 22, //播放剧情动画
    BackScene = 23, //返回面板
    CamerShake = 24,
    OverStory = 25, //结束过场动画
    RemainTime = 26,//刷新剩余时间
    CreateProp = 27,//创建道具
    LockExit = 28,//限制玩家操作屏蔽退出界面点击
}
