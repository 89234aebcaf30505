// Stand-in for NGUI's UIGrid (Tasharen Entertainment): places its active children in a row (or column) of fixed-size cells.
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    bool mReposition = false;

    // Asks for a Reposition on the next Update.
    public bool repositionNow
    {
        set { mReposition = value; }
    }

    public static int SortByName(Transform a, Transform b) { return string.Compare(a.name, b.name); }
    public static int SortHorizontal(Transform a, Transform b) { return a.localPosition.x.CompareTo(b.localPosition.x); }
    public static int SortVertical(Transform a, Transform b) { return b.localPosition.y.CompareTo(a.localPosition.y); }

    void Start()
    {
        Reposition();
    }

    void Update()
    {
        if (mReposition) Reposition();
    }

    // Active children in sibling order: left to right, or top to bottom.
    public void Reposition()
    {
        mReposition = false;
        Transform t = transform;
        int index = 0;
        for (int i = 0; i < t.childCount; ++i)
        {
            Transform child = t.GetChild(i);
            if (!child.gameObject.activeSelf) continue;
            float z = child.localPosition.z;
            child.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * index, 0f, z)
                : new Vector3(0f, -cellHeight * index, z);
            ++index;
        }
    }
}
