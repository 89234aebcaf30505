/*
 * Parses a level's cg node into a list of object descriptions, one for each cgObj child. Each
 * field falls back to a default when absent. Rotation text is split on commas into a Vector3 and
 * defaults to "0,0,0". A null node gives an empty list.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;

public class CGObjectData
{
    public CGObjectData(XmlNode pNode)
    {
        cgObjId = XMLManager.GetStr(pNode, "cgObjId", string.Empty);
        modelId = XMLManager.GetInt(pNode, "modelId", 0);
        headPath = XMLManager.GetStr(pNode, "headPath", string.Empty);
        birthPoint = XMLManager.GetStr(pNode, "birthPoint", string.Empty);
        cgObjType = XMLManager.GetInt(pNode, "cgObjType", 0);
        string _temp = XMLManager.GetStr(pNode, "rotation", "0,0,0");
        rotation = CsvDispose.StringToVector3(_temp, ',');
        cgObjFxInfo = XMLManager.GetStr(pNode, "cgObjFx", string.Empty);
    }
    public string cgObjId { get; private  set; }
    public int modelId { get; private set; }
    public string headPath { get; private set; }
    public string birthPoint { get; private set; }
    public int cgObjType { get; private set; }
    public Vector3 rotation { get; private set; }
    public string cgObjFxInfo { get; private set; }
}

public class CGData
{
    public List<CGObjectData> cgObjectList;

    public CGData(XmlNode pNode)
    {
        cgObjectList = new List<CGObjectData>();

        if (pNode == null)
            return;
        XmlNodeList _cgNodeList = pNode.SelectNodes("cgObj");
        foreach(XmlNode _cgNode in _cgNodeList)
        {
            CGObjectData _cgObject = new CGObjectData(_cgNode);
            cgObjectList.Add(_cgObject);
        }
    }
}
