/*
 * Manages a fixed pool of max chest widgets for settlement. Init creates them hidden, Own assigns
 * rewards and lays them out centred, and Show and Hide toggle them. Chest clicks report a sequence
 * number to Chest_opened, which shows the bonus, forwards coin amounts through gainCoins, and
 * raises allOpened once every shown chest is open.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIOpenChest : MonoBehaviour
{
    public const string ChestCloseFrame = "baoXiangTong";
    public Transform chestCenter;
    public int max = 4;
    public int chestWidth = 100;
    public List<UIChest> unused;
    public GameObject chestPrefab;
    public UIChestBonus propBonus;
    public event Action<int> gainCoins;

    int openedCount = 0;
    RewardProp[] owns;
    int total;
    public Action allOpened;

    /// <summary>
    /// Must run before Own; ResultControl.Pass calls it once, and the pool size stays fixed at max.
    /// </summary>
    public void Init()
    {
        unused = new List<UIChest>(max);
        owns = new RewardProp[max];
        for (int i = 0; i < max; i++)
        {
            GameObject go = NGUITools.AddChild(gameObject, chestPrefab);
            UIChest chest = go.GetComponent<UIChest>();
            chest.opening += Chest_opened;
            go.SetActive(false);
            unused.Add(chest);
        }
    }

    public void Hide()
    {
        for (int i = 0; i < total; i++)
        {
            unused[i].Hide();
        }
    }

    void Chest_opened(int seq)
    {
        // Only the first PropInfo of the reward is displayed, and its icon comes from Prop.ImgID
        // through the Img table.
        PropInfo pInfo = owns[seq].PropList[0];
        int pId = pInfo.PropId;
        Prop prop = CsvTable<Prop>.GetRow(pId);
        int imgId = prop.ImgID;
        string propImg = CsvTable<Img>.GetRow(imgId).Name;
        unused[seq].bonus.Set(propImg,pInfo.PropCount);
        bool isCoin = prop.Type==(int)PropType.Coin;
        if(isCoin)
        {
            gainCoins(pInfo.PropCount);
        }
        openedCount++;
        // The counter resets so the next settlement round counts from zero.
        if (openedCount >= total)
        {
            openedCount = 0;
            if (allOpened != null)
            {
                allOpened();
            }
        }
    }

    public void Own(List<RewardProp> chests)
    {
        total = chests.Count;
        // Rewards beyond the pool size are dropped.
        total = Mathf.Min(owns.Length, total);
        for (int i = 0; i < total; i++)
        {
            owns[i] = chests[i];
        }
        float start = GetStart(total, chestWidth);
        Vector3 localPos = Vector3.zero;
        for (int i = 0; i < total;i++)
        {
            var prop = owns[i];
            int propId = prop.Id;
            int imgId = CsvTable<Prop>.GetRow(propId).ImgID;
            string propImg = CsvTable<Img>.GetRow(imgId).Name;
            localPos.x = i * chestWidth + start;
            unused[i].SetFace(i, propImg, localPos, chestCenter);
        }
    }
    public void Show()
    {
        for (int i = 0; i < total; i++)
        {
            unused[i].Show();
        }
    }

    /// <summary>
    /// For 3 chests of width 100, -3 / 2 is -1 and start is -100, giving -100, 0, 100. For 4 chests
    /// start is -200 + 50 = -150, giving -150, -50, 50, 150.
    /// </summary>
    static float GetStart(int widgetCount,int widgetWidth)
    {
        bool isSingle = widgetCount % 2 != 0;
        float start = -widgetCount / 2 * widgetWidth;
        if(!isSingle)
        {
            start += widgetWidth / 2;
        }
        return start;
    }
}
