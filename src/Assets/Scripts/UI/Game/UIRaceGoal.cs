/*
 * Shows the race goal panel: title, current progress against the target, and the Timing clock.
 * OnLoad registers the progress and add-time events once, then sets the layout, labels and timer
 * per race. Progress updates are ignored before OnLoad and after OnHide. In time races the current
 * value is the seconds left, and it pulses red at 10 or fewer.
 */
using UnityEngine;
using System;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class UIRaceGoal : MonoBehaviour
{
    public UILabel titleLabel;
    public UILabel goalLabel;
    public UILabel curLabel;
    GameObject goalObj;
    GKType race;
    bool isCached;
    public Timing timing;
    public UILabel extraLabel;
    public ExtendEffect etEffect;
    public static bool isLoaded = false;
    Tweener warning;
    static Color normalColor;
    /// <summary>
    /// normalColor is static and read from curLabel only on first load, so it is the color every
    /// instance restores.
    /// </summary>
    public void OnLoad(GKType raceType, string title, int secs, float max)
    {
        if (!isCached)
        {
            isCached = true;
            goalObj = goalLabel.gameObject;
            normalColor = curLabel.color;
            EventManager.RegisterEvent(EventKey.GKProgress, UpdateProgress, false);
            EventManager.RegisterEvent(EventKey.GKAddTime, ExtendTime, false);
        }
        ChangeLayout(raceType);
        curLabel.text = "0";
        goalLabel.text = "/" + max;
        titleLabel.text = LanguageManager.Instance.GetText(title);
        timing.Load(secs, raceType);
        isLoaded = true;
    }

    /// <summary>
    /// In time races pArgs[0] must be a boxed int, since unboxing needs the exact type; other races
    /// just display it as text.
    /// </summary>
    void UpdateProgress(object[] pArgs)
    {
        if (!isLoaded) { return; }
        if (race == GKType.time)
        {
            int leftSecs = (int)pArgs[0];
            curLabel.text = leftSecs.ToString();
            CheckWarn(leftSecs);
        }
        else
        {
            curLabel.text = pArgs[0].ToString();
        }
    }

    /// <summary>
    /// The yoyo tween is created once and reused: restarted if paused when time is low again, and
    /// paused with the color reset when time goes above 10.
    /// </summary>
    void CheckWarn(float leftsecs)
    {
        bool check = leftsecs <= 10;
        if (check)
        {
            if (warning == null)
            {
                warning = HOTween.To(curLabel, 0.5f,
                    new TweenParms().Prop("color", Color.red)
                    .Loops(-1, LoopType.Yoyo).Ease(EaseType.EaseInOutSine));
            }
            else if (warning.isPaused)
            {
                warning.Restart();
                
            }
        }
        else if (warning != null)
        {
            warning.Pause();
            curLabel.color = normalColor;
        }
    }

    /// <summary>
    /// Time races hide the /target label since only the seconds left are shown.
    /// </summary>
    public void ChangeLayout(GKType raceType)
    {
        race = raceType;
        switch (race)
        {
            case GKType.time:
                goalObj.SetActive(false);
                break;
            default:
                goalObj.SetActive(true);
                break;
        }
    }

    public void Begin()
    {
        timing.Play();
    }

    /// <summary>
    /// pArgs[0] must be a boxed float, otherwise the cast throws.
    /// </summary>
    public void ExtendTime(object[] pArgs)
    {
        float extendSecs = (float)pArgs[0];
        timing.Extend(extendSecs);
        PlayExtraTimeEffect(extendSecs);
    }

    private void PlayExtraTimeEffect(float extendSecs)
    {
        extraLabel.text = String.Format("+{0}s", extendSecs.ToString());
        etEffect.Play();
    }

    /// <summary>
    /// Kills the warning tween so the next race builds a new one, and stops the timer's flash.
    /// </summary>
    public void OnHide()
    {
        if (warning != null)
        {
            curLabel.color = normalColor;
            warning.Kill();
            warning = null;
        }
        isLoaded = false;
        etEffect.Hide();
        timing.Hide();
    }
}
