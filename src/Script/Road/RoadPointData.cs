/*
 * Lays out the whole track in advance: each road is placed at the previous road's roadLink anchor,
 * the chain of anchors is queued for LoadRoad, and every road's line points are gathered in world
 * space into one polyline. The polyline's length sets the duration of a paused HOTween cursor
 * tween, so tween time equals distance and GetPoint can return the pose at any distance along the
 * track. CreateRoadPoint must run before the other members are used.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;

public class RoadPointData
{
    private GameObject m_RoadRoot;

    private List<Transform> m_RoadPointList;
    private Transform m_CurRoadPoint;
    private List<Vector3> m_LinePointList;
    private Vector3[] m_RoadPoints;
    private PlugVector3Path m_PlugVector3Path;
    /// <summary>
    /// Sum of the polyline segment lengths, truncated to int.
    /// </summary>
    private int m_RoadAllLen;

    private GameObject m_CursorObject;
    private Tweener m_CursorTweener;

    public Vector3[] RoadPoints
    {
        get { return m_RoadPoints; }
    }

    /// <summary>
    /// Dequeues anchors in the same order CreateNextRoad dequeues roads, and returns null once
    /// empty.
    /// </summary>
    public Transform GetNextPoint()
    {
        Transform transform = null;

        if (m_RoadPointList.Count > 0)
        {
            transform = m_RoadPointList[0];
            m_RoadPointList.RemoveAt(0);
        }

        return transform;
    }

    /// <summary>
    /// Static alias of the most recent m_RoadPoints array.
    /// </summary>
    public static Vector3[] MyPoints;

    public void CreateRoadPoint(List<UseRoad> pAllUseRoadList)
    {
        m_RoadPointList = new List<Transform>();
        m_LinePointList = new List<Vector3>();

        GameObject.Destroy(m_RoadRoot);
        m_CurRoadPoint = null;
        m_RoadRoot = new GameObject("RoadRoot");
        // The root itself is the first anchor, so the first road is built at the root's origin.
        m_RoadPointList.Add(m_RoadRoot.transform);

        for (int i = 0; i < pAllUseRoadList.Count; i++)
        {
            CreateOnePoint(m_RoadRoot, pAllUseRoadList[i], i == pAllUseRoadList.Count - 1);
        }

        m_RoadPoints = new Vector3[m_LinePointList.Count];
        MyPoints = m_RoadPoints;
        m_LinePointList.CopyTo(m_RoadPoints);

        float tempLen = 0;
        // Example: points (0,0,0), (3,0,4), (3,0,10) give 5 + 6 = 11; an empty point list makes
        // this index throw.
        Vector3 tempBeforeVec = m_RoadPoints[0];
        for (int i = 1; i < m_RoadPoints.Length; i++)
        {
            tempLen += Vector3.Distance(tempBeforeVec, m_RoadPoints[i]);
            tempBeforeVec = m_RoadPoints[i];
        }
        m_RoadAllLen = (int)tempLen;

        SetCursor();
    }

    private void CreateOnePoint(GameObject pRoadRoot, UseRoad pUseRoad, bool pIsEnd)
    {
        GameObject gameObject = new GameObject("Road");
        gameObject.transform.parent = pRoadRoot.transform;
        string roadName = CsvTable<Road>.GetRow(pUseRoad.roadId).RoadName;
        RoadItem roadItem = RoadData.Instance.GetRoadItem(roadName);
        SceneElement sceneElement = roadItem.rl;

        // The first road sits at the root; later ones copy the world pose of the previous road's
        // roadLink.
        if (m_CurRoadPoint == null)
        {
            gameObject.transform.localPosition = new Vector3(0, 0, 0);
            gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        }
        else
        {
            gameObject.transform.position = m_CurRoadPoint.position;
            gameObject.transform.rotation = m_CurRoadPoint.rotation;
        }

        GameObject gameRoadLink = new GameObject("roadLink");
        gameRoadLink.transform.parent = gameObject.transform;
        gameRoadLink.transform.localPosition = sceneElement.GetPosition();
        gameRoadLink.transform.localRotation = Quaternion.Euler(sceneElement.GetEulerAngles());

        // This road's roadLink becomes both the placement of the next road and the next queued
        // anchor.
        m_CurRoadPoint = gameRoadLink.transform;
        m_RoadPointList.Add(m_CurRoadPoint);

        // Every road after the first skips its first line point.
        int beginIndex = m_LinePointList.Count > 0 ? 1 : 0;
        List<float[]> speLineList = roadItem.lpd.linePointList;
        int indexLen = speLineList.Count;
        for (int i = beginIndex; i < indexLen; i++)
        {
            GameObject gameObjectLinePoint = new GameObject("linkPoint");
            gameObjectLinePoint.transform.parent = gameObject.transform;
            gameObjectLinePoint.transform.localPosition = ToolMath.FloatsToVector3(speLineList[i]);
            // Read while the road's scale is still 1, since px is applied only after the loop,
            // whereas the roadLink anchor's world pose is read later and includes it.
            m_LinePointList.Add(gameObjectLinePoint.transform.position);
            GameObject.DestroyObject(gameObjectLinePoint);
        }

        gameObject.transform.localScale = new Vector3(roadItem.px, 1, 1);
    }

    private void SetCursor()
    {
        PlugVector3Path plugVector3Path = new PlugVector3Path(RoadPoints, false, PathType.Linear).OrientToPath();
        m_CursorObject = new GameObject("Cursor");
        // Duration equals the track length, with linear easing on a linear path, so tween time
        // maps one to one onto distance along the track.
        m_CursorTweener = HOTween.To(m_CursorObject.transform, m_RoadAllLen,
            new TweenParms().Prop("position", plugVector3Path).Ease(EaseType.Linear));
        m_CursorTweener.Pause();

        m_CursorObject.transform.localEulerAngles = new Vector3(0, 0, 0);
    }

    public PlugVector3Path GetPlugVector3Path()
    {
        return new PlugVector3Path(RoadPoints, false, PathType.Curved).OrientToPath();
    }

    public int GetRoadAllLen()
    {
        return m_RoadAllLen;
    }

    public void Release()
    {
        m_RoadPointList.Clear();
        GameObject.DestroyObject(m_RoadRoot);

        if (m_CursorObject != null)
        {
            GameObject.DestroyObject(m_CursorObject);
        }
    }

    /// <summary>
    /// Clamps to the track length and jumps the paused tween there; the same cursor transform is
    /// returned each time, so the next call moves it.
    /// </summary>
    public Transform GetPoint(float pRoadLen)
    {
        if (pRoadLen > m_RoadAllLen)
        {
            pRoadLen = m_RoadAllLen;
        }

        m_CursorTweener.position = pRoadLen;
        return m_CursorObject.transform;
    }
}
