/*
 * Prepares a scroll panel to be sprung sideways by one grid cell. OnLoad runs its setup only once.
 * It caches the scroll view, records the panel start with x forced to -412, takes the cell width
 * as the step, flags isScroll on the first clip move, and keeps the content inside the panel after
 * each drag. Flip sets the spring target one step left or right and enables the spring.
 */
using UnityEngine;

public class StoreFlip : MonoBehaviour {

    UIScrollView scroll;
    public UIPanel panel;
    SpringPanel sp;
    public bool isFit { get; private set; }
    public UIGrid grid;


    private void Flip(int dir)
    {
        // dir scales the step. For example, dir 1 with a cell width of 250 targets 250 units to
        // the right, and dir -1 targets 250 units to the left.
        sp.target = panel.transform.localPosition + dir * Vector3.right * itemSize;
        sp.enabled = true;
    }

    bool isCached = false;
    public void OnLoad()
    {
        if (!isCached)
        {
            isCached = true;
        scroll = panel.GetComponent<UIScrollView>();
        
        panelStart = panel.transform.position;
        panelStart.x = -412;
        // The cell width is truncated to an int.
        itemSize = (int)grid.cellWidth;
        
        panel.onClipMove += (p) =>
            {
                if (!isScroll)
                {
                    isScroll = true;
                }
            };

        scroll.onDragFinished = () =>
            {
               
                scroll.RestrictWithinBounds(false);
               
            };

       
        }

    }

    int itemSize;
    Vector3 panelStart;

    bool isScroll = false;


}
