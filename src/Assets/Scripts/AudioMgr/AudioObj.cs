/*
 * Drives the looping accelerator sound on its own GameObject. Start loads the clip for
 * Config.AccelAudio from Resources and sets the source to loop at the table volume and the lowest
 * pitch. PlayAudio, StopAudio and PauseAudio control playback. PitchChange stores a pitch worked
 * out from a speed fraction, and Update copies it onto the source every frame until the sound is
 * stopped or paused.
 */
using UnityEngine;

public class AudioObj : MonoBehaviour 
{
    private int AudioId;

    private AudioClip m_AudioClip = null;
    private AudioSource m_AudioSource;

    /// <summary>
    /// Bounds for PitchChange: the base pitch plus the speed fraction, capped at the top value.
    /// </summary>
    private const float m_MaxPitch = 1.7f;
    private const float m_MinPitch = 0.9f;

    private float m_Pitch;

    private bool isAudioPlay;

	// Use this for initialization
	void Start ()
    {
        AudioId = Config.AccelAudio;
        Init();

	}

    public void Init()
    {
        m_AudioSource = GetComponent<AudioSource>();
        LoadAudio(true);
    }
	
	// Update is called once per frame
	void Update () 
    {
        // isAudioPlay is set only by PitchChange, so the pitch stays at the loaded minimum until
        // the first PitchChange call.
        if(isAudioPlay)
        {
            m_AudioSource.audio.pitch = m_Pitch;
        }
	}

    private void LoadAudio(bool pPlayRightNow)
    {
        string resPath = CsvTable<Audio>.GetRow(AudioId).AssetPath;

        DoFinishLoadAudio(resPath, pPlayRightNow);
    }

    private void DoFinishLoadAudio(string pPath, bool pPlayRightNow)
    {
        m_AudioClip = Resources.Load(pPath, typeof(AudioClip)) as AudioClip;
        // When pPlayRightNow is false, the clip is only cached and the source keeps whatever clip
        // it had.
        if (pPlayRightNow)
        {
            m_AudioSource.audio.clip = m_AudioClip;
        }

        // Without a clip, none of the loop, volume or pitch settings below are applied.
        if(!m_AudioSource.audio.clip)
        {
            return;
        }

        m_AudioSource.playOnAwake = false;
        m_AudioSource.audio.loop = true;
        m_AudioSource.audio.volume = CsvTable<Audio>.GetRow(Config.AccelAudio).Volume;
        m_AudioSource.audio.pitch = m_MinPitch;
    }

    public void PlayAudio()
    {
        //低于某个groud时不播放音效
        if(PlayerManager.GetPlayer() == null 
            || PlayerManager.GetPlayer().InHide())
        {
            return;
        }
        if (!m_AudioSource)
        {
            return;
        }

        if (!m_AudioSource.audio.clip)
        {
            return;
        }
        // Playing does not turn on pitch updates; that waits for PitchChange.
        m_AudioSource.audio.Play();
    }

    public void StopAudio()
    {
        if(!m_AudioSource)
        {
            return;
        }

        if(!m_AudioSource.audio.clip)
        {
            return;
        }
        m_AudioSource.audio.Stop();
        isAudioPlay = false;
    }

    public void PauseAudio()
    {
        if (!m_AudioSource)
        {
            return;
        }

        if (!m_AudioSource.audio.clip)
        {
            return;
        }
        m_AudioSource.audio.Pause();
        isAudioPlay = false;
    }

    /// <summary>
    /// Example: pMoveSpeedPer 0.5 gives pitch 1.4, and 1.0 gives 1.9, capped to 1.7. There is no
    /// lower clamp, so a negative fraction goes below 0.9.
    /// </summary>
    public void PitchChange(float pMoveSpeedPer)
    {
        isAudioPlay = true;
        
        m_Pitch = m_MinPitch + pMoveSpeedPer;
        if(m_Pitch >= m_MaxPitch)
        {
            m_Pitch = m_MaxPitch;
        }

    }
}
