/*
 * Singleton that holds the VIP tiers from the Vip CSV table, sorted by ascending VipCost, and
 * tracks which tier the player reaches next. On construction it finds the saved vipLevel in that
 * list, takes its bonus multiplier (1 if there is no match) and points index at the following
 * tier. Cost adds a recharge to the saved rmb. When the total reaches the next tier's cost, it
 * stores that tier's level and bonus, updates the login hint, pops a notice on first becoming VIP
 * and moves index on. Otherwise it refreshes the login window's gap text if that window is
 * showing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class VipSystem
{
    private VipSystem()
    {
        OnLoad();
    }

    private static VipSystem m_instance = new VipSystem();
    public static VipSystem instance
    {
        get
        {
            return m_instance;
        }
    }

    public float bonusTimes
    {
        get { return m_bonusTimes; }
    }

    public static bool isVipNow
    {
        get
        {
            return Save.GetPackData().isVip;
        }
    }

    List<Vip> vips;
    int index = -1;
    bool isTopVip;
    float m_bonusTimes;

    public void OnLoad()
    {
        if (vips == null)
        {
            Dictionary<int, Vip> table = CsvTable<Vip>.GetTable();
            vips = new List<Vip>();
            foreach (var kv in table)
            {
                vips.Add(kv.Value);
            }
            vips.Sort((one, other) => { return one.VipCost >= other.VipCost ? 1 : -1; });
            int vipLv = Save.GetPackData().vipLevel;
            // The index++ below maps a not-found level (-1) to 0, the cheapest tier, and a found
            // tier at position i to i+1, the next one.
            index = vips.FindIndex(one => one.VipLevel == vipLv);
            m_bonusTimes = 1;
            if (index >= 0)
            {
                m_bonusTimes = vips[index].VipBonusTimes;
            }
            index++;
            CheckTopVip();
        }
    }

    public void Cost(float rmbValue)
    {
        if (!isTopVip)
        {
            PackData pack = Save.GetPackData();
            pack.rmb += rmbValue;
            // Only the single next tier is compared per call, so one large recharge advances at
            // most one level here.
            bool vipCondition = pack.rmb >= vips[index].VipCost;
            if (vipCondition)
            {
                bool wasVip = pack.isVip;
                Save.GetPackData().vipLevel = vips[index].VipLevel;
                m_bonusTimes = vips[index].VipBonusTimes;
                UIManager.GetUI<UILogin>().OpenVip(true);
                if (!wasVip) 
                {
                    InfoPopControl.instance.Pop(InfoPopType.VIPPopupContent);
                }
                if (index < vips.Count)
                {
                    index++;
                    CheckTopVip();
                }
            }
            else
            {
                UILogin ui = UIManager.GetUI<UILogin>();
                if (ui.InShowing())
                {
                    ui.RefleshVipGap();
                }
            }
        }
    }

    /// <summary>
    /// isTopVip turns true once index passes the last tier, after which Cost ignores further
    /// recharges.
    /// </summary>
    void CheckTopVip()
    {
        isTopVip = index >= vips.Count;
    }

    public Vip GetCupVip()
    {
        int lv = Save.GetPackData().vipLevel;
        return vips.Find(one => { return one.VipLevel == lv; });
    }

    public Vip nextVip
    {
        get
        {
            // Clamped so that a player at the top tier still gets the last tier rather than an
            // out-of-range index.
            int calcIndex = Mathf.Clamp(index, 0, vips.Count - 1);
            return vips[calcIndex];
        }
    }
}
