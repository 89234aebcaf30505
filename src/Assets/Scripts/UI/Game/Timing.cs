/*
 * Drives the race clock shown in minute and second labels, counting either up or down from the
 * loaded duration. Load must run before Play because it creates the flash. Update advances time
 * only while playing, flashes the labels and beeps once per second in the final seconds of a
 * countdown, and raises over on reaching zero; Extend adds time to a countdown.
 */
using System;
using UnityEngine;

public class Timing : MonoBehaviour
{
    const int WarningSec = 11;
    const int OneMin = 60;
    public UILabel minLabel;
    public UILabel secLabel;
    public UILabel colonLabel;
    TextColorFlash flash;
    int m;
    bool mPlaying;
    RaceTimeType type;
    float cd;
    float m_Time;
    public float past = 0;
    public event Action over;

    public bool isPlaying
    {
        get { return mPlaying; }
    }

    int warningTemp;
    /// <summary>
    /// warningTemp is reset so warning beeps restart from WarningSec, and any running flash is
    /// cleared.
    /// </summary>
    public void Play()
    {
        mPlaying = true;
        warningTemp = WarningSec;
        flash.Stop();
    }

    /// <summary>
    /// Chase, time, elude and Qualifying races count up from 0:00; others count down, splitting
    /// duration, e.g. 135 gives 2 minutes and m_Time 15.
    /// </summary>
    public void Load(int duration, GKType raceType)
    {
        past = 0;
        switch (raceType)
        {
            case GKType.chase:
            case GKType.time:
            case GKType.elude:
            case GKType.Qualifying:
                type = RaceTimeType.Timer;
                m_Time = 0;
                Ready(0, 0);
                break;
            default:
                cd = duration;
                int s = duration % OneMin;
                m_Time = s;
                Ready(duration / OneMin, s);
                type = RaceTimeType.CountDown;
                break;
        }

        if (flash == null)
        {
            UILabel[] lbs = new UILabel[] { colonLabel, secLabel, minLabel };
            flash = new TextColorFlash(lbs, 1, Color.red);
        }
    }

    void Ready(int min, int sec)
    {
        m = min;
        float s = sec;
        SetMin(ref m);
        SetSec(ref s);
    }

    public void Pause(bool value)
    {
        mPlaying = !value;
    }

    /// <summary>
    /// Handles one minute rollover: 50 plus 15 seconds gives m_Time 5 and one more minute. Calling
    /// Play sets mPlaying, so an extension also resumes the clock and clears the warning flash.
    /// </summary>
    public void Extend(float sec)
    {
        if (type == RaceTimeType.CountDown)
        {
            m_Time += sec;
            if (m_Time > OneMin)
            {
                m_Time -= OneMin;
                m++;
                SetMin(ref m);
            }
            Play();
        }
    }

    void Update()
    {
        if (mPlaying)
        {
            past += Time.deltaTime;
            if (type == RaceTimeType.Timer)
            {
                m_Time += Time.deltaTime;
                if (m_Time >= OneMin)
                {
                    m_Time -= OneMin;
                    m++;
                    SetMin(ref m);
                }
                SetSec(ref m_Time);
            }
            else
            {
                m_Time -= Time.deltaTime;
                // Warns only in the final minute at or under WarningSec, at most once per second:
                // with warningTemp 11, a drop to 10.0 fires and warningTemp becomes 10.
                if (m < 1 && m_Time <= WarningSec && (warningTemp - m_Time) >= 1)
                {
                    if (!flash.enabled)
                    {
                        flash.Play();
                    }
                    // Adding 0.5 rounds to nearest, e.g. (int)(10.0 + 0.5) gives 10.
                    warningTemp = (int)(m_Time + 0.5f);
                    AudioManager.Instance.PlayAudio(226);
                }
                // Borrows a minute when seconds run out; at zero minutes the clock stops at 0 and
                // over fires once, since mPlaying turns false.
                if (m_Time <= 0)
                {
                    m_Time += OneMin;

                    if (m <= 0)
                    {
                        mPlaying = false;
                        m_Time = 0;
                        if (over != null)
                        {
                            over();
                        }
                    }
                    else
                    {
                        m--;
                        SetMin(ref m);
                    }
                }
                SetSec(ref m_Time);
            }
        }

        // Runs even when not playing so a started flash keeps animating; flash stays null until
        // the first Load.
        if (flash != null)
        {
            flash.Update();
        }
    }

    private void SetSec(ref float value)
    {
        // The seconds format string is looked up through LanguageManager with the key {0:F2}.
        secLabel.text = string.Format(LanguageManager.Instance.GetText("{0:F2}"), value);
    }

    void SetMin(ref int value)
    {
        minLabel.text = value.ToString();
    }

    internal void Hide()
    {
        flash.Stop();
    }
}
