/*
 * Tracks a drift mission: Progress mirrors the total drift distance that MissionDispose.DriftDis
 * adds up, a change queues a notice, and ClearData zeroes the total.
 */
using UnityEngine;

public class MissionDrift : MissionBase
{
    public MissionDrift( int pMissionId )
    {
        Init( pMissionId );
        AddMissionToDict( this );
        SetAchPro();
    }
    public override void SetAchPro()
    {
        bool show = false;
        if ( Progress != Save.GetMissionData().Drift )
        {
            show = true;
        }
        Progress = Save.GetMissionData().Drift;
        if ( show )
        {
            MissionDispose.GetShowMission( MissionId );
        }
    }
    public override void ClearData()
    {
        base.ClearData();
        Save.GetMissionData().Drift =0;
    }
}
