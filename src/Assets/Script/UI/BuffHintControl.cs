/*
 * Shows buff cooldown icons in fixed slots, one slot per child of roomParent. Show either
 * refreshes the icon already tracking a buff id, or takes a BuffCD from the recycler queue
 * (instantiating one when the queue is empty), claims the first free slot and shows the image from
 * the matching datas entry. Each frame, Update runs the countdown of every active icon. When one
 * ends, it frees that icon's slot, hides it and queues it for reuse. OnLoad must run before Show
 * because it builds the slot positions and the lists, so Awake calls it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BuffCD : MonoBehaviour {
    public UISprite mask;
    UISprite icon;
    Transform trans;

    float cd_past;
    float cd_time;

    public int room { get; private set; }
    public int id { get; private set; }

    public Vector3 localPos {
        set { trans.localPosition = value; }
    }

    void Awake() {
        trans = transform;
        icon = trans.GetComponent<UISprite>();
    }

    public void Show(int id, int room, string img, Vector3 lPos) {
        mask.spriteName = img;
        icon.spriteName = img;
        this.room = room;
        this.id = id;
        trans.localPosition = lPos;
    }

    public void Change(float past, float duration) {
        cd_past = past; cd_time = duration;
        SetVisible(true);
    }

    public void CountDown(ref bool isEnd) {
        cd_past += Time.deltaTime;
        // The mask fill falls from 1 to 0 as time passes: for example, a past of 1 with a duration
        // of 4 gives 0.75.
        mask.fillAmount = 1 - cd_past / cd_time;
        // The comparison is strict, so the end is reported only once past has gone beyond cd_time,
        // not when it equals it.
        isEnd = cd_past > cd_time;
    }

    public void Clear() {
        SetVisible(false);
        mask.fillAmount = 1;
    }

    void SetVisible(bool value) {
        gameObject.SetActive(value);
    }
}

[System.Serializable]
public class BuffHintData {
    public int id;
    public string img;
}

public class BuffHintControl : MonoBehaviour {
    public static BuffHintControl instance;
    /// <summary>
    /// OnLoad overwrites this with the child count of roomParent.
    /// </summary>
    static int MaxCount = 3;
    public BuffCD cdPrefab;
    public Transform roomParent;
    Vector3[] rooms;
    /// <summary>
    /// True means the slot at the same index in rooms is unoccupied.
    /// </summary>
    bool[] freeStates;
    public BuffHintData[] datas;
    List<BuffCD> cds;
    Queue<BuffCD> recycler;

    BuffHintData tempData;
    int index;
    bool isEnd;

    void Awake() {
        instance = this;
        OnLoad();
    }

    public void OnLoad() {
        MaxCount = roomParent.childCount;
        rooms = new Vector3[MaxCount];
        freeStates = new bool[MaxCount];
        for (int i = 0; i < MaxCount; i++) {
            rooms[i] = roomParent.GetChild(i).localPosition;
            freeStates[i] = true;
        }
        cds = new List<BuffCD>(3);
        recycler = new Queue<BuffCD>();
    }

    public void Show(int buffID, float max, float past) {
        // Only one hint is kept per buff id, so a repeat call restarts that hint's countdown with
        // the new past and max.
        BuffCD id_cd = cds.Find(one => { return one.id == buffID; });
        if (id_cd == null) {
            id_cd = AddHint(buffID);
        }
        if (id_cd != null) {
            id_cd.Change(past, max);
        }
    }

    BuffCD AddHint(int id) {
        BuffCD hint = AddChild();
        // The lookup is a linear scan of datas and yields null when no id matches.
        FindData(id, out tempData);
        if (tempData != null) {
            int freeRoomIndex;
            FindfreeRoom(out freeRoomIndex);
            // When every slot is taken, the hint goes straight back to the recycler and Show
            // receives null, so nothing is displayed.
            if (freeRoomIndex < 0) {
                // 没有空位: 不显示这个提示
                hint.Clear();
                recycler.Enqueue(hint);
                return null;
            }
            hint.Show(id, freeRoomIndex, 
                tempData.img, rooms[freeRoomIndex]);
            cds.Add(hint);
        } else {
            Debug.LogError("没有对应的提示");
        }
        return hint;
    }

    void FindData(int id, out BuffHintData data) {
        data = null;
        for (int i = 0; i < datas.Length; i++) {
            if (datas[i].id == id) { data = datas[i]; break; }
        }
    }

    BuffCD AddChild() {
        BuffCD result;
        if (recycler.Count <= 0) {
            result = Instantiate(cdPrefab) as BuffCD;
            UIGlobal.AddChild(result.transform, transform);
        } else {
            result = recycler.Dequeue();
        }
        return result;
    }

    /// <summary>
    /// The slot is claimed as soon as it is found, so the caller owns it until Remove frees it
    /// again; -1 means all slots are taken.
    /// </summary>
    void FindfreeRoom(out int value) {
        value = -1;
        for (int i = 0; i < freeStates.Length; i++) {
            if (freeStates[i]) {
                freeStates[i] = false;
                value = i; break;
            }
        }
    }

    void Update() {
        for (int i = 0; i < cds.Count; i++) {
            cds[i].CountDown(ref isEnd);
            if (isEnd) {
                Remove(cds[i]);
            }
        }
    }

    /// <summary>
    /// The slot is released through hint.room before the hint is hidden and pooled.
    /// </summary>
    void Remove(BuffCD hint) {
        freeStates[hint.room] = true;
        hint.Clear();
        cds.Remove(hint);
        recycler.Enqueue(hint);
    }

    void OnDisable() {
        // This walks backwards because Remove deletes from cds.
        for (int i = cds.Count - 1; i >= 0; i--) {
            Remove(cds[i]);
        }
    }
}
