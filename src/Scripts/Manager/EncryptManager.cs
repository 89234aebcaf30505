/// <summary>
/// 加密管理
/// 存档以明文JSON存在PlayerPrefs中,没有需要加密的数据
/// </summary>
public class EncryptManager : ManagerBase
{
    public static readonly EncryptManager Instance = new EncryptManager();
}
