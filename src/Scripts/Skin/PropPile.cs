/*
 * Parses a level's prop spawn settings from XML into lists. PropPile and PropNormal read each prop
 * child, split its propId text on ';', and add one data object per id. Each object parses the
 * shared distance and probability fields from that same node. PropFix and GKCheckPoint read
 * "id:distance" pairs separated by ';' into PropFixData and skip pieces that have no colon. Every
 * list is empty rather than null when the node is missing.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class PropPileData
{
    public PropPileData(XmlNode pNode)
    {
        // Child nodes are read directly, so each prop entry needs propDis, propProb and
        // propNumProb children.
        propDis = CsvDispose.StringToInt(pNode.SelectSingleNode("propDis").InnerText, 0);
        propProb = CsvDispose.StringToInt(pNode.SelectSingleNode("propProb").InnerText, 0);
        propNumProb = CsvDispose.StrToDictIntInt(pNode.SelectSingleNode("propNumProb").InnerText);
    }

    /// <summary>
    /// Settable because the parent assigns it after construction, giving one copy per id.
    /// </summary>
    public int propId { get; set; }
    public int propDis { get; private set; }
    public int propProb { get; private set; }
    public Dictionary<int, int> propNumProb { get; private set; }
}

public class PropPile
{
    public PropPile(XmlNode pNode)
    {
        propPileList = new List<PropPileData>();

        if (pNode == null)
            return;

        XmlNodeList _propNodeList = pNode.SelectNodes("prop");
        foreach (XmlNode _propNode in _propNodeList)
        {
            // For example, "5;6" gives two entries with ids 5 and 6 and identical distance and
            // probabilities.
            int[] _propIds = CsvDispose.StringToInts(_propNode.SelectSingleNode("propId").InnerText, ';');
            foreach (int _propId in _propIds)
            {
                PropPileData _propPile = new PropPileData(_propNode);
                _propPile.propId = _propId;
                propPileList.Add(_propPile);
            }
        }
    }

    public List<PropPileData> propPileList { get; private set; }
}

public class PropNormalData
{
    public PropNormalData(XmlNode pNode)
    {
        propDis      = CsvDispose.StringToInt(pNode.SelectSingleNode("propDis").InnerText, 0);
        propProb     = CsvDispose.StringToInt(pNode.SelectSingleNode("propProb").InnerText, 0);
        propCount    = CsvDispose.StringToInt(pNode.SelectSingleNode("propCount").InnerText, 0);
    }

    /// <summary>
    /// Set by PropNormal after construction, one entry per id.
    /// </summary>
    public int propId { get; set; }
    public int propDis { get; private set; }
    public int propProb { get; private set; }
    public int propCount { get; private set; }
    public int curCount { get; set; }
}

public class PropNormal
{
    public PropNormal(XmlNode pNode)
    {
        propBirthList = new List<PropNormalData>();

        if (pNode == null)
            return;

        XmlNodeList _propNodeList = pNode.SelectNodes("prop");
        foreach (XmlNode _propNode in _propNodeList)
        {
            // Same expansion as PropPile: one data object per id listed, all built from this node.
            int[] _propIds = CsvDispose.StringToInts(_propNode.SelectSingleNode("propId").InnerText, ';');
            foreach (int _propId in _propIds)
            {
                PropNormalData _propNormalData = new PropNormalData(_propNode);
                _propNormalData.propId = _propId;
                propBirthList.Add(_propNormalData);
            }
        }
    }

    public List<PropNormalData> propBirthList { get; private set; }
}
public class PropFixData
{
   public PropFixData(int pPropId, int pPropDis)
    {
        PropId = pPropId;
        PropDis = pPropDis;       
    }
    public int PropId { get; set; }
    /// <summary>
    /// GKObject reads this as a checkpoint distance for the progress bar.
    /// </summary>
    public int PropDis { get; set; }
}
public class PropFix
{
    public PropFix(XmlNode pNode)
    {
        fixBirthList = new List<PropFixData>();

        if (pNode == null)
        {
            return;
        }

        // There can be several propId children, and the pairs from all of them are added in
        // document order.
        XmlNodeList _propNodeList = pNode.SelectNodes("propId");
        foreach (XmlNode _propNode in _propNodeList)
        {
            string[] _propSplit = _propNode.InnerText.Split(';');
            for (int _index = 0; _index < _propSplit.Length; _index++)
            {
                string[] _strSplit = _propSplit[_index].Split(':');
                // For example, "7:300;8" adds only (7,300).
                if (_strSplit.Length < 2)
                {
                    continue;
                }
                int _propId = CsvDispose.StringToInt(_strSplit[0], 0);
                int _propDis = CsvDispose.StringToInt(_strSplit[1], 0);
                fixBirthList.Add(new PropFixData(_propId, _propDis));
            }
        }
    }

    public List<PropFixData> fixBirthList { get; private set; }
}

public class GKCheckPoint
{
    public GKCheckPoint(XmlNode pNode)
    {
        checkPointList = new List<PropFixData>();

        if (pNode == null)
            return;

        // Reads the node's own text rather than its children. For example, "1:500;1:1000" gives
        // two checkpoints, at 500 and at 1000, which GKObject places and sends to the progress
        // bar.
        string[] _propSplit = pNode.InnerText.Split(';');
        for (int _index = 0; _index < _propSplit.Length; _index++)
        {
            string[] _strSplit = _propSplit[_index].Split(':');

            if (_strSplit.Length < 2)
                continue;

            int _propId = CsvDispose.StringToInt(_strSplit[0], 0);
            int _propDis = CsvDispose.StringToInt(_strSplit[1], 0);
            checkPointList.Add(new PropFixData(_propId, _propDis));
        }
    }
    public List<PropFixData> checkPointList { get; private set; }
}
