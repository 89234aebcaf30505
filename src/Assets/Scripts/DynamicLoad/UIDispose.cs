/*
 * Fills the shared UI pool by calling UIManager.LoadUI once for each screen and popup path, from
 * car selection and result dialogs to login, main and store, always passing false. After every
 * request has been issued it hands control to UILoad.AfterLoadUI, which registers the screens with
 * UIChange and opens the Start screen.
 */
using UnityEngine;

/// <summary> 
///  ui组件管理器
/// 
/// 根据自己的配置和按钮配置来处理，添加是否需要预加载的ui,就加载
///
/// </summary>
public class UIDispose
{
    /// <summary>
    /// 加载ui，不管那个可能会通过队列管理器加载了
    /// </summary>
    public static void LoadAllUI()
    {
        //任何界面都可以加载进来，共享ui池
        UIManager.Instance.LoadUI("UI/Car/UICarIntro", false);//选车界面
        UIManager.Instance.LoadUI("UI/Car/UICarDetail", false);//选车界面
        UIManager.Instance.LoadUI("UI/Car/UICarPurchase", false);//选车界面
        UIManager.Instance.LoadUI("UI/Car/MaxUpgradePopup", false);//满级提示
        UIManager.Instance.LoadUI("UI/Car/UICarUpgrade", false);//升级界面

        // UIGame and UIQuickPayment, both loaded in this list, are fetched again during
        // UIChange.RegistUI so that the payment popup's pause action can be pointed at the game
        // screen.
        UIManager.Instance.LoadUI("UI/UIGame", false);//UI游戏
        UIManager.Instance.LoadUI("UI/UIReady", false);//UI准备
        UIManager.Instance.LoadUI("UI/Achievements/AchUIMgr", false);//UI成就
        UIManager.Instance.LoadUI("UI/UITop", false);//顶部栏
        UIManager.Instance.LoadUI("UI/Chapter/UIChapters", false);//UI展示章节
        UIManager.Instance.LoadUI("UI/Game/PauseMenu", false);//暂停菜单
        UIManager.Instance.LoadUI("UI/Result/UISettleSuccess", false);//UI赢
        UIManager.Instance.LoadUI("UI/Result/UISettleFail", false);//UI输
        UIManager.Instance.LoadUI("UI/Result/UIRevive", false);//UI复活
        UIManager.Instance.LoadUI("UI/Result/UIFailGuide", false);//失败引导
        UIManager.Instance.LoadUI("UI/Result/UITrialPopup", false);//试玩提示
        UIManager.Instance.LoadUI("UI/Result/UISalePopup", false);//售卡提示
        UIManager.Instance.LoadUI("UI/Result/UIGiftPay", false);//礼包
        UIManager.Instance.LoadUI("UI/Girls/UIGirl", false);//女孩
        //弹出层（Popup）
        UIManager.Instance.LoadUI("UI/Store/UISinglePopup", false);//商店购买底部提示
        UIManager.Instance.LoadUI("UI/Store/UIBagPopup", false);//背包购买底部提示

        UIManager.Instance.LoadUI("UI/Main/UIKeFuPopup", false);//客服
        UIManager.Instance.LoadUI("UI/Store/UIExchange", false);//兑换提示
        UIManager.Instance.LoadUI("UI/Store/UIStore", false);//商店界面
        UIManager.Instance.LoadUI("UI/UISettings", false);//设置

        UIManager.Instance.LoadUI("UI/Login/UILogin", false);//登录界面
        UIManager.Instance.LoadUI("UI/UIMain", false);//主界面
        UIManager.Instance.LoadUI("UI/Main/UIBulletin", false);//公告
        UIManager.Instance.LoadUI("UI/UIStart", false);//启动界面
        UIManager.Instance.LoadUI("UI/UIQuitDialog", false);//退出界面
        UIManager.Instance.LoadUI("UI/UIQuickPayment", false);//快捷支付

        UIManager.Instance.LoadUI("UI/UIGirlMgr", false);//厂妹管理ui
        UIManager.Instance.LoadUI("UI/Mission/MissionUIMgr", false);//任务界面
        UIManager.Instance.LoadUI("QuDao/AiPai/UIAiPai", false);//爱拍界面

        // Keep this call after every LoadUI line. It goes through UIChange.RegistUI, which fetches
        // UITop, UIQuickPayment and UIGame through UIManager.GetUI, and only then switches to the
        // Start screen.
        UILoad.AfterLoadUI();
    }
}
