/// <summary>
/// Shared declarations: arrow directions numbered 1 to 4, delegate types for events, timers,
/// loading, tweens and payment callbacks, and enums for load asset kind, hand mode and channel.
/// </summary>
public enum ArrowDirection
{
    Left=1,
    Right=2,
    Top=3,
    Bottom=4,
}

public delegate void EventHandle(object[] pArgs);
public delegate void SpeedChangeHandle(int pCurSpeed,float pSpeedBL=0);
public delegate void TimerEndHandle(params object[] pArgs);
public delegate void LoadCallBack(AssetResout pAssetResout, params object[] pArgs);
public delegate void TimeUpdate();
public delegate void CgEventHandle();
public delegate void FinishLoadCsv();
public delegate void TeweenComplete();
public delegate void TimeBackHandle(object[] pParams);
public delegate void ReduceTimeHandle(float pReduceTime);
public delegate void PayHandle(bool pSucceed, object[] pArgs);
public enum LoadAssetType
{
	Csv=0,//读取csv文件
	MainAsset = 1, //主贴图
	SceneAsset = 2, //场景包
}

public enum OperateMode
{
	LeftHand = 0,
	RightHand= 1,
	/// <summary>
	/// Aliases: Hand_Left and Hand_Right share the values 0 and 1.
	/// </summary>
	Hand_Left = LeftHand,
	Hand_Right = RightHand,
}
public enum ChannelType
{
	None = 0,
	AiPai=1,
}
