/*
 * After a level, pops up UIGirlMgr for the first girl in that level's UnlockGirls column when one
 * is listed, then clears IsShowTip.
 */
using UnityEngine;

public class UnlockGirlDispose
{
    public static int CurrentLevId;

    public static bool IsShowTip = false;

    /// <summary>
    /// 通关关卡unlockGirls列有女郎数组 解锁女郎界面出现
    /// </summary>
    public static void NoticeUnlockGirl(int pId)
    {
        int[] girls = CsvTable<Level>.GetRow(pId).UnlockGirls;
        if (girls.Length > 0)
        {
            // A first id of 0 is treated as no girl to unlock.
            if (girls[0] != 0)
            {
                string name = CsvTable<Girl>.GetRow(girls[0]).Name;
                GameObject window = UIManager.GetUI<UIGirlMgr>().gameObject;
                window.GetComponent<UIGirlMgr>().GirlId = girls[0];
                WindowPop.instance.PopIn(window);
                IsShowTip = false;
            }
        }
    }
}
