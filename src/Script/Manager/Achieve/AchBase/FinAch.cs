/// <summary>
/// Pairs an achievement id with its AchBase object.
/// </summary>
public class FinAch
{
	public int AchId;
	public AchBase achBase;

	public FinAch(int pAchId, AchBase pAchBase)
	{
		AchId = pAchId;
		achBase = pAchBase;
	}
}
