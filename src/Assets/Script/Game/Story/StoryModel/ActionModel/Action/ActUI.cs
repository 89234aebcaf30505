/*
 * Story action that shows a tutorial highlight described by its node and passes itself to Tutorial
 * on entry.
 */
using System.Xml;
using UnityEngine;

public class ActUI : ActionBase {
    public ActUI (int pStoryId, int pIndex, XmlNode pNode) {
        Init(pStoryId, pIndex, pNode);
        InitNode(pNode);
    }
    /// <summary>
    /// Used by ActOverTake. The base Init gets no node, so the type is set here. path and msg are
    /// assigned after InitNode so that they override the node's values.
    /// </summary>
    public ActUI (int pStoryId, int pIndex, XmlNode pNode, string pPath, string pMsg) {
        Init(pStoryId, pIndex, null);
        actionType = ActionType.UI;
        InitNode(pNode);
        path = pPath;
        msg = pMsg;
    }

    #region propertys
    public string path {
        get;
        set;
    }
    public int arrowDir {
        get;
        private set;
    }
    public Vector2 offset {
        get;
        private set;
    }
    public bool isClickedOnce {
        get;
        private set;
    }
    public bool isClickEnable {
        get;
        private set;
    }
    public string msg
    {
        get;
        private set;
    }
    #endregion

    private void InitNode (XmlNode pNode) {
        path = XMLManager.GetStr(pNode, "path", string.Empty);
        arrowDir = XMLManager.GetInt(pNode, "arrowDir", 0);
        // offset is read as "x,y".
        offset = CsvDispose.StringToVector2(XMLManager.GetStr(pNode, "offset", string.Empty), ',');
        // Both click flags default to 1, so they are true unless the node gives 0 or less.
        isClickedOnce = XMLManager.GetInt(pNode, "clickedOnce", 1) > 0;
        isClickEnable = XMLManager.GetInt(pNode, "clickEnable", 1) > 0;
        msg = XMLManager.GetStr(pNode, "msg", string.Empty);
    }

    public override void EntryAction () {
        base.EntryAction();
        
        Tutorial.instance.OnShow(this);
    }
}
