/*
 * Lays out the car switcher. The first Set computes positions from the two anchor widgets and
 * caches them, and later calls reapply the cached positions.
 */
using UnityEngine;

[System.Serializable]
public class SwitcherLayout
{
    public UIWidget relative_L;
    public UIWidget relative_R;
    bool isRecorded;
    UnityEngine.Vector3[] layout;

    public void Set(CarSwitch switcher)
    {
        if (!isRecorded)
        {
            isRecorded = true;
            layout = switcher.FirstSetLayout(relative_L, relative_R);
        }
        else
        {
            switcher.DirectSetLayout(layout);
        }
    }
}
