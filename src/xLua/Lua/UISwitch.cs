/*
 * Two-state switch that shows either the on object or the off object and raises switched with the
 * new state. LoadStart sets the state without sound, while OnClick flips it and plays the select
 * sound. Both raise the event.
 */
using System;
using UnityEngine;

public class UISwitch : MonoBehaviour
{
    public GameObject on;
    public GameObject off;
    public bool state
    {
        get;
        private set;
    }

    public event Action<bool> switched;

    public void LoadStart(bool state)
    {
        this.state = state;
        UpdateState();
        if (switched != null)
            switched(state);
    }

    void UpdateState()
    {
        on.SetActive(state);
        off.SetActive(!state);
    }

    public void OnClick()
    {
        state = !state;
        AudioManager.Instance.PlayAudio(AudioManager.Audio_NAME.Audio_Select);
        UpdateState();
        if (switched != null)
            switched(state);
    }
}
