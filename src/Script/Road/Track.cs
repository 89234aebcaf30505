/*
 * Builds a track from an XML node: the id, name and skyboxId attributes, then one UseRoad per
 * child node with id, count and an optional skyboxId. A failed number parse leaves 0, and a
 * missing required attribute throws.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;

public class Track {

	public int trackId;
    public string name;
    public int skyboxId;

	public List<UseRoad> useRoadList;

    public void Init(XmlNode pTrackNode)
    {
        int.TryParse(pTrackNode.Attributes["id"].Value, out trackId);
        this.name = pTrackNode.Attributes["name"].Value;
        int.TryParse(pTrackNode.Attributes["skyboxId"].Value, out skyboxId);


		XmlNodeList slXmlNodeList = pTrackNode.ChildNodes;
		this.useRoadList = new List<UseRoad>();
		foreach(XmlNode sl in slXmlNodeList)
		{
			UseRoad useRoad = new UseRoad();
			int.TryParse(sl.Attributes["id"].Value, out useRoad.roadId);
			int.TryParse(sl.Attributes["count"].Value, out useRoad.roadCount);
			XmlAttribute attribute = sl.Attributes["skyboxId"];
			if(attribute != null)
				int.TryParse(attribute.Value, out useRoad.skyboxId);
			
			this.useRoadList.Add(useRoad);
		}
    }
}
