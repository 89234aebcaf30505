/// <summary>
/// Sets up NPC behaviour: CreateNpcAi maps an NAType to the Elude, Block or Pursue subclass and
/// binds it to its NPCObject through Init, returning null for any other type. Subclasses override
/// NpcUpdate for their ongoing logic and Reset to re-arm one-time triggers.
/// </summary>
public class NABase 
{
    protected NPCObject npcObject;

    public static NABase CreateNpcAi(NAType pNpcAIType, NPCObject pNpcObj)
    {
        NABase npcAI = null;

        switch(pNpcAIType)
        {
            case NAType.Elude: //逃跑
                npcAI = new NAElude();
                break;
            case NAType.Block: //挡道
                npcAI = new NABlock();
                break;
            case NAType.Pursue: //追赶
                npcAI = new NAPursue();
                break;
        }
        if(npcAI != null)
        {
            npcAI.Init(pNpcObj);
        }
        return npcAI;
    }

    public void Init(NPCObject pNpcObj)
    {
        this.npcObject = pNpcObj;
    }

    public virtual void NpcUpdate()
    {
    }

    public virtual void Reset()
    {
    }
}
