/// <summary>
/// 所有事件管理类
/// </summary>
public class ActionConst
{

}
