/*
 * A popup with an input field whose value is passed to GiftBagManager.DoGiveBag, plus a content
 * label filled once from the MainConfig row for InfoPopType.Kefu. Each enable restores the scroll
 * panel if it was scrolled, and each disable saves the input value.
 */
using System;
using UnityEngine;

class UIKeFuPopup:UIPopup
{
    public UIPanel panel;
    public UIInput input;
    public UILabel content;
    public UILabel title;
    private Vector3 srcPos;

    private string titleStr = "客服";
    private bool isCached;

    public override void OnLoad()
    {
        base.OnLoad();
        titleStr = LanguageManager.Instance.GetText(titleStr);
        title.text = titleStr;
        srcPos = panel.transform.localPosition;
        isWindow = true;
    }

    public override void GetButtonTrans()
    {
        base.GetButtonTrans();
        TVController.AddOneButton(closeBtn.transform, new TVController.click(Close), -1);
    }

    public override void OnShow()
    {
        base.OnShow();
    }

    public override void OnHide()
    {
        base.OnHide();
    }

    void OnEnable()
    {
        // Only a scrolled panel is reset, back to the position captured in OnLoad.
        if (panel.clipOffset.y != 0)
        {
            panel.clipOffset = Vector2.zero;
            panel.transform.localPosition = srcPos;
        }

        if (!isCached)
        {
            isCached = true;
            MainConfig mc = CsvTable<MainConfig>.GetRow((int)InfoPopType.Kefu);
            // Literal backslash-n sequences in the localized text become line breaks; isCached
            // keeps this to the first enable.
            content.text = LanguageManager.Instance.GetText(mc.StrValue).Replace("\\n", "\n");
        }
    }

    public void GetGift()
    {
        GiftBagManager.DoGiveBag(input.value);
    }

    void OnDisable()
    {
        //保存输入结果
        input.SaveValue();
    }

    public void Clear()
    {
        input.value = string.Empty;
    }
}
