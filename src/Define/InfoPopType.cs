using UnityEngine;

public enum InfoPopType {
    /// <summary>
    /// Explicit numbers with gaps, so the values do not follow declaration position.
    /// </summary>
    Kefu            = 48,   //客服
    Help            = 49,   //帮助
    About           = 50,   //关于
    Bulletin        = 51,   //公告
    VIPPopupContent = 61,   //VIP等级弹窗内容
    VIPInstruction  = 62,   //VIP右侧说明
    WrongGiftCode   = 65,   //错误的礼品码
    HaveGetGift     = 66,   //已经领取过的礼品码
    AiPaiContent    =68,//步骤四
}
