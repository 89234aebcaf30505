// Stand-in for NGUI's UITable (Tasharen Entertainment): places its active children in rows, each as wide and tall as its widget.
using UnityEngine;

public class UITable : UIWidgetContainer
{
    // Children per row; 0 puts them all in one row.
    public int columns = 0;

    bool mReposition = false;

    // Asks for a Reposition on the next Update.
    public bool repositionNow
    {
        set { mReposition = value; }
    }

    void Start()
    {
        Reposition();
    }

    void Update()
    {
        if (mReposition) Reposition();
    }

    public void Reposition()
    {
        mReposition = false;
        Transform t = transform;
        float x = 0f;
        float y = 0f;
        float rowHeight = 0f;
        int inRow = 0;
        for (int i = 0; i < t.childCount; ++i)
        {
            Transform child = t.GetChild(i);
            if (!child.gameObject.activeSelf) continue;
            if (columns > 0 && inRow == columns)
            {
                x = 0f;
                y -= rowHeight;
                rowHeight = 0f;
                inRow = 0;
            }
            UIWidget w = child.GetComponent<UIWidget>();
            float width = w != null ? w.width : 0f;
            float height = w != null ? w.height : 0f;
            child.localPosition = new Vector3(x, y, child.localPosition.z);
            x += width;
            if (height > rowHeight) rowHeight = height;
            ++inRow;
        }
    }
}
