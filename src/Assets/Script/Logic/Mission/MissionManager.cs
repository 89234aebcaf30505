/*
 * Owns all missions and the three-slot daily rotation. Init builds every mission from the Mission
 * table. CheckRefresh then either assigns new missions at once or starts a timer that calls
 * SetNewMission once a day has passed since the stored noon stamp. SetNewMission counts the slots
 * to replace and draws that many random ids whose types are not already in the slots. It then
 * fills the slots, clears the new missions' counters and stamps the date.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissionManager : ManagerBase
{
    /// <summary>
    /// Keyed by mission id and filled while the mission objects are constructed in Init.
    /// </summary>
    public Dictionary<int, MissionBase> MissionDict;
    /// <summary>
    /// Ids in table order, which GetRandIds picks from by random index.
    /// </summary>
    public List<int> MissionIdList;
    GameObject m_TimerObj;
    public static readonly MissionManager Instance = new MissionManager();
    public List<ShowMissionData> ShowMissionList;
    public override void Init()
    {
        base.Init();
        // These collections must exist before the loop, because constructing a mission runs
        // SetAchPro, which may reach GetShowMission and use MissionDict and ShowMissionList.
        MissionIdList = new List<int>();
        MissionDict = new Dictionary<int, MissionBase>();
        ShowMissionList = new List<ShowMissionData>();
        foreach ( KeyValuePair<int, Mission> item in CsvTable<Mission>.GetTable() )
        {
            MissionFactory.CreateMission( ( MissionType )item.Value.Type, item.Value.ID );
            MissionIdList.Add( item.Value.ID );
        }
        CheckRefresh();
    }

    /// <summary>
    /// The params signature lets this method serve as the TimerEndHandle callback in CheckRefresh,
    /// and any pending refresh timer object is destroyed first.
    /// </summary>
    public void SetNewMission( params object[] pArgs )
    {
        if ( m_TimerObj )
        {
            GameObject.Destroy( m_TimerObj );
        }
        int oldMissionCount = 0;
        // A slot is replaced when it is empty, when its reward was claimed, or when it made no
        // progress. For example, slots that are empty, claimed and at progress 3 give a count of
        // 2.
        foreach ( KeyValuePair<string, MissionItemData> item in Save.GetMissionData().FinishDict )
        {
            if ( item.Value.missionId == 0 )
            {
                oldMissionCount++;
                continue;
            }
            else if ( item.Value.finish )
            {
                oldMissionCount++;
                continue;
            }
            int Progress = MissionDict[item.Value.missionId].Progress;
            if ( Progress <= 0 )
            {
                oldMissionCount++;
            }
        }
        List<int> MissionIds = GetRandIds( oldMissionCount );
        SetMissionIds( MissionIds );
        System.DateTime newTime = System.DateTime.Now;
        RefreshDateTime( newTime );
    }
    void SetMissionIds( List<int> pIds )
    {
        Debug.Log( "List:" + pIds.Count );
        int index = 0;
        // Walks FinishDict with the same tests as SetNewMission, so pIds holds one id per slot to
        // fill and index consumes them in order. ClearData resets each new mission's counter so it
        // starts from zero.
        foreach ( KeyValuePair<string, MissionItemData> item in Save.GetMissionData().FinishDict )
        {
            if ( item.Value.missionId == 0 )
            {
                item.Value.missionId = pIds[index];
                if ( MissionDict.ContainsKey( item.Value.missionId ) )
                {
                    MissionDict[item.Value.missionId].ClearData();
                }
                Debug.Log( "MissionId:" + item.Value.missionId );
                index++;
                continue;
            }
            int Progress = MissionDict[item.Value.missionId].Progress;
            // Reused slots also get finish and show reset, while empty slots keep their flags.
            if ( item.Value.finish || Progress <= 0 )
            {
                item.Value.finish = false;
                item.Value.show = true;
                item.Value.missionId = pIds[index];
                if ( MissionDict.ContainsKey( item.Value.missionId ) )
                {
                    MissionDict[item.Value.missionId].ClearData();
                }
                index++;
                Debug.Log( "MissionId:" + item.Value.missionId );
            }
        }
    }
    void CheckRefresh()
    {
        Debug.Log( "First Game:" + Save.GetMissionData().firstGame );
        // On the first run missions are handed out at once, and SetNewMission stamps the date
        // before the flag is cleared.
        if ( Save.GetMissionData().firstGame )
        {
            SetNewMission();
            Save.GetMissionData().firstGame = false;
            return;
        }
        System.DateTime newDate = System.DateTime.Now;
        System.DateTime newTime = Save.GetMissionData().DateTime;

        // DateTime holds noon of the last refresh day, and less than a full day since then starts
        // a timer for the rest of it. At 15:30:00 the span is 3:30:00, so the timer runs 86400 -
        // 12600 = 73800 seconds and ends at noon the next day.
        System.TimeSpan newTimeSpan = newDate - newTime;
        if ( newTimeSpan.Days < 1 )
        {
            m_TimerObj = TimerManager.CreateTimer();
            TimerEndHandle timeEnd = new TimerEndHandle( SetNewMission ) ;
            int second = 86400 - (newTimeSpan.Hours * 3600 + newTimeSpan.Minutes * 60 + newTimeSpan.Seconds);
            Debug.Log( "NextRefreshTime:" + second );
            m_TimerObj.GetComponent<Timer>().StartTimer( second, timeEnd, null );
        }
        else
        {
            SetNewMission();
        }
    }
    /// <summary>
    /// First collects the types of missions already in assigned slots. It then draws random table
    /// indices until pCount missions are found, each needing an unused index and a type not seen in
    /// any slot or earlier pick.
    /// </summary>
    List<int> GetRandIds( int pCount )
    {
        Dictionary<int, bool> index = new Dictionary<int, bool>();
        List<int> MissionIds = new List<int>();
        Dictionary<MissionType, bool> typeDic = new Dictionary<MissionType, bool>();
        foreach ( KeyValuePair<string, MissionItemData> item in Save.GetMissionData().FinishDict )
        {
            if ( item.Value.missionId == 0 )
            {
                continue;
            }
            int Progress = MissionDict[item.Value.missionId].Progress;
            if ( item.Value.finish && Progress < 0 )
            {
                continue;
            }
            MissionType type = ( MissionType )Instance.MissionDict[item.Value.missionId].Type;
            if ( !typeDic.ContainsKey( type ) )
            {
                typeDic.Add( type, true );
            }
        }
        while ( true )
        {
            int i = Random.Range( 0, MissionIdList.Count );
            int missionId = MissionIdList[i];
            MissionType type = ( MissionType )Instance.MissionDict[missionId].Type;
            if ( !index.ContainsKey( i ) && !typeDic.ContainsKey( type ) )
            {
                index.Add( i, true );
                typeDic.Add( type, true );
                MissionIds.Add( missionId );
                if ( index.Count >= pCount )
                {
                    break;
                }
            }
        }
        return MissionIds;
    }
    /// <summary>
    /// Returns the seconds left until 12:00:00 of pTime's day, which is negative after noon;
    /// 10:00:00 gives 43200 - 36000 = 7200.
    /// </summary>
    int GetTime( System.DateTime pTime )
    {
        int hour = pTime.Hour;
        int minute = pTime.Minute;
        int second = pTime.Second;
        int realSecond = hour * 3600 + minute * 60 + second;
        realSecond = 43200 - realSecond;
        return realSecond;
    }
    /// <summary>
    /// Stores noon of the given date, whatever the time of day, as the base for the next-day check
    /// in CheckRefresh.
    /// </summary>
    void RefreshDateTime( System.DateTime pDateTime )
    {
        int year = pDateTime.Year;
        int month = pDateTime.Month;
        int day = pDateTime.Day;

        Save.GetMissionData().DateTime = System.DateTime.Parse( year + "-" + month + "-" + day + " 12:00:00" );
    }
}
