/*
 * One store entry. Load fills its sprites and localized labels from a StoreItem, remembers the
 * item ID, and hooks the button click to ClickBuy. ClickBuy raises buy with that ID. UIStore
 * subscribes to buy, and its TV-remote navigation calls ClickBuy directly.
 */
using System;
using UnityEngine;

public class UIStoreItem : MonoBehaviour {

    public event Action<int> buy;

    public UISprite markImg;
    public UISprite img;
    public UILabel nameLabel;
    public UILabel descriptionLabel;
    public UILabel priceLabel;
    public UISprite priceTypeImg;

    public int id;

    public UIButton button;

    public void Load(string imgName, string markImgName, StoreItem item)
    {
        id = item.ID;

        // An empty markImgName is passed when the item has no mark image.
        markImg.spriteName = markImgName;
        img.spriteName = imgName;
        img.MakePixelPerfect();
        nameLabel.text = LanguageManager.Instance.GetText(item.Name);
        descriptionLabel.text = LanguageManager.Instance.GetText(item.Description);
        priceTypeImg.spriteName = UIGlobal.GetCurrencySpriteName(item.CostType);
        // Only the numeric cost is shown. The currency appears through priceTypeImg.
        priceLabel.text = item.Cost.ToString();

        EventDelegate.Add(button.onClick, ClickBuy);

    }

    public void ClickBuy()
    {
        if (buy != null)
        {
            buy(id);
        }
    }

}
