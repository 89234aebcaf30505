/*
 * Page dots that hide themselves visibleDuration seconds after being shown. Setting isVisible true
 * starts a countdown that Update polls through Clock; setting it false hides the dots at once and
 * stops the countdown. Load must run first, since it creates the clock.
 */
using UnityEngine;

public class DelayPageDotNavi : PageDotNavi 
{ 
    private Clock clock;

    private bool isCountDown;

    private int max;
    private Vector3 center;

    public float visibleDuration = 3;

    public override bool isVisible
    {
        set
        {
            if (value)
            {
                if (!isCountDown)
                {
                    isCountDown = true;
                    base.isVisible = value;
                }
                else
                {
                    // A countdown is already running and the group is already visible, so only the
                    // clock is cleared.
                    clock.Clear();
                }
            }
            else
            {
                base.isVisible = value;
                if (isCountDown)
                {
                    isCountDown = false;
                    clock.Clear();
                }
            }
        }
    }

    public override void Load(int count, int page)
    {
        base.Load(count, page);
        clock = new Clock();
        max = dots.Length;
    }

    public void Center(Vector3 pos)
    {
        center = pos;
    }

    protected override void Update()
    {
        if (isCountDown && clock.isDone(ref visibleDuration))
        {
            isVisible = false;
            isCountDown = false;
        }
    }

    public void Adjust(int count)
    {
        if (count <= max)
        {
            for (int i = 0; i < max; i++)
            {
                bool isActive = i < count;
                dots[i].gameObject.SetActive(isActive);
            }
            // Shifting right by half the hidden width keeps the visible dots centred: with max 5,
            // count 3 and dotWidth 10, the group moves 10 to the right of center.
            float offset = (max - count) * dotWidth;
            dotGroup.localPosition = center + offset * Vector3.right / 2;
        }
    }
}
