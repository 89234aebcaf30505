/*
 * Screen for buying coins and diamonds. OnLoad binds each ExchangeItem slot by index to
 * StoreSystem.analysis.exchanges, records the last index of each currency as its top offer, and
 * forwards clicks to UIStore.Item_buy. Shown balances are copied from the pack in OnShow and
 * refreshed by Refresh after a purchase. Refresh also applies the one-time first-exchange
 * doubling. FindRightPay returns the slot for the smallest offer that covers a needed amount.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIExchange : UIBase {

    /// <summary>
    /// The multiplier is applied once, on the first exchange. UIStore also uses it to show the
    /// doubled count in its popup.
    /// </summary>
    public const int TimesRewardFirstTime = 2;

    public ExchangeItem[] items;
    public UILabel coinLabel;
    public UILabel diamondLabel;
    public UILabel hintLabel;


    private int tempCoin;
    private int tempDiamond;

    PackData pack;

    Transform closeBtn;


    /// <summary>
    /// These static slot indices point to the largest coin and diamond offers among the bound
    /// slots, and they serve as FindRightPay's fallback.
    /// </summary>
    static int topCoin;
    static int topDiamond = 0;

    public override void OnLoad()
    {
        base.OnLoad();
        isWindow = true;

        List<StoreItem> exchangeData = StoreSystem.analysis.exchanges;
        int count = exchangeData.Count;
        // The loop runs over the slots, so exchanges must have at least items.Length entries. Slot
        // i shows exchanges[i].
        count = items.Length;
        for (int i = 0; i < count; i++)
        {
            if (exchangeData[i].CosumType == (int)PropType.Coin)
            {
                // Because exchanges is sorted by ascending Count, the last match of each currency
                // is its largest offer.
                topCoin = i;
            }
            else if (exchangeData[i].CosumType == (int)PropType.Diamond)
            {
                topDiamond = i;
            }
            string img = CsvTable<Img>.GetRow(exchangeData[i].ImgID).Name;
            items[i].Load(img, exchangeData[i]);

            items[i].buy += UIExchange_buy;
        }

        pack = Save.GetPackData();
        // If the first exchange has already been used, the hint switches to the later wording at
        // load.
        if (!pack.isFirstExchange)
        {
            hintLabel.text = LanguageManager.Instance.GetText(Config.AfterFirstExchange);
        }

        closeBtn = transform.FindChild("Back/Close");
    }


    public override void OnShow()
    {
        base.OnShow();

        // These are display copies of the balances. They are written to the labels in OnEnable and
        // in Refresh.
        tempCoin = pack.CoinCount;
        tempDiamond = pack.DiamondCount;
    }

    public override void GetButtonTrans()
    {
        base.GetButtonTrans();
        
        for (int i = 0; i < items.Length; i++)
        {
            // Slots 0 to 2 form TV row 0, and later slots form row 1. For example, slot 4 becomes
            // row 1, column 1.
            if (i < 3)
            {
                TVController.InsertOneButton(0, i, items[i].transform, items[i].OnClick);
            }
            else
            {
                TVController.InsertOneButton(1, i - 3, items[i].transform, items[i].OnClick);
            }
        }
        
        TVController.AddOneButton(closeBtn, Close);
    }

    void OnEnable()
    {
        UpdateCoin();
        UpdateDiamond();
    }

    private void UpdateDiamond()
    {
        diamondLabel.text = tempDiamond.ToString();
    }

    private void UpdateCoin()
    {
        coinLabel.text = tempCoin.ToString();
    }

    void UIExchange_buy(int id)
    {
        UIManager.GetUI<UIStore>().Item_buy(id);
    }

    public void Refresh(PropType type, int buyCount)
    {
        // Any type other than Coin is treated as diamonds.
        MoneyType moneyType = type == PropType.Coin ? MoneyType.Coin : MoneyType.Diamond;


        //首冲优惠需要一直判断
        if (pack.isFirstExchange)
        {
            pack.isFirstExchange = false;
            hintLabel.text = LanguageManager.Instance.GetText(Config.AfterFirstExchange);

            //活动红点取消
            UIManager.GetUI<UIMain>().activities.RemoveDoubleReward();

            // For example, buying 100 on the first exchange credits 200. The flag is cleared
            // above, so the doubling happens only once.
            buyCount *= TimesRewardFirstTime;
        }

        pack.Earn(moneyType, buyCount);

        // The pack is credited even while the screen is hidden. The labels then keep old values
        // until the next OnShow.
        if (!InShowing())
        {
            return;
        }

        if (type == PropType.Coin)
        {
            tempCoin = pack.CoinCount;
            UpdateCoin();


        }
        else
        {
            tempDiamond = pack.DiamondCount;
            UpdateDiamond();
        }
    }


    public override void OnHide()
    {
        base.OnHide();

    }

    public void Close()
    {
        WindowPop.instance.PopOut();
    }

    /// <summary>
    /// Returns the slot of the smallest offer in the currency with Count at least needed. For
    /// example, coin offers of 100, 500 and 1000 with 300 needed pick the 500 slot. When none is
    /// large enough, the top offer is used. Exchanges indices are assumed to match slot indices.
    /// </summary>
    public ExchangeItem FindRightPay(MoneyType type, int needed)
    {
        int cusum = 0;
        if (type == MoneyType.Coin)
        {
            cusum = (int)PropType.Coin;
        }
        else
        {
            cusum = (int)PropType.Diamond;
        }
        List<StoreItem> displays = StoreSystem.analysis.exchanges;

        int result = -1;

        //找到最合适的
        result = displays.FindIndex(one =>
            {
                return one.CosumType == cusum && one.Count >= needed;
            });

        //赋值最好的底部txt
        if (result < 0)
        {
            if (type == MoneyType.Coin)
            {
                result = topCoin;
            }
            else
            {
                result = topDiamond;
            }
        }


        //返回按钮
        return items[result];
    }

}
