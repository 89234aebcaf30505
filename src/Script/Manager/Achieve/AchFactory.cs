/// <summary>
/// 按成就类型创建成就,放入AchManager.AchDict
/// </summary>
public class AchFactory
{
    public static void CreateAch(AchType pType, int pAchId)
    {
        AchBase ach = new AchBase(pType, pAchId);
        ach.SetAchPro();
        AchManager.AchDict.Add(pAchId, ach);
    }
}
