/*
 * Makes a fleeing NPC: when a car is detected ahead, the NPC shifts sideways by 15 to 19 units
 * toward the side reporting the greater distance. It then waits for a TimeManager callback before
 * it can react again.
 */
using UnityEngine;

//逃跑
public class NAElude : NABase 
{
    private int m_CarLayer;

    private bool m_HasMove;

    public NAElude()
    {
        // Bit mask for the "Car" layer, passed to FrontHasCar.
        m_CarLayer = 1 << LayerMask.NameToLayer("Car");
    }

    public override void NpcUpdate()
    {
        if(npcObject.NpcModel == null 
            || m_HasMove)
        {
            return;
        }

        //如果左右前方有车
        if (!npcObject.FrontHasCar(20, m_CarLayer))
        {
            return;
        }
        m_HasMove = true;

        // Start values that GetLeftRightDis may overwrite. If both stay 100, no move is made and
        // no callback is scheduled, so m_HasMove stays set until Reset.
        float leftDis = 100;
        float rightDis = 100;
        //如果左右前方没有车辆
        npcObject.GetLeftRightDis(10, ref leftDis, ref rightDis);

        if(leftDis == 100 && rightDis == 100)
        {
            return;
        }

          
        // Random.Range with ints excludes the upper bound, giving 15 to 19. For example, left 8
        // and right 4 give a negative offset such as -17, while equal distances give a positive
        // one.
        int randomValue = Random.Range(15, 20);
        float lenVal = leftDis > rightDis ? -randomValue : randomValue;
        npcObject.SetHorHitMove(lenVal);

        TimeManager.AddTimeBack(ResetMoveState, 0, 1);
    }

    public override void Reset()
    {
        m_HasMove = false;
    }

    private void ResetMoveState(object[] pArgs)
    {
        m_HasMove = false;
    }
}
