/*
 * Drives a daily sign-in reward window. UISignGrid shows one reward cell: a sprite, a description
 * and a claimed marker. UILogin checks the saved login data on load. On first show it builds the
 * reward view, the buttons and the VIP hint, and it turns the main button from claim into close
 * once the reward is taken. The VIP hint text comes from three localized formats read from a
 * colon-separated config string, filled from the player's recharged amount and the next or current
 * VIP tier.
 */
using UnityEngine;

public class UISignGrid : MonoBehaviour
{
    public int id;
    GameObject ok;

    /// <summary>
    /// Sizes the sprite by first snapping it to its source pixel size and then multiplying by
    /// scale, truncating to int; for example a 100x80 sprite at scale 0.5 becomes 50x40. The Ok
    /// child is cached here, so Geted only works after Load has run.
    /// </summary>
    public void Load(string imgName, string description, bool isGet, float scale)
    {
        Transform selfTrans = this.transform;
        UISprite sprite = UIGlobal.GetChildWidget<UISprite>(selfTrans, "Img");
        UILabel label = UIGlobal.GetChildWidget<UILabel>(selfTrans, "Description");

        ok = transform.FindChild("Ok").gameObject;
        sprite.spriteName = imgName;
        sprite.MakePixelPerfect();
        sprite.width = (int)(sprite.width * scale);
        sprite.height = (int)(sprite.height * scale);
        label.text = description;
        ok.SetActive(isGet);
    }

    public void Geted()
    {
        ok.SetActive(true);
    }
}

public class UILogin : UIBase
{
    public UISignReward signReward;
    public UILabel btnContent;
    string closeStr = "关 闭";

    bool isCached = false;

    /// <summary>
    /// Single-entry arrays handed to TVController so the claim button can be reached by remote
    /// navigation; they are filled lazily in GetButtonTrans.
    /// </summary>
    Transform[] obj = new Transform[1];
    TVController.click[] click = new TVController.click[1];

    /// <summary>
    /// Reads straight through to the sign reward's claimed flag, so the button caption and what Btn
    /// does both follow its state.
    /// </summary>
    public bool isRewarded { get { return signReward.isGeted; } }
    Transform btn_get_trans;
    GameObject btn_help;

    public override void OnLoad()
    {
        base.OnLoad();
        isWindow = true;
        // Replaces the literal caption with its localized text once, at load time.
        closeStr = LanguageManager.Instance.GetText(closeStr);
        LoginSave save = Save.GetLoginData();
        signReward.Check(save);
    }

    public override void OnShow()
    {
        base.OnShow();
        // The first show does the one-time setup of reward cells, button handlers and the full VIP
        // hint; later shows only refresh the remaining amount when the player is not VIP.
        if (!isCached)
        {
            isCached = true;
            signReward.Load();
            if (btn_get_trans == null)
            {
                btn_get_trans = transform.Find("Btn_Get");
            }
            UIButton btn = btn_get_trans.GetComponent<UIButton>();
            EventDelegate.Add(btn.onClick, Btn);
            UpdateBtnText();
            btn_help = transform.Find("Btn_Help").gameObject;
            UIEventListener.Get(btn_help).onClick += (GameObject button) =>
            {
                OpenHelp();
            };
            signReward.ShowVipSigns();
            bool vip = VipSystem.isVipNow;
            OpenVip(vip);
        }
        else
        {
            if (!VipSystem.isVipNow) RefleshVipGap();
        }
    }

    public override void GetButtonTrans()
    {
        base.GetButtonTrans();
        // The navigation arrays are filled only once, and this relies on btn_get_trans having been
        // found in OnShow, so OnShow must run first.
        if (obj[0] == null)
        {
            obj[0] = btn_get_trans.transform;
            click[0] = Btn;
        }

        TVController.AddTVbutton(obj, click);

        TVController.AddOneButton(btn_help.transform, OpenHelp);
    }

    void OpenExchange()
    {
        WindowPop.instance.PopOut();
        GameObject ui = UIManager.GetUI<UIExchange>().gameObject;
        WindowPop.instance.PopIn(ui);
    }

    void OpenHelp()
    {
        InfoPopControl.instance.Pop(InfoPopType.VIPInstruction);
    }

    void GetVip()
    {
        OpenVip(true);
    }

    public UILabel hintContent;
    static string haveVipFormat;
    static string NotPayYetFormat;
    static string WillBeVIPFormat;
    public void OpenVip(bool isVip)
    {
        // The three formats are static and filled once from Config.VipLoginHint split on ':'; with
        // fewer than three parts they stay null.
        if (string.IsNullOrEmpty(NotPayYetFormat))
        {
            string[] texts = Config.VipLoginHint.Split(':');
            if (texts.Length >= 3)
            {
                NotPayYetFormat = LanguageManager.Instance.GetText(texts[0]);
                haveVipFormat = LanguageManager.Instance.GetText(texts[1]);
                WillBeVIPFormat = LanguageManager.Instance.GetText(texts[2]);
            }
        }
        string message = string.Empty;
        Vip nextVip;
        if (!isVip)
        {
            nextVip = VipSystem.instance.nextVip;
            float curRmb = Save.GetPackData().rmb;
            bool paid = curRmb > 0;
            // With a positive recharged amount the hint shows what is still needed, e.g. cost 30
            // and rmb 12 gives 18; otherwise it shows the full tier cost.
            if (paid)
            {
                message = string.Format(WillBeVIPFormat, nextVip.VipCost - curRmb, nextVip.VipBonusTimes);
            }
            else
            {
                message = string.Format(NotPayYetFormat, nextVip.VipCost, nextVip.VipBonusTimes);
            }
        }
        else
        {
            // A VIP sees the bonus of the tier that matches their saved level.
            nextVip = VipSystem.instance.GetCupVip();
            message = string.Format(haveVipFormat, nextVip.VipBonusTimes);
        }

        hintContent.text = message;
    }

    /// <summary>
    /// Uses WillBeVIPFormat, so OpenVip must have filled the formats first; the formatted result is
    /// then run through the localization lookup.
    /// </summary>
    public void RefleshVipGap()
    {
        Vip nextVip = VipSystem.instance.nextVip;
        float curRmb = Save.GetPackData().rmb;
        string message = string.Format(WillBeVIPFormat, nextVip.VipCost - curRmb, nextVip.VipBonusTimes);
        hintContent.text = LanguageManager.Instance.GetText(message);
    }

    void UpdateBtnText()
    {
        // Only switches to the close caption; nothing here switches it back.
        if (isRewarded) btnContent.text = closeStr;
    }

    public void Btn()
    {
        // Once claimed, the button acts as close: it plays sound 201 and pops the window.
        if (isRewarded)
        {
            AudioManager.Instance.PlayAudio(201);
            UIGlobal.PopOut();
        }
        else
        {
            AudioManager.Instance.PlayAudio(221);
            //统计
            UIseLoader.SendTongJi("DengLuJiangLi");

            // The claim flag is set first so that UpdateBtnText sees it and switches the caption
            // before the data is saved.
            signReward.Geted();
            UpdateBtnText();
            Save.SaveData();

            TVController.ShowSingleWindow();
        }
    }
}
