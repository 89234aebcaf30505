/*
 * Drives one row of the mission window for the mission in one daily slot. SetInfo fills the title,
 * reward and progress from MissionManager's mission and the Prop and Img tables, and a completed
 * mission also enters MissionDispose's claim queues through SetReward. FinishMission and ResetUI
 * toggle the same widgets in opposite ways, so a row left in the claimed state is restored
 * whenever SetInfo runs for it again.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissionItem : MonoBehaviour
{
    public UILabel TitleLabel;
    public UILabel RewardLabel;
    public UISprite RewardSprite;
    public UILabel ProgressLabel;
    public UISprite ProSprite;
    public UILabel FinishLabel;
    public UISprite BackGround;

    /// <summary>
    /// Row index set by MissionUIMgr.SetItem; it matches the FinishDict key of the slot this row
    /// shows.
    /// </summary>
    int itemId;
    int missionId;
    public int MissionId
    {
        get { return missionId; }
        set { missionId = value; }
    }
    public int ItemId
    {
        get { return itemId; }
        set { itemId = value; }
    }

    List<AchReward> m_Reward = new List<AchReward>();
    RewardShowData m_RewardShowData = new RewardShowData();
    public void SetInfo()
    {
        ResetUI();
        // The localized description is a format string, and its {0} is filled with Condition.
        TitleLabel.text = string.Format( LanguageManager.Instance.GetText( MissionManager.Instance.MissionDict[missionId].MissionDes ), MissionManager.Instance.MissionDict[missionId].Condition );
        int Prop = MissionManager.Instance.MissionDict[missionId].RewardList[0].PropId;
        string des = CsvTable<Prop>.GetRow( Prop ).Name;
        int rewardCount = MissionManager.Instance.MissionDict[missionId].RewardList[0].PropCount;
        RewardLabel.text = LanguageManager.Instance.GetText( des ) + "x" + rewardCount;
        int imgId = CsvTable<Prop>.GetRow( Prop ).ImgID;
        string AltasPath = CsvTable<Img>.GetRow( imgId ).Altas;
        string SpriteStr = CsvTable<Img>.GetRow( imgId ).Name;
        // Atlases are loaded from Resources under "Altas/" followed by the Img row's Altas path.
        UIAtlas Altas = Resources.Load( "Altas/" + AltasPath, typeof( UIAtlas ) ) as UIAtlas;
        RewardSprite.atlas = Altas;
        RewardSprite.spriteName = SpriteStr;
        RewardSprite.MakePixelPerfect();
        int Progress = MissionManager.Instance.MissionDict[missionId].Progress;
        int Contion = MissionManager.Instance.MissionDict[missionId].Condition;

        // A done mission shows Condition/Condition even when Progress overshoots, so 7 of 5 reads
        // 5/5.
        if ( Progress >= Contion )
        {
            Debug.Log( "Finish Mission:" + missionId );
            ProgressLabel.text = Contion + "/" + Contion;
            BackGround.gameObject.SetActive( false );
            SetReward();
        }
        else
        {
            BackGround.gameObject.SetActive( true );
            ProgressLabel.text = Progress + "/" + Contion;
        }
    }
    void SetReward()
    {
        m_Reward = MissionManager.Instance.MissionDict[missionId].RewardList;
        // A mission without rewards queues nothing to claim.
        if ( m_Reward.Count == 0 )
        {
            return;
        }
        // m_RewardShowData is one object per row and is filled in place, so the Contains checks
        // below keep at most one queue entry per row even when SetInfo runs repeatedly.
        m_RewardShowData.PropId = m_Reward[0].PropId;
        m_RewardShowData.PropCount = m_Reward[0].PropCount;
        m_RewardShowData.ImageId = CsvTable<Prop>.GetRow( m_RewardShowData.PropId ).ImgID;
        m_RewardShowData.ImageName = CsvTable<Img>.GetRow( m_RewardShowData.ImageId ).Name;
        m_RewardShowData.Type = ( PropType )CsvTable<Prop>.GetRow( m_RewardShowData.PropId ).Type;
        if ( !MissionDispose.MissionItemList.Contains( this ) )
        {
            MissionDispose.MissionItemList.Add( this );
        }
        if ( !MissionDispose.MissionRewardList.Contains( m_RewardShowData ) )
        {
            MissionDispose.MissionRewardList.Add( m_RewardShowData );
        }
    }
    /// <summary>
    /// Shows only the finished label and background, which is the state for a slot whose reward was
    /// claimed.
    /// </summary>
    public void FinishMission()
    {
        RewardLabel.gameObject.SetActive( false );
        RewardSprite.gameObject.SetActive( false );
        ProgressLabel.gameObject.SetActive( false );
        TitleLabel.gameObject.SetActive( false );
        ProSprite.gameObject.SetActive( false );
        FinishLabel.gameObject.SetActive( true );
        BackGround.gameObject.SetActive( true );
    }
    public void ResetUI()
    {
        RewardLabel.gameObject.SetActive( true );
        RewardSprite.gameObject.SetActive( true );
        ProgressLabel.gameObject.SetActive( true );
        TitleLabel.gameObject.SetActive( true );
        ProSprite.gameObject.SetActive( true );
        FinishLabel.gameObject.SetActive( false );
        BackGround.gameObject.SetActive( false );
    }
}
