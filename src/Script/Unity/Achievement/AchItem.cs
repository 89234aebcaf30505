/*
 * Drives one recycled row of the scrolling achievement list. The row's vertical position picks a
 * slot, VecToAchDict turns that slot into an achievement id, and the row then shows that
 * achievement's text, progress bar, first reward and claim state. While enabled it re-derives all
 * of this every sixth frame, so rows follow the scroll. Clicking the claim button grants the
 * reward, saves, and reorders the list through AchDispose. RewardShowData caches the reward fields
 * the row displays.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AchItem : MonoBehaviour
{
    public int AchId;
    public int m_Id;
    public AchMove AchMoveComp;
    public UIProgressBar ProBar;
    public UILabel CurLabel;
    public UILabel GoalLabel;
    public UIButton GetRewardBtn;
    public GameObject Reward;
    public UILabel Title;
    public GameObject Back;
    public BoxCollider Box;
    public GameObject GetedImg;
    public UILabel Num;
    public UISprite Img;

    private List<AchReward> m_Reward = new List<AchReward>();
    private RewardShowData m_RewardShowData = new RewardShowData();
    private bool Refresh;
    private string achreward = "达成后奖励:";
    private string getreward = "领奖";

    public UIScrollView UIScroll;


    void Start()
    {
        if (!GetRewardBtn)
        {
            return;
        }
        EventDelegate.Add(GetRewardBtn.onClick, delegate()
        {
            RewardBtnOnClick();
        });

        // Expects the AchMove two levels up in the hierarchy.
        AchMove _achMove = transform.parent.parent.GetComponent<AchMove>();
        if (!_achMove)
        {
            return;
        }
        AchMoveComp = _achMove;

        achreward = LanguageManager.Instance.GetText(achreward);
        getreward = LanguageManager.Instance.GetText(getreward);
    }

    private void OnEnable()
    {
        RefreshAchId();
        Refresh = true;
    }

    private void OnDisable()
    {
        Refresh = false;
    }

    void Update()
    {
        // Polling every sixth frame keeps rows in step with scrolling without re-reading the save
        // on every frame.
        if (Refresh && Time.frameCount % 6 == 0)
        {
            RefreshAchId();
        }
    }

    private void SetAchInfo()
    {
        float _cur = AchManager.AchDict[AchId].Progress;
        float _goal = AchManager.AchDict[AchId].Condition;

        SetLabelString(CurLabel, _cur.ToString());
        SetLabelString(GoalLabel, _goal.ToString());
        float _value = _cur / _goal;
        SetProbarValue(ProBar, _value);

        if (_cur >= _goal)
        {
            SetLabelString(CurLabel, _goal.ToString());
            AchInfo _achInfo = Save.GetAchSaveData().GetAchInfo(AchId.ToString());
            if (!_achInfo.IsFinished)
            {
                Save.GetAchSaveData().AchInfoDict[AchId.ToString()].IsFinished = true;
            }
            if (!_achInfo.IsGeted)
            {
                FinsihUIShow();
            }
            else
            {
                GetedUIShow();
            }
        }
        else
        {
            NoramlUIShow();            
        }
    }

    private void SetProbarValue(UIProgressBar pBar, float pValue)
    {
        pBar.value = pValue;
    }
    private void SetLabelString(UILabel pLabel, string pText)
    {
        if (pLabel == null)
        {
            return;
        }

        pLabel.text = pText;
    }

    public void RefreshAchId()
    {
		///根据AchItem的y坐标来判断现在是显示哪一个成就
		///成就是从完成并未领取的成就开始往下数下去
		if (transform.localPosition.y > 0)
		{
			// Each row is 130 units tall, so |y|/1300*10+1 equals |y|/130+1 truncated; e.g. y =
			// -390 gives slot 4. Unmapped slots keep the previous AchId.
			m_Id = (int)(transform.localPosition.y / 1300 * 10 + 1);
		}
		else
		{
			m_Id = (int)(-transform.localPosition.y / 1300 * 10 + 1);
		}
		if (AchManager.VecToAchDict.ContainsKey(m_Id))
		{
			AchId = AchManager.VecToAchDict[m_Id];
		}

        // Refreshes only when the id is at most the number of achievements.
        if(AchId <= AchManager.AchDict.Count)
        {
            GetReward();
            RefreshAch();
        }
    }

    public void RefreshAch()
    {
        //处理文字
        string _des = LanguageManager.Instance.GetText(AchManager.AchDict[AchId].AchDes);
        // The localised description's {x} placeholder is replaced with the achievement's
        // DesCondition text, and the row text is prefixed with its id.
        string _des1 = _des.Replace("{x}", AchManager.AchDict[AchId].DesCondition);
        SetLabelString(GetComponentInChildren<UILabel>(), AchId.ToString() + ":" + _des1);
        SetAchInfo();
    }

    public void GetReward()
    {
        // Only the first reward is displayed and granted; an empty list leaves the previous
        // RewardShowData in place.
        m_Reward = AchManager.AchDict[AchId].RewardList;
        if (m_Reward.Count == 0)
        {
            return;
        }
        m_RewardShowData.PropId = m_Reward[0].PropId;
        m_RewardShowData.PropCount = m_Reward[0].PropCount;
        m_RewardShowData.ImageId = CsvTable<Prop>.GetRow( m_RewardShowData.PropId).ImgID;
        m_RewardShowData.ImageName = CsvTable<Img>.GetRow(m_RewardShowData.ImageId).Name;
        m_RewardShowData.Type = (PropType)CsvTable<Prop>.GetRow(m_RewardShowData.PropId).Type;
    }

    public void RewardBtnOnClick()
    {
        UISinglePopup _singlePopup = UIManager.GetUI<UISinglePopup>();
        _singlePopup.Set(m_RewardShowData.Type, null, m_RewardShowData.ImageId, m_RewardShowData.PropCount);
        WindowPop.instance.PopIn(_singlePopup.gameObject);

        AchInfo _achInfo = Save.GetAchSaveData().GetAchInfo(AchId.ToString());
        if (!_achInfo.IsGeted)
        {
            Save.GetAchSaveData().AchInfoDict[AchId.ToString()].IsGeted = true;
            _achInfo.IsGeted = true;
        }

        SaveRewardData(m_RewardShowData.Type, m_RewardShowData.PropId, m_RewardShowData.PropCount);
        int _finishCount = AchDispose.GetRewardAchCount();
        UIManager.GetUI<UIMain>().SetFinishAchCount(_finishCount);
        AchDispose.SetAllAchInVec();

        GetReward();
        RefreshAch();
        AudioManager.Instance.PlayAudio(221);
        Save.SaveData();

        AchUIMgr.RefreshProgress();
    }

    public void SaveRewardData(PropType pType, int pId, int pCount)
    {
        // Coins and diamonds go to the wallet and common props go to the pack; any other type
        // grants nothing.
        switch (pType)
        {
            case PropType.Coin:
                Save.GetPackData().Earn(MoneyType.Coin, pCount);
                break;
            case PropType.Diamond:
                Save.GetPackData().Earn(MoneyType.Diamond, pCount);
                break;
            case PropType.Common:
                PackManager.CommonPropAdd(pId, pCount);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Unreached state: no clickable box or highlight, and a gold title announcing the reward.
    /// </summary>
    public void NoramlUIShow()
    {
        Box.enabled = false;
        Back.SetActive(false);
        Title.gameObject.SetActive(true);
        Title.text = achreward;
        Title.transform.localPosition = new Vector3(-10, Title.transform.localPosition.y, Title.transform.localPosition.z);
        Title.color = new Color(1, 0.85f, 0);
        GetedImg.SetActive(false);
        Reward.SetActive(true);
        SetRewardUI();
    }

    /// <summary>
    /// Claimable state: the box collider is enabled and the title shows the claim text in white.
    /// </summary>
    public void FinsihUIShow()
    {
        Box.enabled = true;
        Back.SetActive(true);
        Title.gameObject.SetActive(true);
        Title.text = getreward;
        Title.transform.localPosition = new Vector3(0, Title.transform.localPosition.y, Title.transform.localPosition.z);
        Title.color = new Color(1, 1, 1);
        GetedImg.SetActive(false);
        Reward.SetActive(true);
        SetRewardUI();
    }

    /// <summary>
    /// Claimed state: hides the title and reward and shows the claimed image.
    /// </summary>
    public void GetedUIShow()
    {
        Box.enabled = false;
        Back.SetActive(false);
        Title.gameObject.SetActive(false);
        GetedImg.gameObject.SetActive(true);
        GetedImg.transform.localPosition = new Vector3(0, -10, 0);
        Reward.gameObject.SetActive(false);
    }

    public void SetRewardUI()
    {
        Img.spriteName = m_RewardShowData.ImageName;
        Num.text = m_RewardShowData.PropCount.ToString();
        // Only coin and diamond sprites get fixed rects; other types keep their current size.
        switch (m_RewardShowData.Type)
        {
            case PropType.Coin:
                Img.SetRect(-65, -50, 55, 51);
                break;
            case PropType.Diamond:
                Img.SetRect(-65, -55, 65, 60);
                break;
            default:
                break;
        }
    }
}

/// <summary>
/// Fields for the displayed reward, filled by AchItem.GetReward from the Prop and Img tables.
/// </summary>
public class RewardShowData
{
    public int ImageId;
    public PropType Type;
    public string ImageName;
    public int PropCount;
    public int PropId;

    public RewardShowData()
    {
    }
}
