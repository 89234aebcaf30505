/*
 * Builds the MissionBase subclass that matches a table row's MissionType, and each constructor
 * initializes itself, calls AddMissionToDict and syncs its progress.
 */
using UnityEngine;

public class MissionFactory
{
    public static void CreateMission( MissionType pType, int pId )
    {
        // The new object is not stored here, and an unknown type creates nothing.
        switch ( pType )
        {
            case MissionType.CompleteMatch:
                new MissionComplete( pId );
                break;
            case MissionType.DestroyCar:
                new MissionDesCar( pId );
                break;
            case MissionType.PropGat:
                new MissionCollection( pId );
                break;
            case MissionType.Drift:
                new MissionDrift( pId );
                break;
            case MissionType.OverTake:
                new MissionOverTake( pId );
                break;
            case MissionType.PropUse:
                new MissionUseProp( pId );
                break;
            default:
                break;
        }
    }
}
