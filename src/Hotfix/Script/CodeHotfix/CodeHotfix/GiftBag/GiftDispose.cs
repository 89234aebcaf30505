/*
 * Popup callbacks that DoGiveBag schedules through TimeManager: one opens the store's gift pack
 * for the id in pArgs[0], and the others show the wrong-code or already-used message.
 */
using UnityEngine;

public class GiftDispose
{
    /// <summary>
    /// 展示显示礼包具体内容
    /// </summary>
    public static void ShowGiftBagWindow(object[] pArgs)
    {
        int propId = (int)pArgs[0];
        UIManager.GetUI<UIStore>().GetGiftPack(propId);
    }

    /// <summary>
    /// 显示礼包错误信息
    /// </summary>
    public static void ShowGiftBagError(object[] pArgs)
    {
        InfoPopControl.instance.Pop(InfoPopType.WrongGiftCode);
    }

    /// <summary>
    /// 显示礼包已使用
    /// </summary>
    public static void ShowGiftBagReUse(object[] pArgs)
    {
        InfoPopControl.instance.Pop(InfoPopType.HaveGetGift);
    }

}
