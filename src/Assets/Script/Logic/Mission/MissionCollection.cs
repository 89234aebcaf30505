/*
 * Keeps a prop-collection mission's Progress in step with saved counters and zeroes those counters
 * when the mission is cleared. A ConitionId of -1 reads the mission save's CollectPropDict. Any
 * other value is a Prop table row, and that row's Type picks an entry in the achievement save's
 * GatPropDict.
 */
using UnityEngine;

public class MissionCollection : MissionBase
{
    public MissionCollection( int pMissionId )
    {
        Init( pMissionId );
        // AddMissionToDict runs before SetAchPro because SetAchPro may call GetShowMission, and
        // that method looks this id up in MissionManager.Instance.MissionDict.
        AddMissionToDict( this );
        SetAchPro();
    }

    public override void SetAchPro()
    {
        // Both branches follow the same pattern: compare the stored counter with Progress, copy
        // it, and call GetShowMission to queue a progress notice only when it changed.
        if ( ConitionId == -1 )
        {
            bool show = false;
            if ( Progress != Save.GetMissionData().CollectPropDict[ (( PropCanGat )ConitionId ).ToString()] )
            {
                show = true;
            }
            Progress = Save.GetMissionData().CollectPropDict[ (( PropCanGat )ConitionId ).ToString()];
            if ( show )
            {
                MissionDispose.GetShowMission( MissionId );
            }
        }
        else
        {
            int PropCanGatType = CsvTable<Prop>.GetRow( ConitionId ).Type;
            // A Prop row of Type 0 has no counter, so Progress is left untouched.
            if ( PropCanGatType == 0 )
            {
                return;
            }
            string GetPropString = (( PropCanGat )PropCanGatType).ToString();
            int GetPropNum = 0;
            // On a miss TryGetValue leaves GetPropNum at 0, so after the error log Progress
            // becomes 0.
            if ( !Save.GetAchSaveData().GatPropDict.TryGetValue( GetPropString, out GetPropNum ) )
            {
                ToolLog.LogError( LogUser.All, "can not find GatProp of ", GetPropString );
            }
            bool show = false;
            if ( Progress != GetPropNum )
            {
                show = true;
            }
            Progress = GetPropNum;
            if ( show )
            {
                MissionDispose.GetShowMission( MissionId );
            }
        }
    }
    public override void ClearData()
    {
        base.ClearData();
        if ( ConitionId == -1 )
        {
            Save.GetMissionData().CollectPropDict[(( PropCanGat )ConitionId).ToString()] = 0;
        }
        else
        {
            // Uses the same key as SetAchPro, so the counter this mission reads starts again from
            // zero.
            int pPropCanGatType = CsvTable<Prop>.GetRow( ConitionId ).Type;
            Save.GetAchSaveData().GatPropDict[(( PropCanGat )pPropCanGatType).ToString()] = 0;
        }
    }
}
