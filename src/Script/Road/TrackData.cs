/*
 * Parses Config/Track.xml into tracks keyed by id under the definitions root and looks them up. A
 * missing root logs and leaves the map empty, and a duplicate track id makes Dictionary.Add throw.
 * GetTrack logs and returns null for unknown ids.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class TrackData
{
    private Dictionary<int, Track> m_TrackItemDict;

    public static readonly TrackData Instance = new TrackData();

    public void SetTrackData()
    {
        m_TrackItemDict = new Dictionary<int, Track>();

        string fullPath = "Config/Track.xml";
        string contentText = AssetCache.GetInstance().GetText(fullPath);

        XmlDocument xmlDoc = XMLManager.Instance.LoadXMLFile(contentText);
        XmlNode root = xmlDoc.SelectSingleNode("definitions");

        if (root == null)
        {
            Debug.Log("xml root is null");
            return;
        }

        XmlNodeList trackNodeList = root.ChildNodes;
        foreach (XmlNode trackNode in trackNodeList)
        {
            Track track = new Track();
            track.Init(trackNode);
            m_TrackItemDict.Add(track.trackId, track);
        }
    }

    public Track GetTrack(int pTrackId)
    {
        Track track = null;

        if (!m_TrackItemDict.TryGetValue(pTrackId, out track))
        {
            Debug.LogError("can not find track of " + pTrackId.ToString());
        }

        return track;
    }
}
