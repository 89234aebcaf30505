/*
 * Stores story state as string-keyed flags: a present key means activated, and a true value means
 * closed. ActiveStory writes false and CloseStory writes true. GetStoryClose returns false for
 * unknown ids, and ActiveStory on a closed id reopens it.
 */
using UnityEngine;
using System.Collections.Generic;

public class StorySave : SaveBase
{
	public  Dictionary<string, bool> storySaveDict;

    public override void Init() 
	{
        base.Init();

        storySaveDict = new Dictionary<string, bool>();
    }

    public bool GetStoryActive(int pStoryId)
    {
        return storySaveDict.ContainsKey(pStoryId.ToString());
    }

    public bool GetStoryClose(int pStoryId) 
	{
        if(!storySaveDict.ContainsKey(pStoryId.ToString()))
        {
            return false;
        }

        return storySaveDict[pStoryId.ToString()];
    }

    public void ActiveStory(int pStoryId)
    {
        storySaveDict[pStoryId.ToString()] = false;
    }

    public void CloseStory(int pStoryId)
    {
        storySaveDict[pStoryId.ToString()] = true;
    }
}
