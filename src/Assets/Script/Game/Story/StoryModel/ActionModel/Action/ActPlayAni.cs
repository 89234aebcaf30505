/*
 * Story action that plays a sequence of animations on a CG object and completes when the
 * animation's timer ends.
 */
using System;
using System.Xml;
using UnityEngine;

public class AniData {
    public float animTime;
    public CgAnimType cgAnimType;
    public float Speed;
}

public class ActPlayAni : ActionBase {
    public ActPlayAni (int pStoryId, int pIndex, XmlNode pNode) {
        Init(pStoryId, pIndex, pNode);
        m_CGObjId = XMLManager.GetStr(pNode, "cgObjId", string.Empty);
        m_AniStr = XMLManager.GetStr(pNode, "anis", string.Empty);
    }

    private string m_CGObjId;
    private string m_AniStr;

    public override void EntryAction () {
        base.EntryAction();
        CgEventHandle[] vHands = new CgEventHandle[3];
        for (int i = 0; i < vHands.Length; i ++) {
            vHands[i] = null;
        }
        // If the CG object can't be found, the action logs an error and never finishes.
        if (GetCgObject() == null) {
            Debug.LogError("cgObject is null of " + m_CGObjId);
            return;
        }
        CgAnimInfo vInfo = new CgAnimInfo(this.GetCgObject().m_CgObjMod, GetAniData(), vHands);
        // FinishPlay runs when the animation timer ends and completes this action.
        TimerEndHandle vTimeEnd = new TimerEndHandle(FinishPlay);
        CgAnim vCgAnim = new CgAnim(vInfo, vTimeEnd);
        vCgAnim.Play();
    
    }

    public CgObject GetCgObject () {
        return CGManager.GetCGObject(m_CGObjId);
    }
    /// <summary>
    /// Parses "type:time:speed" entries separated by ';'. Example: "2:1.5:1;0:0.5:2" gives type 2
    /// for 1.5 at speed 1, then type 0 for 0.5 at speed 2. Each entry needs all three parts or the
    /// indexing throws. An empty string gives no entries.
    /// </summary>
    public AniData[] GetAniData () {
        if (string.IsNullOrEmpty(m_AniStr)) {
            return new AniData[0];
        }
        string[] vStrs = m_AniStr.Split(';');
        AniData[] vDatas = new AniData[vStrs.Length];
        for (int i = 0; i < vStrs.Length; i ++) {
            string[] vTempStrs = vStrs[i].Split(':');
            AniData vData = new AniData();
            vData.cgAnimType = (CgAnimType)CsvDispose.StringToInt(vTempStrs[0], 0);
            vData.animTime = CsvDispose.StringToFloat(vTempStrs[1]);
            vData.Speed = CsvDispose.StringToFloat(vTempStrs[2]);
            vDatas[i] = vData;
        }
        return vDatas;
    }

    private void FinishPlay (params object[] pArgs) {
        StoryManager.FinishAction(this);
    }
}
