/*
 * ResultLogo groups a result logo's object, particle effect, play time and picture name. Clock is
 * a repeating timer that accumulates real time on each isDone call.
 */
using System;
using UnityEngine;

[Serializable]
public class ResultLogo
{
    public GameObject obj;
    public ParticleSystem particle;
    public float time = 1; //粒子播放时间
    public string picName = string.Empty;
}

public class Clock
{
    float time = 0;
    bool done;
    public Clock()
    {
        time = 0;
    }

    public bool isDone(ref float duration)
    {
        time += RealTime.deltaTime;
        done = time >= duration;
        if (done)
            time = 0;
        return done;
    }

    public void Clear()
    {
        time = 0;
    }
}
