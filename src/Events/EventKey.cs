public enum EventKey
{
	/// <summary>
	/// Implicit numbering starts at MyTest 0, so inserting a key shifts every later value.
	/// </summary>
	MyTest,

    //游戏状态相关
    BuffStart,
    BuffEnd,

    //进度调度相关
    EnterScene,
    LevelScene,

    //对象加载管理
    LoadRoad,
    DeleteRoad,

    //场景加载条
    Loading,

	//资源加载
	LoadAsset,

	//金币相关
    PropNormal,
    PropPile,

	//通关奖品修正
	PropFix,
    
	//关卡相关
	GKProgress,
	GKReward,

    //获得时间
    GKAddTime,
        
    //游戏中账户信息改变
    AccountInfo,
    BeginRace,
    TimeOver,
    RefleshCoin,
    RefleshDiamond,

    //超车事件
    OverTake,

    //新手引导
    ShowTutorial,
    NextHint,
    TutorialFinish,

}
