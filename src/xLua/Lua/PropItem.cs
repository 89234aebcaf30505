/*
 * Binds one purchasable prop row. Load copies the prop's id, unit and cost, fills the child labels
 * and sprites found by path, and wires the Buy button. A click raises the buy event with this
 * item, so the owner performs the purchase. The owner then pushes the new owned count back through
 * UpdateOwned.
 */
using UnityEngine;
using System;

public class PropItem : MonoBehaviour
{
    public UIButton buyBtn;
    UILabel owned;

    public int unit
    {
        get;
        private set;
    }
    public int cost
    {
        get;
        private set;
    }
    public MoneyType costType
    {
        get;
        private set;
    }
    public int id
    {
        get;
        private set;
    }
    public virtual void Load(ref Prop prop, ref string img)
    {
        Transform t = this.transform;
        this.id = prop.ID;
        // Every text, including the numeric count and cost strings, passes through the
        // LanguageManager lookup in SetText.
        SetText(t, "Description", prop.Description);
        SetText(t, "Prop/Icon/Name", prop.Name);
        unit = prop.Unit;
        cost = prop.Cost;
        SetText(t, "Prop/Icon/Count", "x" + unit);
        SetText(t, "Buy/CostType/Cost", cost.ToString());
        costType = (MoneyType)prop.CostType;
        string name = UIGlobal.GetCurrencySpriteName(prop.CostType);
        SetImg(t, "Buy/CostType", name);
        SetImg(t, "Prop/Icon", img);
        owned = UIGlobal.GetChildWidget<UILabel>(t, "Have/Value");
        buyBtn = t.FindChild("Buy").GetComponent<UIButton>();
        EventDelegate.Add(buyBtn.onClick, () => { Buy(); });
    }

    public event Action<PropItem> buy;

    public void Buy()
    {
        // Clicks on a row that is inactive in the hierarchy are ignored.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        if (buy != null)
        {
            buy(this);
        }
    }

    public void UpdateOwned(string value)
    {
        owned.text = value;
    }

    static void SetText(Transform parent, string child, string value)
    {
        UIGlobal.GetChildWidget<UILabel>(parent, child).text = LanguageManager.Instance.GetText(value);
    }

    static void SetImg(Transform parent, string child, string spriteName)
    {
        UIGlobal.GetChildWidget<UISprite>(parent, child).spriteName = spriteName;
    }

}
