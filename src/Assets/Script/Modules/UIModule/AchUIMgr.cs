/*
 * Drives the achievement window. Each time it is enabled, it refreshes achievement data and
 * redraws the completion label. It also collects every finished but unclaimed achievement into
 * infoid, grouping coin and diamond rewards into coinDic and diamondDic and summing them into
 * coinCount and DiamonCount. The coin and diamond buttons claim a whole group at once: they credit
 * each reward, save, and refresh the items. RefreshProgress, reached through the static Instance,
 * drops ids that were claimed elsewhere. All methods share these collections and totals, so
 * getAllId must run before a claim or refresh has anything to act on.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchUIMgr : UIBase
{
    /// <summary>
    /// 成就进展条
    /// </summary>
    public UILabel ProLabel;

    /// <summary>
    /// 关闭按钮
    /// </summary>
    public UIButton CloseBtn;

    /// <summary>
    /// 金币按钮
    /// </summary>
    public UIButton CoinBtn;

    /// <summary>
    /// 钻石按钮
    /// </summary>
    public UIButton DiamondBtn;

    /// <summary>
    /// 成就移动脚本
    /// </summary>
    public AchMove achMove;

    /// <summary>
    /// 成就框
    /// </summary>
    public UIWrapContent Grid;

    /// <summary>
    /// 单条成就数组
    /// </summary>
    AchItem[] items;

    /// <summary>
    /// 金币数量
    /// </summary>
    int coinCount;

    /// <summary>
    /// 钻石数量
    /// </summary>
    int DiamonCount;

    /// <summary>
    /// 金币按钮底层
    /// </summary>
    UISprite coinBg;
    /// <summary>
    /// 钻石按钮底层
    /// </summary>
    UISprite diamondBg;

    /// <summary>
    /// 完成度 中文
    /// </summary>
    string completedStr = "完成度: ";

    /// <summary>
    /// 金币存储字典
    /// </summary>
    Dictionary<int, AchBase> coinDic = new Dictionary<int, AchBase>();

    /// <summary>
    /// 钻石存储字典
    /// </summary>
    Dictionary<int, AchBase> diamondDic = new Dictionary<int, AchBase>();

    /// <summary>
    /// 存储奖励数据
    /// </summary>
    Dictionary<int, RewardShowData> rewardData = new Dictionary<int, RewardShowData>();

    /// <summary>
    /// 记录achid
    /// </summary>
    List<int> infoid = new List<int>();

    /// <summary>
    /// -1 means not looked up yet. The image of the first coin reward found is cached and kept
    /// across reopenings, because getAllId does not reset it.
    /// </summary>
    int coinImg = -1;

    int diamondImg = -1;

    /// <summary>
    /// Assigned in Start, so RefreshProgress throws until the window has started once.
    /// </summary>
    public static AchUIMgr Instance = null;    

	// Use this for initialization
	void Start () 
    {
        Instance = this;

        SetAchProgress();

        completedStr = LanguageManager.Instance.GetText(completedStr);

        // These cached AchItem children are all refreshed after each claim.
        items = transform.GetComponentsInChildren<AchItem>();
	}

    public override void OnLoad()
    {
        base.OnLoad();

        // obj and click are paired by index, 0 for coin and 1 for diamond, and GetButtonTrans
        // registers them with TVController.
        isWindow = true;

        obj[0]= CoinBtn.transform ;
        obj[1] = DiamondBtn.transform;
        click[0] = CoinBtn_Click;
        click[1] = DiamondBtn_Click;
    }

    public override void OnShow()
    {
        base.OnShow();        
    }

    public override void GetButtonTrans()
    {
        base.GetButtonTrans();

        TVController.AddTVbutton(obj, click, false); 
        TVController.AddOneButton(CloseBtn.transform, Hide);
    }

    Transform[] obj = new Transform[2];

    TVController.click[] click = new TVController.click[2]; 

    public override void OnHide()
    {
        base.OnHide();
    }

    void OnEnable()
    {
        // Order matters here. Achievement data is refreshed before the label and counts are drawn,
        // and the list is re-sorted before the scroll view resets. getAllId runs last so the
        // button colours reflect the fresh unclaimed set.
        AchDispose.RefreshAchDict();

        EventDelegate.Add(CloseBtn.onClick, () =>
        {
            Hide();
        });

        EventDelegate.Add(CoinBtn.onClick, () =>
        {
            CoinBtn_Click();
        });

        EventDelegate.Add(DiamondBtn.onClick, () =>
        {
            DiamondBtn_Click();
        });

        SetAchProgress();

        SetFinishCount(); 

        //对成就成就重新排序
        AchDispose.SetAllAchInVec(); 

        achMove.ResetAch();

        Grid.SortBasedOnScrollMovement();

        getAllId();        
    }

    /// <summary>
    /// 刷新领取状态
    /// </summary>
    public static void RefreshProgress()
    {
        Instance.RefreshAllReward();       
    }

    /// <summary>
    /// 刷新所有显示
    /// </summary>
    void RefreshAllReward()
    {
        // An empty infoid means nothing collected by the last getAllId can have been claimed
        // since.
        if(infoid.Count<=0)
        {
            return;
        }

        bool IfCoin = false;
        bool IfDia = false;

        if (diamondDic.Count > 0)
        {
            IfDia = true;

        }

        if(coinDic.Count>0)
        {
            IfCoin = true;
        }

        // Walking backwards means RemoveAt never shifts an entry the loop has not yet visited.
        for (int i = infoid.Count-1; i >=0; --i)
        {
            int achId = infoid[i];
            // Save entries are keyed by the id's string form, and a missing key throws. A claimed
            // id leaves infoid even if it is in neither dictionary, such as an achievement without
            // rewards. For example, coinCount 150 from id 4 (100 coins) and id 7 (50 coins)
            // becomes 100 once id 7 is claimed, and only id 4 stays in coinDic.
            if (Save.GetAchSaveData().AchInfoDict[infoid[i].ToString() ].IsGeted==true)
            {
                //judge which type
                if(IfDia&&diamondDic.ContainsKey(achId))
                {
                    // Only the first reward is subtracted, matching what getAllId added.
                    DiamonCount -= diamondDic[achId].RewardList[0].PropCount;
                    diamondDic.Remove(achId);
                }
                else if(IfCoin && coinDic.ContainsKey(achId))
                {
                    coinCount -= coinDic[achId].RewardList[0].PropCount;
                    coinDic.Remove(achId);
                }

                infoid.RemoveAt(i);
            }

        }

        SetAchProgress();
    }

    void getAllId()
    {            
        // Everything is rebuilt from scratch, so repeated opens do not double the totals.
        rewardData.Clear();
        coinDic.Clear();
        diamondDic.Clear();
        infoid.Clear();
        coinCount = 0;
        DiamonCount = 0;
                
        //获取所有已完成但是未领取的成就
        for(int i=1;i<=AchManager.AchDict.Count;i++)
        {
            // The loop visits ids 1 to AchDict.Count only. With keys 1, 2 and 5, ids 1, 2 and 3
            // are checked, and 5 is never reached.
            if(AchManager.AchDict.ContainsKey (i))
            {
                float pro = AchManager.AchDict[i].Progress;
                float con = AchManager.AchDict[i].Condition;

                // Unclaimed means progress has reached the condition and the saved IsGeted flag is
                // false. The save entry must exist under the id's string form.
                if (pro >= con && !Save.GetAchSaveData().AchInfoDict[i.ToString()].IsGeted )
                {
                    infoid.Add(i);

                    //获取奖励数据
                    List<AchReward> rewards = AchManager.AchDict[i].RewardList;
                    // Achievements without rewards stay in infoid but get no reward data and join
                    // neither button's group.
                    if (rewards.Count == 0)
                        continue;

                    RewardShowData newdata = new RewardShowData();
                    newdata.PropId = rewards[0].PropId;
                    newdata.PropCount = rewards[0].PropCount;
                    // Type and image come from the Prop table row of the first reward's prop id;
                    // only that first reward is shown or claimed.
                    newdata.Type = (PropType)CsvTable<Prop>.GetRow(newdata.PropId).Type;
                    newdata.ImageId = CsvTable<Prop>.GetRow(newdata.PropId).ImgID;

                    rewardData.Add(i, newdata);

                    // Rewards of other prop types are kept in rewardData, but neither button
                    // claims them.
                    if (newdata.Type== PropType.Coin )
                    {
                        if(coinImg<0)
                        {
                            coinImg= CsvTable<Prop>.GetRow(newdata.PropId).ImgID;
                        }
                        coinCount += newdata.PropCount;
                        coinDic.Add(i, AchManager.AchDict[i]);
                    }
                    else if(newdata.Type ==PropType.Diamond )
                    {
                        if (diamondImg < 0)
                        {
                            diamondImg = CsvTable<Prop>.GetRow(newdata.PropId).ImgID;
                        }

                        DiamonCount += newdata.PropCount;
                        diamondDic.Add(i, AchManager.AchDict[i]);
                    }
                }
            }
        }

        //检查领取按钮状态
        CheckButtonDisable();
    }

    /// <summary>
    /// 领取按钮是否变色
    /// </summary>
    void CheckButtonDisable()
    {
        // GetComponentInChildren checks the button's own object before its children, so the sprite
        // found may be the button's own.
        if (coinBg == null|| diamondBg == null)
        {
            coinBg = CoinBtn.GetComponentInChildren<UISprite>();
            diamondBg = DiamondBtn.GetComponentInChildren<UISprite>();
        }
          

        // Both the button's normal sprite and the background sprite are swapped, so the active or
        // grey look shows at once and stays when the button returns to its normal state.
        if (coinDic.Count > 0 )
        {            

            CoinBtn.normalSprite = "anniu_goumai";
            coinBg.spriteName = "anniu_goumai";
        }
        else
        {
            CoinBtn.normalSprite = "AnNiuHuiSe";
            coinBg.spriteName = "AnNiuHuiSe";
        }

        if(diamondDic.Count >0)
        {
            DiamondBtn.normalSprite = "anniu_goumai";
            diamondBg.spriteName = "anniu_goumai";
        }
        else
        {
            DiamondBtn.normalSprite = "AnNiuHuiSe";
            diamondBg.spriteName = "AnNiuHuiSe";
        }
    }

    /// <summary>
    /// 设置系统成就的完成进展显示
    /// </summary>
    public void SetAchProgress()
    {
        //成就数
        int totalCount = AchManager.AchDict.Count;

        //实际完成成就数
        int finish = 0;        

        // finish counts saved IsFinished flags, claimed or not, while the total is the number of
        // loaded achievements. With 3 of 10 finished, the label reads the completed prefix
        // followed by "3/10".
        foreach (var item in Save.GetAchSaveData().AchInfoDict)
        {
            if (item.Value.IsFinished)
            {
                finish++;
            }
        }

        string showContent = completedStr + finish + "/" + totalCount;

        SetLabelString(ProLabel, showContent);

        // Start, OnEnable and both claim handlers reach this, so button colours follow every
        // progress change.
        CheckButtonDisable();
    }

    /// <summary>
    /// 存储奖励数据
    /// </summary>
    /// <param name="pType"></param>
    /// <param name="pId"></param>
    public void SaveRewardData(PropType pType,int pId,int pCount)
    {
        // pId is used only for common props; any other type is ignored.
        switch (pType)
        {
            case PropType.Coin:
                Save.GetPackData().Earn(MoneyType.Coin, pCount);
                break;
            case PropType.Diamond:
                Save.GetPackData().Earn(MoneyType.Diamond, pCount);
                break;
            case PropType.Common:
                PackManager.CommonPropAdd(pId,pCount);
                break;
        }
    }

    /// <summary>
    /// 设置标签文本
    /// </summary>
    /// <param name="pLabel">UILabel对象</param>
    /// <param name="pText">要显示的字符串</param>
    private void SetLabelString(UILabel pLabel, string pText)
    {
        pLabel.text = pText;
    }

    private void CloseBtnOnClick()
    {
        WindowPop.instance.PopOut();
    }

    /// <summary>
    /// 设置成就完成数
    /// </summary>
    public void SetFinishCount()
    {
        UIManager.GetUI<UIMain>().SetFinishAchCount(AchDispose.GetRewardAchCount());
    }

    /// <summary>
    /// 金币按钮点击事件
    /// </summary>
    void CoinBtn_Click()
    {
        // Nothing is shown, credited or saved when no coin reward is waiting.
        if (coinDic.Count <= 0)
            return;

        //播放领取金币的动画
        UISinglePopup popup = UIManager.GetUI<UISinglePopup>();
        // The popup shows the summed total. Two achievements worth 100 and 50 coins show 150 once,
        // while Earn below is still called twice, with 100 and then 50.
        popup.Set(PropType.Coin, null, coinImg, coinCount);
        WindowPop.instance.PopIn(popup.gameObject);
        AudioManager.Instance.PlayAudio(221);

        //存储数据
        for (int i = 0; i < infoid.Count; ++i)
        {
            if (coinDic.ContainsKey(infoid[i]))
            {
                AchInfo info = Save.GetAchSaveData().GetAchInfo(infoid[i].ToString ());
                if (!info.IsGeted)
                {
                    // The flag is set both through the dictionary entry and on the returned info,
                    // so either one reads as claimed.
                    Save.GetAchSaveData().AchInfoDict[infoid[i].ToString()].IsGeted = true;
                    info.IsGeted = true;
                }

                //保存奖励数据
                SaveRewardData(PropType.Coin,
                    rewardData[infoid[i]].PropId,
                    rewardData[infoid[i]].PropCount);

                //设置成就完成数量 右上角的小红点
                int count = AchDispose.GetRewardAchCount();
                UIManager.GetUI<UIMain>().SetFinishAchCount(count);
                AchDispose.SetAllAchInVec();

                // The data is saved after each achievement, not once at the end of the loop.
                Save.SaveData();
            }
        }

        //刷新显示状态
        for (int i = 0; i < items.Length; i++)
        {
            items[i].GetReward();
            items[i].RefreshAch();
        }

        // infoid still lists the claimed ids; a later RefreshAllReward drops them because their
        // IsGeted is now true.
        coinCount = 0;
        coinDic.Clear();

        SetAchProgress();
    }

    /// <summary>
    /// 钻石按钮点击事件
    /// </summary>
    void DiamondBtn_Click()
    {
        if (diamondDic.Count <= 0)
            return;

        //播放领取钻石动画
        UISinglePopup popup = UIManager.GetUI<UISinglePopup>();
        popup.Set(PropType.Diamond, null, diamondImg, DiamonCount);
        WindowPop.instance.PopIn(popup.gameObject);
        AudioManager.Instance.PlayAudio(221);

        //保存数据
        for (int i = 0; i < infoid.Count; i++)
        {
            if (diamondDic.ContainsKey(infoid[i]))
            {
                AchInfo info = Save.GetAchSaveData().GetAchInfo(infoid[i].ToString());
                if (!info.IsGeted)
                {
                    Save.GetAchSaveData().AchInfoDict[infoid[i].ToString()].IsGeted = true;
                    info.IsGeted = true;
                }

                //保存奖励数据
                SaveRewardData(PropType.Diamond,
                    rewardData[infoid[i]].PropId,
                    rewardData[infoid[i]].PropCount);

                // Unlike the coin path, the red-dot count and the sorting are updated once after
                // the loop rather than per achievement.
                Save.SaveData();
            }
        }

        //设置成就完成数量 右上角的小红点
        int count = AchDispose.GetRewardAchCount();
        UIManager.GetUI<UIMain>().SetFinishAchCount(count);
        AchDispose.SetAllAchInVec();

        for (int i = 0; i < items.Length; i++)
        {
            items[i].GetReward();
            items[i].RefreshAch();
        }

        DiamonCount = 0;
        diamondDic.Clear();

        SetAchProgress();
    }
}
