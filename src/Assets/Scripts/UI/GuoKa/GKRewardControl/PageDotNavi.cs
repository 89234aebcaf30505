/*
 * Shows a row of page-indicator dots under dotGroup. Load creates one dark dot per page, centred
 * on the group's origin, plus one light dot that marks the current page. SwitchTo moves the light
 * dot, Reflesh hides trailing dots and isVisible shows or hides the whole group.
 */
using UnityEngine;

public class PageDotNavi : MonoBehaviour 
{
    public Transform dotPrefab;

    protected Transform[] dots;
    
    public Transform dotGroup;

    private GameObject obj;

    private Transform lightDot;

    private int curPage;

    public float dotWidth = 10;

    private static string Dark = "DianNvlang_up";

    private static string Light = "DianNvlang_down";
    
    public virtual bool isVisible
    {
        set
        {
            if (obj == null)
            {
                obj = dotGroup.gameObject;
            }
            obj.SetActive(value);
        }
    }

    public virtual void Load(int count,int page = 0)
    {
        bool isOddCount = count % 2 == 0 ? false : true;
        // -count binds before integer division: dotWidth 10 and count 4 give -20 + 5 = -15, so the
        // dots sit at -15, -5, 5 and 15; count 3 gives -10, 0 and 10.
        float offset = -count / 2 * dotWidth;
        
        if (!isOddCount)
            offset += dotWidth / 2;
        dots = new Transform[count];

        Vector3 pos = Vector3.zero;
        
        for (int i = 0; i < count;i++ )
        {
            Transform dot = Instantiate(dotPrefab) as Transform;
            AddChild(dot, dotGroup);
            dot.GetComponent<UISprite>().spriteName = Dark;
            pos.x = i * dotWidth + offset;
            dot.localPosition = pos;
            dots[i] = dot;
        }

        lightDot = Instantiate(dotPrefab) as Transform;
        lightDot.GetComponent<UISprite>().spriteName = Light;
        AddChild(lightDot, dotGroup);
        curPage = page;
        // page must be within 0..count-1, and a count of 0 makes this index throw.
        lightDot.localPosition = dots[curPage].localPosition;
    }

    public void Reflesh(int count)
    {
        int totalCount = dots.Length;
        for (int i = 0; i < totalCount; i++)
        {
            dots[i].gameObject.SetActive(i < count);
        }
    }

    private static void AddChild(Transform child,Transform parent)
    {
        child.parent = parent;
        child.localScale = Vector3.one;
    }

    public void SwitchTo(int page)
    {
        // An out-of-range page is ignored and the current page is kept.
        if (page < dots.Length && page >= 0)
        {
            curPage = page;
            lightDot.localPosition = dots[page].localPosition;
        }
    }

    public bool isSamePage(int newPage)
    {
        return curPage == newPage;
    }

    /// <summary>
    /// Empty here; DelayPageDotNavi overrides it to run its countdown.
    /// </summary>
    protected virtual void Update()
    { 
    }
}
