/*
 * A seven-day sign-in reward panel driven by LoginSave. Check must come first: it stores the save,
 * localizes the format strings, and decides from lastQuit whether today's reward has been taken.
 * Load then builds the grid cells from the SignReward table, marking days before signDays mod 7 as
 * past. Geted grants that day's reward, with a VIP bonus where allowed, shows it in a single popup
 * and records today's date; closing that popup calls BulletinLoader.Pop.
 */
using JsonFx.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UISignReward : MonoBehaviour
{
    private const int Week = 7;
    private UISignGrid[] grids;
    public Transform group;

    private LoginSave save;
    private int day;
    public bool isGeted
    {
        get;
        private set;
    }

    public GameObject vipSignPrefab;

    public void Check(LoginSave save)
    {
        this.save = save;
        rewardStr = LanguageManager.Instance.GetText(rewardStr);
        dayStr = LanguageManager.Instance.GetText(dayStr);

        // No stored date counts as never claimed, so the reward is available.
        if (string.IsNullOrEmpty(save.lastQuit))
        {
            isGeted = false;
        }
        else
        {
            // lastQuit holds a short date, so it parses to midnight of that day. Days reaches 1
            // only from the next calendar day, so a date saved yesterday opens the reward again.
            TimeSpan span = DateTime.Now - Convert.ToDateTime(save.lastQuit);
            bool isNextDay = span.Days > 0;
            isGeted = !isNextDay;
        }
    }

    public void Load()
    {
        Dictionary<int, SignReward> map = CsvTable<SignReward>.GetTable();
        int count = group.childCount;
        grids = new UISignGrid[count];
        bool isOver = false;
        SignReward reward;

        int allSgin = save.signDays;
        bool isNewStart = allSgin / Week > 0;

        // For example, signDays 10 gives day 3, so cells 0 to 2 are marked over and cell 3 is the
        // one Geted claims.
        day = allSgin % Week;

        for (int i = 0; i < grids.Length; i++)
        {
            Transform child = group.GetChild(i);
            UISignGrid g = child.GetComponent<UISignGrid>();
            string title = string.Format(dayStr, i + 1);
            child.FindChild("Title").GetComponent<UILabel>().text = title;

            // Each cell's own id selects its row, so the table must contain every id placed in the
            // group.
            reward = map[g.id];

            string icon = CsvTable<Img>.GetRow(reward.ImgID).Name;

            string description = GetDescription(reward.PropID, reward.Count);

            isOver = i < day;

            g.Load(icon, description, isOver, reward.Scale);

            grids[i] = g;
        }
    }

    private void UpdateGetTime()
    {
        // Stored as a short date string, which Check later parses back.
        save.lastQuit = DateTime.Now.ToShortDateString();
        save.Update();
    }

    private string GetDescription(int propId, int count)
    {
        string text = LanguageManager.Instance.GetText(CsvTable<Prop>.GetRow(propId).Name);
        string countStr = string.Format("x{0}", count);

        return text + countStr;
    }

    /// <summary>
    /// Claims at most once per Check result and needs Load first, since day and grids come from it.
    /// </summary>
    public void Geted()
    {
        if (!isGeted)
        {
            isGeted = true;
            grids[day].Geted();

            GetSignBonus();

            UpdateGetTime();
        }
    }

    private string rewardStr = "{0}(VIP加成)";
    private string dayStr = "第{0}天";

    private void GetSignBonus()
    {
        SignReward reward = CsvTable<SignReward>.GetRow(grids[day].id);
        Prop prop = CsvTable<Prop>.GetRow(reward.PropID);
        PropType type = (PropType)prop.Type;

        float times = VipSystem.instance.bonusTimes;
        int bonus = 0;
        if (reward.IsVipEnable)
        {
            // Only the part above 1x counts as bonus, rounded down: Count 100 with bonusTimes 1.5
            // gives 50 for a total of 150, while bonusTimes 1 gives 0.
            bonus = Mathf.FloorToInt(reward.Count * (times - 1f));
        }
        int all = reward.Count + bonus;

        switch (type)
        {
            case PropType.Coin:
                Save.GetPackData().CoinCount += all;
                EventManager.TriggerEvent(EventKey.RefleshCoin, false);
                break;

            case PropType.Diamond:
                Save.GetPackData().DiamondCount += all;
                EventManager.TriggerEvent(EventKey.RefleshDiamond, false);
                break;

            default:
                Save.GetPackData().PickProp(prop.ID, all);
                break;
        }

        // Closes the current window before the reward popup is shown.
        WindowPop.instance.PopOut();

        UISinglePopup popup = UIManager.GetUI<UISinglePopup>();
        string countStr = string.Empty;

        // Without a bonus the popup shows the plain count; otherwise it shows the total inside
        // rewardStr.
        if (bonus <= 0)
        {
            countStr = reward.Count.ToString();
        }
        else
        {
            countStr = string.Format(rewardStr, reward.Count + bonus);
        }

        popup.Set(type, prop.Name, prop.ImgID, countStr);

        WindowPop.instance.PopIn(popup.gameObject);

        // AfterGet unsubscribes itself on close, so the bulletin check runs once per claim.
        popup.closed += AfterGet;
    }

    private void AfterGet()
    {
        UISinglePopup popup = UIManager.GetUI<UISinglePopup>();
        popup.closed -= AfterGet;

        BulletinLoader.Instance.Pop();
    }

    /// <summary>
    /// Adds the marker only to VIP-eligible cells, at a fixed offset inside each cell; grids must
    /// already exist, so Load comes first.
    /// </summary>
    public void ShowVipSigns()
    {
        for (int i = 0; i < grids.Length; i++)
        {
            SignReward reward = CsvTable<SignReward>.GetRow(grids[i].id);

            if (reward.IsVipEnable)
            {
                GameObject obj = NGUITools.AddChild(grids[i].gameObject, vipSignPrefab);
                obj.transform.localPosition = new Vector3(-65, 35, 0);
            }
        }
    }
}
