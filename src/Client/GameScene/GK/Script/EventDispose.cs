/// <summary>
/// 注册全局的事件处理
/// </summary>
public class EventDispose
{
    public static void RegisterEvent()
    {
        // 关卡奖励 -> 结算
        EventManager.RegisterEvent(EventKey.GKReward, AccountManager.Instance.DoAccount);
    }
}
