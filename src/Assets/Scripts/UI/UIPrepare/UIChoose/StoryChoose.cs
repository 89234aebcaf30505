/*
 * Drives a faction picker button. Init selects the set that matches the saved faction; each click
 * then steps to the next set, updates both sprites, stores the faction in the static cur and
 * raises choosed.
 */
using System;
using UnityEngine;

[Serializable]
public class FactionSet
{
    public FactionType faction;
    public string btnImgName;
    public string factionImgName;
}

[Serializable]
public class StoryChoose
{
    public FactionSet[] sets;

    public UIButton btn;

    private UISprite btnImg;

    public UISprite factionImg;

    private int index = 0;

    public static FactionType cur;
    public event Action<FactionType> choosed;

    private void Load(FactionType f)
    {
        // With no match, index keeps its previous value, which is 0 on the first Init.
        for (int i = 0; i < sets.Length; i++)
        {
            if (f == sets[i].faction)
            {
                index = i;
                break;
            }
        }
    }

    public void Init(FactionType save)
    {
        btnImg = btn.GetComponent<UISprite>();
        EventDelegate.Add(btn.onClick, Choose);
        Load(save);
        Update();
    }

    private void Choose()
    {
        index++;
        // Wraps around: with 3 sets, index 2 goes back to 0.
        index %= sets.Length;
        Update();
    }

    private void Update()
    {
        btnImg.spriteName = sets[index].btnImgName;
        factionImg.spriteName = sets[index].factionImgName;
        btnImg.MakePixelPerfect();
        cur = sets[index].faction;
        if (choosed != null)
        {
            choosed(cur);
        }
    }
}
