// Stand-in for NGUI's UIWrapContent (Tasharen Entertainment), as this game changed it: mChildren is public and Remove(GameObject) drops an item; items sit itemSize apart along the scroll view's axis.
using UnityEngine;

public class UIWrapContent : MonoBehaviour
{
    public int itemSize = 100;
    public BetterList<Transform> mChildren = new BetterList<Transform>();

    bool mHorizontal = false;

    void Start()
    {
        SortBasedOnScrollMovement();
    }

    // Collects the active children, orders them by position along the scroll axis and lines them up from the origin.
    public void SortBasedOnScrollMovement()
    {
        mHorizontal = false;
        UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
        UIScrollView scroll = panel != null ? panel.GetComponent<UIScrollView>() : null;
        if (scroll != null) mHorizontal = scroll.movement == UIScrollView.Movement.Horizontal;

        mChildren.Clear();
        Transform t = transform;
        for (int i = 0; i < t.childCount; ++i)
        {
            Transform child = t.GetChild(i);
            if (child.gameObject.activeSelf) mChildren.Add(child);
        }
        if (mHorizontal) mChildren.Sort(UIGrid.SortHorizontal);
        else mChildren.Sort(UIGrid.SortVertical);
        ResetChildPositions();
    }

    public void Remove(GameObject go)
    {
        if (go != null && mChildren.Remove(go.transform)) ResetChildPositions();
    }

    void ResetChildPositions()
    {
        for (int i = 0; i < mChildren.size; ++i)
        {
            Transform child = mChildren[i];
            child.localPosition = mHorizontal ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
        }
    }
}
