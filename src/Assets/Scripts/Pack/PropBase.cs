/*
 * Defines prop classes, builds pack contents from CSV rows, and applies the effect of a prop
 * object the player touches. PackProp reads a prop's row and, for combo props, its PackPropData
 * row. It splits fixed entries into id and count and random entries into id, count and weight.
 * GetProp then returns every fixed entry plus at most one weighted random pick.
 * PropEvent.DoPropEvent acts on a touched object by its handle type, updating run coins,
 * achievements, buffs and sounds. RewardPropMgr and PropEvent hold static lists that persist until
 * their Release methods clear them.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 道具基类
/// </summary>
public class PropBase
{
    public int PropId;
    public PropBase()
    {

    }
    /// <summary>
    /// 获取道具
    /// </summary>
    public virtual void GetProp()
    {
        Debug.Log("Prop+1");
    }
    /// <summary>
    /// 使用道具
    /// </summary>
    public virtual void UseProp()
    {
        Debug.Log("Prop-1");
    }
}

/// <summary>
/// 普通道具
/// </summary>
public class CommonProp : PropBase
{
    public CommonProp(int pPropId)
    {
        PropId = pPropId;
    }
    /// <summary>
    /// 获取道具
    /// </summary>
    public override void GetProp()
    {
        base.GetProp();
    }
    /// <summary>
    /// 使用道具
    /// </summary>
    public override void UseProp()
    {
        base.UseProp();
    }
}

/// <summary>
/// buff道具
/// </summary>
public class BuffProp : PropBase
{
    public BuffProp(int pPropId)
    {
        PropId = pPropId;
    }
    /// <summary>
    /// 使用道具
    /// </summary>
    public override void UseProp()
    {
        // The prop's Value column is parsed as an integer buff id; a non-numeric value makes
        // int.Parse throw.
        BuffManager.Instance.UseBuff(int.Parse(CsvTable<Prop>.GetRow(PropId).Value));
    }
}

/// <summary>
/// 坐骑道具
/// </summary>
public class CarProp : PropBase
{
    public CarProp(int pPropId)
    {
        PropId = pPropId;
    }
    /// <summary>
    /// 获取道具
    /// </summary>
    public override void GetProp()
    {
        Debug.Log("Get a new Car");
    }
}

public class PackProp : PropBase
{
    // 道具数量
    int m_PropCount;
    // 随机道具列表
    Dictionary<int, int> m_PropDict = new Dictionary<int, int>();
    /// <summary>
    /// Along with m_PropDict, which holds each random id's weight, these map fixed ids to counts
    /// and random ids to the count granted when that id is drawn.
    /// </summary>
    Dictionary<int, int> m_FixPropDict = new Dictionary<int, int>();
    Dictionary<int, int> m_RanPropDict = new Dictionary<int, int>();
    // 道具列表
    List<PropInfo> m_PropList = new List<PropInfo>();

    /// <summary>
    /// 已知Id类型为组合道具
    /// </summary>
    /// <param name="pPropId">道具Id</param>
	public PackProp(int pPropId)
    {

        PropId = pPropId;
        m_FixPropDict.Clear();
        m_RanPropDict.Clear();
        PropDispose();
    }

    /// <summary>
    /// 道具处理
    /// </summary>
    void PropDispose()
    {
        // A combo prop takes its contents from its PackPropData row. Any other type becomes a
        // single fixed entry of itself, with its Value column as the count and no random entries,
        // so GetProp returns just that entry.
        int propType = CsvTable<Prop>.GetRow(PropId).Type;
        if (propType == (int)PackPropType.ComboProp)
        {
            SetFixPropList();
            SetRanPropList();
        }
        else
        {
            if (CsvTable<Prop>.GetRow(PropId).Value != string.Empty)
            {
                m_PropCount = int.Parse(CsvTable<Prop>.GetRow(PropId).Value);
                m_FixPropDict.Add(PropId, m_PropCount);
            }
            else
            {
                Debug.Log("Prop" + PropId + " Value is null");
            }
        }
    }

    /// <summary>
    /// 获取道具
    /// </summary>
    /// <returns></returns>
    public new List<PropInfo> GetProp()
    {
        // Entries are appended to m_PropList, which is never cleared. Each further call on the
        // same instance therefore adds the fixed entries again after those returned before.
        foreach (KeyValuePair<int, int> fixprop in m_FixPropDict)
        {
            PropInfo propinfo = new PropInfo();
            propinfo.PropId = fixprop.Key;
            propinfo.PropCount = fixprop.Value;
            m_PropList.Add(propinfo);
        }
        // A result of 0 means no random prop, which is also what an empty weight table gives.
        int ranId = GetProbability(m_PropDict);
        if (ranId != 0)
        {
            PropInfo propinfo = new PropInfo();
            propinfo.PropId = ranId;
            propinfo.PropCount = m_RanPropDict[ranId];
            m_PropList.Add(propinfo);
        }
        return m_PropList;
    }

    /// <summary>
    /// 获得概率对应 Id值
    /// </summary>
    /// <param name="pDict">pDict 字典</param>
    /// <returns></returns>
    int GetProbability(Dictionary<int, int> pDict)
    {
        int MaxRate = 0;        //保存概率之和
        int GetId = 0;          //保存最后查找出的ID	
        foreach (KeyValuePair<int, int> pair in pDict)
        {
            MaxRate += pair.Value;
        }
        // The draw runs from 0 to MaxRate - 1, with entries taken in enumeration order. With
        // weights {2001: 30, 2002: 70}, draws 0 to 29 pick 2001, and draws 30 to 99 pick 2002 once
        // 30 is subtracted.
        int nRandom = UnityEngine.Random.Range(0, MaxRate);
        foreach (KeyValuePair<int, int> pair in pDict)
        {
            if (nRandom < pair.Value)
            {
                GetId = pair.Key;
                break;
            }
            nRandom -= pair.Value;
        }
        return GetId;
    }

    void SetFixPropList()
    {
        string FixPropStr;
        PackPropData dataFix = CsvTable<PackPropData>.GetRow(PropId);
        if (dataFix == null)
        {
            Debug.LogError("can not find PackPropData of " + PropId);
            return;
        }
        FixPropStr = dataFix.FixProp;
        // FixProp is a list of id:count pairs split by ';'. "1001001:2;1001002:1;" gives two
        // entries, and the empty trailing piece is skipped. A piece with only an id gets count 0,
        // and a repeated id makes Add throw.
        string[] s = FixPropStr.Split(';');
        for (int i = 0; i < s.Length; i++)
        {
            if (!s[i].Equals(string.Empty))
            {
                PropInfo fProp = new PropInfo();
                string[] m = s[i].Split(':');
                for (int j = 0; j < m.Length; j++)
                {
                    if (j == 0)
                    {
                        fProp.PropId = int.Parse(m[j]);
                    }
                    else
                    {
                        fProp.PropCount = int.Parse(m[j]);
                    }
                }
                m_FixPropDict.Add(fProp.PropId, fProp.PropCount);
            }
        }
    }

    void SetRanPropList()
    {
        string RanPropStr;
        PackPropData dataRan = CsvTable<PackPropData>.GetRow(PropId);
        RanPropStr = dataRan.RanProp;
        // RanProp pieces are id,count,weight triples, so "2001,3,40" stores weight 40 in
        // m_PropDict and count 3 in m_RanPropDict. A repeated id keeps its first triple.
        string[] s = RanPropStr.Split(';');
        for (int i = 0; i < s.Length; i++)
        {
            if (!s[i].Equals(string.Empty))
            {
                PropInfo ranProp = new PropInfo();
                string[] m = s[i].Split(',');
                if (m.Length == 3)
                {
                    if (!m_PropDict.ContainsKey(int.Parse(m[0])))
                    {
                        m_PropDict.Add(int.Parse(m[0]), int.Parse(m[2]));
                        ranProp.PropId = int.Parse(m[0]);
                        ranProp.PropCount = int.Parse(m[1]);
                    }
                }
                else
                {
                    Debug.Log("the csv is wrong" + m.Length);
                }
                // After a malformed piece or a repeated id, ranProp still has PropId 0 and count
                // 0, so key 0 enters m_RanPropDict. GetProp never reads it, because a draw of 0
                // means no random prop.
                if (!m_RanPropDict.ContainsKey(ranProp.PropId))
                {
                    m_RanPropDict.Add(ranProp.PropId, ranProp.PropCount);
                }
            }
        }
    }
}

public class CollectionProp : PropBase
{
    public CollectionProp()
    {
    }
    /// <summary>
    /// 获取道具
    /// </summary>
    public override void GetProp()
    {

    }
}

public class PropInfo
{
    public PropInfo()
    {
    }
    /// <summary>
    /// 道具ID
    /// </summary>
    /// <value>The prop identifier.</value>
    public int PropId { get; set; }
    /// <summary>
    /// 道具数
    /// </summary>
    /// <value>The prop count.</value>
    public int PropCount { get; set; }
}

public class FixPropInfo : PropInfo
{
    public FixPropInfo()
    {

    }
}
public class RanPropInfo : PropInfo
{
    public RanPropInfo()
    {

    }
}

/// <summary>
/// 普通道具奖励管理类
/// </summary>
public class RewardPropMgr
{
    /// <summary>
    /// 普通道具组合列表
    /// </summary>
    public static List<PropInfo> PropList = new List<PropInfo>();


    /// <summary>
    /// 获取道具组合
    /// </summary>
    /// <returns>The prop list.</returns>
    public static List<PropInfo> GetPropList()
    {
        return PropList;
    }

    /// <summary>
    /// 释放道具组合
    /// </summary>
    public static void Release()
    {
        PropList.Clear();
    }
}
/// <summary>
/// 道具效果
/// </summary>
public class PropEvent
{
    static GameObject m_GatCoinFx;

    #region 道具拾取/拾取类型为金币
    public static List<int> PropGatList = new List<int>();
    public static void ReleasePropGatDict()
    {
        PropGatList.Clear();
    }

    #endregion

    /// <summary>
    /// 道具效果触发
    /// </summary>
    /// <param name="pPropObj">道具对象</param>
    public static void DoPropEvent(GameObject pPropObj)
    {
        // HandleType decides the action, while the prop row supplies the achievement category and
        // the sound id.
        int HandleType = pPropObj.GetComponent<PropObject>().PropHandleType;
        int PID = pPropObj.GetComponent<PropObject>().PropId;
        PropCanGat PropType = (PropCanGat)CsvTable<Prop>.GetRow(PID).Type;
        int Sound = CsvTable<Prop>.GetRow(PID).Sound;
        switch (HandleType)
        {
            case (int)PropHandleEvent.Candy:
                // While magnet attraction is active, none of the coin bookkeeping runs and only
                // the coin effect is shown. A sound id of 0 returns before anything else,
                // including the effect.
                if (!MagnetBuff.isAttract)
                {
                    if (Sound == 0) return;
                    AudioManager.Instance.PlayAudio(Sound);
                    AchDispose.GatProp(PropType, 1);
                    // 加速就会获取的金币
                    if (PropType == PropCanGat.BigCoin ||
                        PropType == PropCanGat.PileCoin)
                    {
                        GirlVoiceControl.instance.Speak(GirlVoiceType.GetCoins);
                    }
                    // Coins go to the run counter PackManager.Coin, not the saved balance. The UI
                    // receives a copy, so anything it writes through the ref leaves Coin
                    // unchanged.
                    PackManager.Coin += pPropObj.GetComponent<PropObject>().Prop;
                    int texttemp = PackManager.Coin;
                    UIManager.GetUI<UIGame>().UpdateCollectedCoins(ref texttemp);


                    GKManager.PickupProp(PID);
                }
                GatFxManager.ShowCoinFx();
                break;
            //宝箱
            case (int)PropHandleEvent.Chest:
                GirlVoiceControl.instance.Speak(GirlVoiceType.GetChest);
                AchDispose.GatProp(PropType, 1);
                GKManager.PickupProp(PID);
                // For a chest, Prop is read as a buff id, and the object is destroyed after use.
                BuffManager.Instance.UseBuff(pPropObj.GetComponent<PropObject>().Prop);
                UnityEngine.Object.Destroy(pPropObj);
                break;
            case (int)PropHandleEvent.Clock:
                float addTime = pPropObj.GetComponent<PropObject>().Prop;
                if (addTime > 0)
                {
                    GirlVoiceControl.instance.Speak(GirlVoiceType.PassCheckPoint);
                    AudioManager.Instance.PlayAudio(Config.PointAudio);
                    // Zeroing Prop means any later trigger of the same clock adds no time, since
                    // the check above needs a positive value.
                    pPropObj.GetComponent<PropObject>().Prop = 0;
                    EventManager.TriggerEvent(EventKey.GKAddTime, false, new object[] { addTime });
                }
                break;
            case (int)PropHandleEvent.Key:
                GatFxManager.ShowSpFx();
                AchDispose.GatProp(PropType, 1);
                AudioManager.Instance.PlayAudio(Sound);
                GKManager.PickupProp(pPropObj.GetComponent<PropObject>().PropId);
                UnityEngine.Object.Destroy(pPropObj);
                break;
            case (int)PropHandleEvent.Stop:
                GKManager.GKStop(false);
                break;
            //个人化的多图 道具障碍
            case (int)PropHandleEvent.Bomb:
                // A bomb's Prop is a buff id, and the object is left in place.
                BuffManager.Instance.UseBuff(pPropObj.GetComponent<PropObject>().Prop);
                break;
            case (int)PropHandleEvent.CoinDict: //list gat1 only
                GatFxManager.ShowSpFx();
                if (Sound == 0) return;
                AudioManager.Instance.PlayAudio(Sound);
                int eventId = pPropObj.GetComponent<PropObject>().Prop;
                // Each event id is recorded only once in PropGatList, which keeps it until
                // ReleasePropGatDict clears the list.
                if (!PropGatList.Contains(eventId))
                {
                    PropGatList.Add(pPropObj.GetComponent<PropObject>().Prop);
                }
                UnityEngine.Object.Destroy(pPropObj);
                break;
        }
    }
}
