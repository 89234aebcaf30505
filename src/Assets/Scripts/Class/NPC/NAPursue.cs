//追赶玩家 （警察使用)
public class NAPursue : NABase 
{
    /// <summary>
    /// Makes sure the lane-matching move starts only once per Reset.
    /// </summary>
    private bool m_InPlayerFront;
    private float m_Dis;

    public override void NpcUpdate()
    {
        // Positive when the NPC is ahead; from 2 units ahead it moves to the player's horizontal
        // offset.
        m_Dis = npcObject.GetPosition() - PlayerManager.GetPlayer().GetPosition();
        if(m_Dis >= 2f && !m_InPlayerFront)
        {
            m_InPlayerFront = true;

            float horLen = PlayerManager.GetPlayer().GetHorLen();

            npcObject.HorMoveTo(horLen, 10);
        }
        // Checked on every update: at PursueStopLen ahead, the NPC stops and policeCanHit is set.
        if (m_Dis >= Config.PursueStopLen)
        {
            npcObject.StopMove();

            npcObject.policeCanHit = true;
        }
    }

    public override void Reset()
    {
        m_InPlayerFront = false;
    }
}
