/*
 * Groups a road item, its point transform and a skybox id into one object, all set together by the
 * constructor.
 */
using UnityEngine;

/// <summary>
/// 预先加载路.
/// </summary>
public class WaitLoadRoad
{
    public RoadItem roadItem;
    public Transform roadPoint;
    public int skyboxId;

    public WaitLoadRoad(RoadItem pRoadItem,Transform pRoadPoint,int pSkyboxId)
    {
        roadItem = pRoadItem;
        roadPoint = pRoadPoint;
        skyboxId = pSkyboxId;
    }
}
