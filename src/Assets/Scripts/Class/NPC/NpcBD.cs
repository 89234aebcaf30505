/// <summary>
/// Holds the spawn quota for one NPC template: BirthProb is its weight in NPCBirthMgr's random
/// pick, AddBirth counts spawns, and FinishBirth reports when the count reaches MaxCount. A
/// MaxCount of -1 or less means unlimited, and 0 is finished at once.
/// </summary>
public class NpcBD 
{
    public int NpcTemplateId;
    public int BirthProb;
    public int MaxCount;

    private int m_CurCount;

    public NpcBD(int pTemplateId, int pBirthProb, int pMaxCount)
    {
        this.NpcTemplateId = pTemplateId;
        this.BirthProb = pBirthProb;
        this.MaxCount = pMaxCount;
    }

    public void AddBirth()
    {
        m_CurCount ++;

    }

    public bool FinishBirth()
    {
        if(MaxCount <= -1)
        {
            return false;
        }

        return m_CurCount >= MaxCount;
    }
}
