/*
 * Dirty flag for game data: Changed marks data as modified, and OnLeaveUI writes it through
 * Save.SaveData only when it has been marked.
 */
using UnityEngine;

public static class SaveCheck
{
    static bool isChanged = false;

    public static void Changed()
    {
        isChanged = true;
    }

    public static void OnLeaveUI()
    {
        if (isChanged)
        {
            Save.SaveData();
        }
    }
}
