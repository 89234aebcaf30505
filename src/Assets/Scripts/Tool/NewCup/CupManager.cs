/*
 * Shows per-chapter and total gold cup counts. Load sums the per-chapter maximums and the cups
 * saved in ChapterSave, then writes the owned total to pack data and the top bar. It then listens
 * to gainOneCup, so each new cup raises the total and updates the current chapter label. owned is
 * static and shared by all instances.
 */
using UnityEngine;
using System.Collections.Generic;

public class CupManager : MonoBehaviour 
{

    public UILabel maxLabel;

    public UILabel curLabel;

    private ChapterSave save;

    //章节-最多金杯数量
    private List<int> maxCups;

    [HideInInspector]
    public static int owned { get; private set; }

    public void Load(int[] cups, int startChapterIndex)
    {
        int wholeCups = 0;
        owned = 0;
        if (save != null)
        {
            // Detaching from the previous save before subscribing again keeps a repeated Load from
            // counting each new cup twice.
            save.gainOneCup -= GainOneCup;
        }
        save = Save.GetChapterData();
        maxCups = new List<int>(cups.Length);

        for (int i = 0; i < cups.Length; i++)
        {
            // For cups {4, 5} with 2 and 1 cups saved, wholeCups is 9 and owned is 3.
            maxCups.Add(cups[i]);//chapterlevel    //每关最大金杯数目
            wholeCups += cups[i];//所有章节金杯数目
            owned += save.GetGoldenCupsIn(i);//数据库中获得的金杯数目
        }

        UIManager.GetUI<UITop>().SetTotalCups(wholeCups);

        RefleshOwnCount();

        save.gainOneCup += GainOneCup;
    }

    private void GainOneCup(int chapterIndex)
    {
        owned++;
        RefleshOwnCount();
        int ownChapterCups = save.GetGoldenCupsIn(chapterIndex);
        curLabel.text = ownChapterCups.ToString();
    }

    void OnDestroy()
    {
        if (save != null)
        {
            save.gainOneCup -= GainOneCup;
        }
    }

    private static void RefleshOwnCount()
    {
        Save.GetPackData().cups = owned;

        UIManager.GetUI<UITop>().RefleshCups();
    }

    public void SwitchTo(int chapterIndex)
    {
        maxLabel.text = maxCups[chapterIndex].ToString();
        int ownChapterCups = save.GetGoldenCupsIn(chapterIndex);
        curLabel.text = ownChapterCups.ToString();
    }
}
