/*
 * Manages one prop slot in the race HUD: icon, count, cooldown mask and buy overlay. A press,
 * controller activation or ForceUseItem raises bought with the current diamond price when the slot
 * is empty, or used when it is stocked and not cooling down; UIGame answers with UsedSuccess or
 * BoughtSuccess. FirstLoad must run before other calls since it finds the child components.
 */
using UnityEngine;
using System;

public class UIItem : MonoBehaviour
{
    const int MaxDiamondCost = 16;
    const int Max = 99;
    UISprite img;
    UILabel countLabel;
    CDEffect cd;
    GameObject directBuy;
    BoxCollider boxcollider;
    bool isEmpty;
    public string tongJiKey = string.Empty;
    public UILabel diamond;
    
    float cdTime;
    public float buffTime { get; private set; }
    
    public int id { get; private set; }
    int diamondCost = 1;
    bool isEnableInRace = true;
    TweenAlpha alphaAnim;

    public event Action<int> used;
    public event Action<int, int> bought;

    public bool isCd
    {
        get
        {
            return cd.isPlaying;
        }
    }

    public void Init()
    {
        Transform trans = transform;
        img = trans.FindChild("Icon").GetComponent<UISprite>();
        cd = trans.Find("Mask").GetComponent<CDEffect>();
        countLabel = trans.Find("Count/Value").GetComponent<UILabel>();
        UIEventListener.Get(gameObject).onPress += UseNow;
        directBuy = trans.Find("Buy").gameObject;
        alphaAnim = directBuy.GetComponent<TweenAlpha>();
        boxcollider = GetComponent<BoxCollider>();
    }

    /// <summary>
    /// Acts on press-down only and does nothing when the slot is disabled for this race.
    /// </summary>
    void UseNow(GameObject obj, bool isPressed)
    {
        if (!isPressed)
        {
            return;
        }

        if (!isEnableInRace)
        {
            return;
        }

        if (isEmpty)
        {
            if (bought != null)
            {
                bought(id, diamondCost);
            }
        }
        else
        {
            if (cd.isPlaying) return;
            if (used != null)
            { 
                used(id);
            }
        }
    }

    /// <summary>
    /// Controller path: also refuses when the collider is disabled or the slot is inactive in the
    /// hierarchy.
    /// </summary>
    public void UseItem()
    {
        if (!isEnableInRace || !boxcollider.enabled || !gameObject.activeInHierarchy)
        {
            return;
        }

        if (isEmpty)
        {
            if (bought != null)
            {
                bought(id, diamondCost);
            }
        }
        else
        {
            if (cd.isPlaying) return;
            if (used != null) 
            { 
                used(id);
            }
        }
    }

    /// <summary>
    /// Skips every enable check; emptiness and cooldown still apply.
    /// </summary>
    public void ForceUseItem()
    {
        if (isEmpty)
        {
            if (bought != null)
            {
                bought(id, diamondCost);
            }
        }
        else
        {
            if (cd.isPlaying) return;
            if (used != null) 
            { 
                used(id);
            }
        }
    }

    /// <summary>
    /// leftCount reaching 0 marks the slot empty, switching the next press to buying, and the slot
    /// then starts its own cooldown.
    /// </summary>
    public void UsedSuccess(int leftCount)
    {
        Pay.SendEvent(tongJiKey);
        UpdateContent(leftCount);
        if (leftCount <= 0)
        {
            isEmpty = true;
            ShowDirectBuy(true);
        }
        EnterCountdown(cdTime);
    }

    /// <summary>
    /// The display is clamped to 0..99, e.g. 120 shows 99.
    /// </summary>
    void UpdateContent(int value)
    {
        value = Mathf.Clamp(value, 0, Max);
        countLabel.text = value.ToString();
    }

    /// <summary>
    /// The price doubles after each purchase: 1, 2, 4, 8, 16, then stays at 16.
    /// </summary>
    public void BoughtSuccess(int count)
    {
        countLabel.text = count.ToString();
        AddCost();
        isEmpty = false;
        ShowDirectBuy(false);
    }

    public void Fail(string msg)
    {
        Debug.Log(msg);
    }

    public void FirstLoad(int id, string imgName, float cdDuration, float buffDuration)
    {
        Init();
        this.id = id;
        img.spriteName = imgName;
        cdTime = cdDuration;
        buffTime = buffDuration;
    }

    /// <summary>
    /// Dims the icon to 0.3 alpha while the buy overlay is shown; hiding the overlay rewinds its
    /// alpha tween.
    /// </summary>
    void ShowDirectBuy(bool value)
    {
        directBuy.SetActive(value);
        if (!value)
        {
            alphaAnim.ResetToBeginning();
        }
        img.alpha = value ? 0.3f : 1;
    }

    /// <summary>
    /// Called on each HUD show, so the diamond price returns to 1 every race.
    /// </summary>
    public void Ready(int count, bool enableInRace = true)
    {
        diamondCost = 1;
        diamond.text = diamondCost.ToString();
        isEnableInRace = enableInRace;
        UpdateContent(count);
        isEmpty = count <= 0;
        ShowDirectBuy(isEmpty);
    }

    private void AddCost()
    {
        if (diamondCost >= MaxDiamondCost)
        {
            return;
        }
        diamondCost *= 2;
        diamond.text = diamondCost.ToString();
    }

    /// <summary>
    /// A running countdown is only lengthened: with cd.left 2 and duration 5, cd.duration grows by
    /// 3; a shorter duration is ignored.
    /// </summary>
    public void EnterCountdown(float duration)
    {
        if (cd.isPlaying)
        {
            if (duration >= cd.left)
            {
                cd.duration += duration - cd.left;
            }
        }
        else
        {
            cd.duration = duration;
            cd.Play();
        }
    }

    /// <summary>
    /// percentage is a percent: cdTime 20 with 25 gives 15. The result never drops below buffTime,
    /// and each call reduces the already reduced value.
    /// </summary>
    public void DecreaseCDTime(float percentage)
    {
        if (percentage <= 0)
        {
            return;
        }
        float time = cdTime * (100 - percentage) / 100;
        if (time <= buffTime)
        {
            time = buffTime;
        }
        cdTime = time;
    }

    public void Reset()
    {
        cd.Stop();
    }

}
