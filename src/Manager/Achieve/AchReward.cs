/// <summary>
/// One reward entry that pairs a prop id with its amount.
/// </summary>
public class AchReward
{
    public int PropId;
    public int PropCount;

    public AchReward(int pId, int pCount)
    {
        PropId = pId;
        PropCount = pCount;
    }
}
