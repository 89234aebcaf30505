/*
 * Opens the gift payment popup when this object is clicked or when Fast_Buy is called.
 */
using UnityEngine;

public class QuickBuy : MonoBehaviour
{
    public int cosumID=8;
    void Awake()
    {
        UIEventListener.Get(this.gameObject).onClick+=Buy;
    }

    public void Fast_Buy()
    {
        Buy(this.gameObject);
    }

    void Buy(GameObject obj)
    {
        WindowPop.instance.PopIn(UIManager.GetUI<UIGiftPay>().gameObject);

    }
}
