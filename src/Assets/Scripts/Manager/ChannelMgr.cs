/// <summary>
/// Singleton manager whose Init casts Config.ChannelType to ChannelType and logs it. GetChannelType
/// returns that stored value, or the enum's default before Init has run.
/// </summary>
public class ChannelMgr : ManagerBase
{
    public static readonly ChannelMgr Instance = new ChannelMgr();

    private ChannelType m_ChannelType;



    public override void Init()
    {
        base.Init();

        m_ChannelType = (ChannelType)Config.ChannelType;

        UnityEngine.Debug.Log("channeltype = " + m_ChannelType);
    }


    public static ChannelType GetChannelType()
    {
        return Instance.m_ChannelType;
    }

}
