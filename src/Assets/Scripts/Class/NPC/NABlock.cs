/*
 * Makes a blocking NPC: once it is within a configured distance ahead of the player, it steers
 * sideways toward the player's lane for a short random time, then stays passive until Reset.
 */
using UnityEngine;

//拦路Npc
public class NABlock : NABase 
{
    /// <summary>
    /// Set on the first trigger, so the block happens once per Reset even when no steering turned
    /// out to be needed.
    /// </summary>
    private bool m_HasBlock;

    public override void NpcUpdate()
    {
        if(m_HasBlock)
        {
            return;
        }

        // Positive when the NPC is ahead of the player.
        float dis = npcObject.GetPosition() - PlayerManager.GetPlayer().GetPosition();
        if(dis >= Config.BlockDisMin && dis <= Config.BlockDisMax)
        {
            m_HasBlock = true;
            float horDis = npcObject.GetHorLen() - PlayerManager.GetPlayer().GetHorLen();

            // Within 2 units sideways the NPC is already in the way, so it does not steer.
            if(Mathf.Abs(horDis) <= 2)
            {
                return;
            }

            //警察靠向玩家
            if (horDis > 0)
            {
                npcObject.EnterHorMove(MoveType.Left);
            }
            else
            {
                npcObject.EnterHorMove(MoveType.Right);
            }

            // StopHorTurn is handed to TimeManager with a random value between 0.1 and 0.4, which
            // ends the sideways move.
            TimeManager.AddTimeBack(StopHorTurn, 0, Random.Range(0.1f, 0.4f));
        }
    }

    private void StopHorTurn(object[] pArgs)
    {
        npcObject.StopHorTurn();
    }

    public override void Reset()
    {
        m_HasBlock = false;
    }
}
