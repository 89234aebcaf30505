/*
 * Static lookups for level display text, plus a parser for NPC spawn strings. The static
 * constructor fills two dictionaries keyed by GKType, one holding type names and one holding
 * progress titles. The getters return null for a type with no entry, because TryGetValue replaces
 * the empty-string starting value with the default when the key is missing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GKDispose
{
    static GKDispose()
    {
        gkTypeNameDict = new Dictionary<GKType, string>() 
        {
            { GKType.gather,    "收集赛" },
            { GKType.chase,     "追逐赛" },
            { GKType.overtake,  "超车赛" },
            { GKType.time,      "计时赛" },
            { GKType.drifting,  "漂移赛" },
            { GKType.elude,     "躲避赛" },
            { GKType.destroy,   "摧毁赛" },
            { GKType.combo,     "COMBO"  },
            { GKType.strike,    "撞击赛" },
            { GKType.Qualifying, "排位赛" },
        };

        progressTitleDict = new Dictionary<GKType, string>()
        {
            { GKType.gather,    "收集道具" },
            { GKType.chase,     "排名" },
            { GKType.overtake,  "惊险超车" },
            { GKType.time,      "剩余时间" },
            { GKType.drifting,  "漂移距离" },
            { GKType.elude,     "撞击次数" },
            { GKType.destroy,   "摧毁车辆" },
            { GKType.combo,     "连续超车" },
            { GKType.strike,    "摧毁大车" },
            { GKType.Qualifying, "排名" },
        };
    }

    public static Dictionary<GKType, string> gkTypeNameDict;

    public static string GetGKTypeName(GKType pGKType)
    {
        string _name = string.Empty;
        gkTypeNameDict.TryGetValue(pGKType, out _name);
        return _name;
    }

    public static Dictionary<GKType, string> progressTitleDict;
    public static string GetProgressTitle(GKType pGKType)
    {
        string _name = string.Empty;
        progressTitleDict.TryGetValue(pGKType, out _name);
        return _name;
    }

    /// <summary>
    /// Parses ';'-separated entries of two or three comma-separated ints, passing 0 as the
    /// StringToInt fallback. For example, "3,1;2,0,4" gives (3,1,0) and (2,0,4). Entries with fewer
    /// than two parts are skipped, including the empty piece after a trailing ';'.
    /// </summary>
    public static List<NpcBD> GetNpcBD(string pValue)
    {
        List<NpcBD> _npcBDList = new List<NpcBD>();
        if (string.IsNullOrEmpty(pValue))
        {
            return _npcBDList;
        }
        int _num, _moveState, _moveType;
        string[] _sn = pValue.Split(';');
        foreach (string tempstr in _sn)
        {
            string[] _invokeInfo = tempstr.Split(',');
            if (_invokeInfo.Length < 2)
            {
                continue;
            }
            _num = CsvDispose.StringToInt(_invokeInfo[0], 0);
            _moveState = CsvDispose.StringToInt(_invokeInfo[1], 0);
            // The third value is optional and is 0 when omitted.
            _moveType = _invokeInfo.Length > 2 ? CsvDispose.StringToInt(_invokeInfo[2], 0) : 0;
            NpcBD temp = new NpcBD(_num, _moveState, _moveType);
            _npcBDList.Add(temp);
        }
        return _npcBDList;
    }
}
