/*
 * Queues mission progress popups and releases them one at a time. WillPresent grows a reusable
 * pool of MissionProgress instances to match the data and fills them. Begin then arms Update,
 * which starts one popup's disappear animation every interval seconds from a shared start
 * position. Reset, which also runs on disable, stops the sequence and clears the pooled popups.
 */
using System;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

public class MPControl : MonoBehaviour
{
    float mpWidth = 335;
    public float bottomRelative = 0.3f; // 进度条在屏幕下边离下屏幕% 
    public float interval = 0.5f;
    public Transform mpPrefab;
    public Transform parent;

    List<MissionProgress> missions;
    Vector3 startPos;

    int count;
    bool isEnable;
    bool isVisible;
    int index;
    float next;

    public static MPControl instance = null;

    void Awake()
    {
        instance = this;
        OnLoad();

    }

    /// <summary>
    /// The start position is computed once, on the first non-empty WillPresent, from the screen
    /// height active at that time.
    /// </summary>
    bool isCached;
    public void OnLoad()
    {
        missions = new List<MissionProgress>(3);
    }

    public void WillPresent(List<ShowMissionData> datas)
    {
        isEnable = false;
        count = datas.Count;
        if (count <= 0)
            return;
        if (!isCached)
        {
            isCached = true;
            int maxWidth = 1140;
            // Integer division makes half of 1140 equal 570; minus half of mpWidth (167.5) this
            // gives x = 402.5.
            startPos.x = maxWidth / 2 - mpWidth / 2;
            float height = UIManager.activeHeight;
            // Example: a height of 640 gives -320 + 0.3 * 640 = -128, which is 30% of the screen
            // above its bottom edge.
            startPos.y = -height / 2 + bottomRelative * height;
        }

        // The pool only grows, and instances beyond count are not released this round.
        if (missions.Count < count)
        {
            int diff = count - missions.Count;
            for (int i = 0; i < diff; i++)
                AddMission();
        }
        
        for (int i = 0; i < count; i++)
        {
            missions[i].Set(datas[i]);
        }
        
        isEnable = true;
    }

    public void Begin()
    {
        if (!isEnable)
        {
            return;
        }
        index = 0;
        if (index < count)
            isVisible = true;
    }

    void AddMission()
    {
        Transform obj = Instantiate(mpPrefab) as Transform;
        UIGlobal.AddChild(obj, parent);
        MissionProgress mp = obj.GetComponent<MissionProgress>();
        mp.isVisible = false;
        missions.Add(mp);
    }

    void Update()
    {
        // next holds the time of the last release, so releases are at least interval seconds
        // apart. After Reset next is 0, so the first release can fire at once.
        if (!isVisible || Time.time < next + interval) return;
        next = Time.time;
        missions[index].BeginDisappear(startPos);

        index++;
        if (index >= count)
        {
            isVisible = false;
        }
    }

    public void Reset()
    {
        isVisible = isEnable = false;
        count = 0;
        next = 0;
        for (int i = 0; i < missions.Count; i++)
        {
            missions[i].Clear();
        }
    }

    void OnDisable()
    {
        Reset();
    }
}
