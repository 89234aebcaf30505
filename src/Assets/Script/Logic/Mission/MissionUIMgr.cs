/*
 * Runs the mission window, which has three MissionItem rows, a close button and a claim button.
 * OnLoad builds the rows and wires both buttons. OnShow refreshes every mission's progress before
 * filling the rows, so completed missions enter MissionDispose's claim queues, and then sets the
 * claim button from those queues. GetReward pays out one queued reward per press, marks its slot
 * claimed and saves.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissionUIMgr : UIBase
{
    public UIGrid UIGridCompent;
    public GameObject Item;

    public UIButton CloseBtn;
    public UIButton GetRewardBtn;
    public BoxCollider GetRewardBox;
    int m_ItemNum;
    GameObject[] m_Items;
    public override void OnShow()
    {
        base.OnShow();
        MissionDispose.RefreshAllMission();
        SetItemInfo();
        SetGetBtnIsActive();
    }
    public override void OnLoad()
    {
        base.OnLoad();
        // Three rows, matching the three FinishDict slots whose keys index m_Items.
        m_ItemNum = 3;
        m_Items = new GameObject[m_ItemNum];
        EventDelegate.Add( CloseBtn.onClick, new EventDelegate.Callback( () => { Hide(); } ) );
        EventDelegate.Add( GetRewardBtn.onClick, new EventDelegate.Callback( () => { GetReward(); } ) );
        SetItem();
        isWindow = true;
    }
    public override void GetButtonTrans()
    {
        base.GetButtonTrans();
        TVController.AddOneButton( GetRewardBtn.transform, new TVController.click( GetReward ));
        TVController.AddOneButton( CloseBtn.transform, new TVController.click( Hide ));

    }

    void OnEnable()
    {
        UIGridCompent.repositionNow = true;
    }
    public override void OnHide()
    {
        base.OnHide();
    }
    void SetItem()
    {
        for ( int i = 0; i < m_ItemNum; i++ )
        {
            GameObject item = NGUITools.AddChild( UIGridCompent.gameObject, Item );
            m_Items[i] = item;
            MissionItem missionItem = m_Items[i].GetComponent<MissionItem>();
            // If the prefab lacks a MissionItem the loop stops, leaving the later m_Items entries
            // null.
            if ( !missionItem )
            {
                Debug.Log( "Not MissionItem" );
                return;
            }
            missionItem.ItemId = i;
        }
    }
    public void SetGetBtnIsActive()
    {
        // With nothing queued the button swaps to one sprite pair and its collider is disabled so
        // it cannot be clicked; otherwise the other pair is used and the collider is enabled.
        if ( MissionDispose.MissionRewardList.Count == 0 )
        {
            GetRewardBtn.normalSprite = "AnNiuHuiSe";
            GetRewardBtn.disabledSprite = "AnNiuHuiSe";
            GetRewardBox.enabled = false;
        }
        else if ( MissionDispose.MissionRewardList.Count > 0 )
        {
            GetRewardBtn.normalSprite = "anniu_goumai";
            GetRewardBtn.disabledSprite = "anniu_goumai";
            GetRewardBox.enabled = true;
        }
    }
    public void SetItemInfo()
    {
        foreach ( KeyValuePair<string, MissionItemData> item in Save.GetMissionData().FinishDict )
        {
            // FinishDict keys are parsed as row indices, so they must be "0" to "2".
            MissionItem missionItem = m_Items[int.Parse( item.Key )].GetComponent<MissionItem>();
            if ( !missionItem )
            {
                Debug.Log( "Not MissionItem" );
                return;
            }
            // Claimed slots show the finished state, and the others are rebound to their mission
            // and redrawn.
            if ( item.Value.finish )
            {
                missionItem.FinishMission();
            }
            else
            {
                missionItem.MissionId = item.Value.missionId;
                missionItem.SetInfo();
            }
        }
    }
    public void GetReward()
    {
        if ( MissionDispose.MissionRewardList.Count == 0 )
        {
            return;
        }
        // Rewards are claimed one per press, oldest first, and the reward and the row at index 0
        // of the two queues belong together.
        RewardShowData GetPropData = MissionDispose.MissionRewardList[0];

        UISinglePopup UIWindow = UIManager.GetUI<UISinglePopup>();
        UIWindow.Set( GetPropData.Type, null, GetPropData.ImageId, GetPropData.PropCount );
        WindowPop.instance.PopIn( UIWindow.gameObject );

        AudioManager.Instance.PlayAudio( 221 );

        SaveRewardData( GetPropData.Type, GetPropData.PropId, GetPropData.PropCount );

        MissionItem finishMission = MissionDispose.MissionItemList[0];
        finishMission.FinishMission();
        int missionId = finishMission.MissionId;
        // Zeroes the claimed mission's saved counter, so its Progress reads 0 at the next refresh.
        MissionManager.Instance.MissionDict[missionId].ClearData();
        MissionDispose.MissionRewardList.Remove( GetPropData );
        MissionDispose.MissionItemList.Remove( finishMission );

        SetGetBtnIsActive();
        // Marking the slot finished lets SetNewMission replace it on the next refresh.
        Save.GetMissionData().FinishDict[finishMission.ItemId.ToString()].finish = true;
        Save.GetMissionData().FinishDict[finishMission.ItemId.ToString()].show = false;
        Save.SaveData();
        UIManager.GetUI<UIMain>().SetFinishMissionCount( MissionDispose.GetFinishMissionCount() );
    }
    /// <summary>
    /// Coin and Diamond go to the pack's currency and Common props go through PackManager, while
    /// other types grant nothing.
    /// </summary>
    public void SaveRewardData( PropType pType, int pId, int pCount )
    {
        switch ( pType )
        {
            case PropType.Coin:
                Save.GetPackData().Earn( MoneyType.Coin, pCount );
                break;
            case PropType.Diamond:
                Save.GetPackData().Earn( MoneyType.Diamond, pCount );
                break;
            case PropType.Common:
                PackManager.CommonPropAdd( pId, pCount );
                break;
            default:
                break;
        }
    }
}
