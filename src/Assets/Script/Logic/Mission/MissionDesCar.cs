/*
 * Tracks a car-destruction mission by copying the DesCarDict entry named by the CarType in
 * ConitionId into Progress. It queues a notice when that value changed, and ClearData zeroes the
 * entry.
 */
using UnityEngine;

public class MissionDesCar :MissionBase
{
    public MissionDesCar( int pMissionId )
    {
        Init( pMissionId );
        AddMissionToDict( this );
        SetAchPro();
    }
    public override void SetAchPro()
    {
        bool show = false;
        if ( Progress != Save.GetMissionData().DesCarDict[((CarType)ConitionId).ToString()] )
        {
            show = true;
        }
        Progress = Save.GetMissionData().DesCarDict[((CarType)ConitionId).ToString()];
        if ( show )
        {
            MissionDispose.GetShowMission( MissionId );
        }
    }
    public override void ClearData()
    {
        base.ClearData();
        Save.GetMissionData().DesCarDict[((CarType)ConitionId).ToString()] = 0;
    }
}
