/*
 * Drives the car purchase panel. Load caches the three stat bars and two child objects.
 * ShowProperties and ShowInfo then fill in the stats, the price and the locked or owned state for
 * the car on screen. ShowProperties records the car id and ShowInfo records the price actually
 * charged; Purchase later hands both, with the price's money type, to whatever subscribed to buy.
 * Load must run before Locked or Purchased, because they use the cached bIObj and discountObj.
 */
using UnityEngine;

public class CarSellPart : MonoBehaviour
{
    const string OwnHint = "您已经购买了该车辆";
    public CarPropertyBar maxSpeedBar;
    public CarPropertyBar accBar;
    public CarPropertyBar turnBar;

    public UILabel bottomInfo;
    GameObject bIObj;
    /// <summary>
    /// Raised by Purchase with the price's money type, the charged amount (the discount when one is
    /// shown) and the car id from the last ShowProperties call.
    /// </summary>
    public event System.Action<MoneyType, int, int> buy;

    public Cost price;
    public Cost discount;
    GameObject discountObj;
    public UISprite discountLine;

    int realCost;

    int purchasedCarID;

    public GameObject buyBtn;
    public UILabel curLVLabel;
    public UILabel maxLvLabel;

    CarLevelData levelFirst;
    CarLevelData levelLast;

    public void Load()
    {
        maxSpeedBar.Load();
        accBar.Load();
        turnBar.Load();
        bIObj = bottomInfo.gameObject;
        discountObj = discount.gameObject;
    }

    public void ShowInfo(string lockdata, bool isUnlocked, bool isOwned, Car carRow)
    {
        MoneyType type = (MoneyType)carRow.CostType;
        realCost = carRow.Cost;

        price.Show(type, realCost);

        // RMB prices never get a discount. Any other type gets one when the row's Discount is
        // positive, and then Discount replaces Cost as the charged amount: Cost 5000 with Discount
        // 4000 charges 4000, with 5000 shown struck through.
        bool hasDiscount = type != MoneyType.RMB && carRow.Discount > 0;
        if (hasDiscount)
        {
            realCost = carRow.Discount;
            discount.Show(type, realCost);
            // The strike-through line spans the original price's label plus its icon, plus 3 extra
            // pixels.
            discountLine.width = price.countLabel.width + price.sprite.width + 3;
        }
        discountLine.gameObject.SetActive(hasDiscount);
        discountObj.SetActive(hasDiscount);
                
        // A locked car shows only its lock text with the buy button hidden; the owned state is not
        // consulted.
        if (!isUnlocked)
        {
            Locked(ref lockdata);
            return;
        }


        if(isOwned)
        {
            bottomInfo.text = LanguageManager.Instance.GetText(OwnHint);
        }
        buyBtn.gameObject.SetActive(!isOwned);
        bottomInfo.gameObject.SetActive(isOwned);
    }

    public void Locked(ref string info)
    {
        bottomInfo.text = LanguageManager.Instance.GetText(info);
        bIObj.SetActive(true);
        buyBtn.gameObject.SetActive(false);
    }

    public void Purchased()
    {
        bottomInfo.text = LanguageManager.Instance.GetText(OwnHint);
        buyBtn.gameObject.SetActive(false);
        bIObj.SetActive(true);
    }

    public void Purchase()
    {
        if (buy != null)
        {
            buy(price.type, realCost, purchasedCarID);
        }
    }

    public void ShowProperties(int carID, int curLv, CarLevelData cur, int maxLv, CarLevelData max)
    {
        curLVLabel.text = curLv.ToString();
        maxLvLabel.text = maxLv.ToString();

        maxSpeedBar.UpdateProgress(cur.maxSpeed, max.maxSpeed);
        accBar.UpdateProgress(cur.acc, max.acc);
        turnBar.UpdateProgress(cur.cornerSpeed, max.cornerSpeed);

        purchasedCarID = carID;
    }
}
