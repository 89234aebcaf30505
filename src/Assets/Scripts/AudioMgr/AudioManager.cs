/*
 * Plays sound effects and music by id from the Audio CSV table, choosing how to play from the
 * row's PlayMode. One-shot sounds all go through a single shared AudioSource on the "AudioOnce"
 * object. Looping sounds use a pool, AudioList, of AudioInfo entries: an idle entry is reused when
 * one exists, otherwise a new GameObject with its own AudioSource is added. Stopping an entry
 * marks it idle again. Clips come either from a synchronous Resources.Load in PlayAudio or from an
 * asset-load callback into DoFinishLoadAudio.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager : ManagerBase
{
    public AudioSource[] mAudioSource;
    public GameObject Accelerator;
    private GameObject AudioOnce;

    public static AudioManager Instance = new AudioManager();
    public static List<AudioObj> AudioObjList = new List<AudioObj>();

    public List<AudioInfo> AudioList = new List<AudioInfo>();
    public int CurSenceId;

    /// <summary>
    /// 音效Id(Audio表)
    /// </summary>
    public class Audio_NAME
    {
        //切换选择
        public const int Audio_Select = 204;
    }

    /// <summary>
    /// Must run before any one-shot play, since AudioPlayOnce reads the AudioOnce object created
    /// here and would throw on a null object.
    /// </summary>
    public override void Init()
    {
        base.Init();

        BirthAccelAudio();

        BirthAudioOnce();
    }

    private void BirthAudioOnce()
    {
        AudioOnce         = new GameObject();
        AudioOnce.name    = "AudioOnce";
        AudioOnce.AddComponent<AudioSource>();
    }

    /// <summary>
    /// Creates the "Audio_Accelerator" object carrying an AudioObj, which loads and drives the
    /// accelerator clip itself through the AudioSource added here.
    /// </summary>
    private void BirthAccelAudio()
    {
        Accelerator      = new GameObject();
        Accelerator.name = "Audio_Accelerator";

        Accelerator.AddComponent<AudioObj>();

        int audioId           = Config.AccelAudio;
        AudioPlayMode playMode = (AudioPlayMode)CsvTable<Audio>.GetRow(audioId).PlayMode;

        AudioSource audioSource = Accelerator.AddComponent<AudioSource>();

        AudioInfo info = new AudioInfo(audioId, playMode, audioSource, false);
    }

    /// <summary>
    /// Creates a fresh "Audio" GameObject with its own AudioSource for the loop pool. The entry
    /// starts unused and is only marked used once AudioPlayLoop actually plays a clip.
    /// </summary>
    private AudioInfo BirthAudio(int pAudioId)
    {
        GameObject audioObj = new GameObject();
        audioObj.name       = "Audio";

        AudioPlayMode playMode = (AudioPlayMode)CsvTable<Audio>.GetRow(pAudioId).PlayMode;

        AudioSource audioSource = audioObj.AddComponent<AudioSource>();


        return new AudioInfo(pAudioId, playMode, audioSource, false);
    }

    /// <summary>
    /// Returns the first pool entry that is idle and not in AudioSp mode, or null when every entry
    /// is busy or the pool is empty. The incoming argument is only overwritten, never read.
    /// </summary>
    private AudioInfo AudioAvailable(AudioInfo pAudioInfo)
    {
        bool available = false;
        foreach (AudioInfo item in AudioList)
        {
            if (!item.audioUsed && item.audioPlayMode != AudioPlayMode.AudioSp)
            {
                pAudioInfo = item;
                available = true;
                break;
            }
        }

        if(!available)
        {
            pAudioInfo = null;
        }

        return pAudioInfo;
    }

    /// <summary>
    /// Ids of zero or below are ignored. The clip is loaded synchronously from the row's AssetPath,
    /// and a failed load gives null, which the play helpers then skip.
    /// </summary>
    public void PlayAudio(int pAudioId)
    {
        if(pAudioId <= 0)
        {
            return;
        }
        string audioPath = CsvTable<Audio>.GetRow(pAudioId).AssetPath;
        AudioClip curClip = Resources.Load(audioPath, typeof(AudioClip)) as AudioClip;

        DoPlayAudio(pAudioId, curClip);
    }

    private void DoPlayAudio(int pAudioId, AudioClip pAudioClip)
    {
        // The row is read here because DoFinishLoadAudio reaches this method without going through
        // PlayAudio. Modes other than AudioOnce, AudioLoop and MusicLoop play nothing.
        AudioPlayMode playMode = (AudioPlayMode)CsvTable<Audio>.GetRow(pAudioId).PlayMode;
        float volume = CsvTable<Audio>.GetRow(pAudioId).Volume;

        if (playMode == AudioPlayMode.AudioOnce)
        {
            AudioPlayOnce(pAudioClip, volume);
        }
        else if (playMode == AudioPlayMode.AudioLoop || playMode == AudioPlayMode.MusicLoop)
        {
            // Placeholder argument for AudioAvailable; only the returned value matters.
            AudioInfo audioInfo = new AudioInfo(-1, AudioPlayMode.AudioLoop, null, false);
            audioInfo = AudioAvailable(audioInfo);
            if (audioInfo == null)
            {
                audioInfo = BirthAudio(pAudioId);
                AudioList.Add(audioInfo);
            }
            else
            {
                // A reused idle entry is retagged with the new id and mode so that
                // StopAudio(pAudioId) can find it.
                audioInfo.audioId = pAudioId;
                audioInfo.audioPlayMode = playMode;
            }

            AudioPlayLoop(pAudioClip, audioInfo, volume);
        }
    }

    /// <summary>
    /// PlayOneShot lets several one-shot clips overlap on the same source, and these sounds cannot
    /// be stopped one by one by id.
    /// </summary>
    private void AudioPlayOnce(AudioClip pClip, float pVol)
    {
        if (!pClip)
        {
            return;
        }

        AudioSource audioSource = AudioOnce.GetComponent<AudioSource>();
        if(!audioSource)
        {
            return;
        }
        audioSource.PlayOneShot(pClip, pVol);
    }

    /// <summary>
    /// With a null clip the entry is not marked used, so a freshly created entry stays idle in the
    /// pool for the next request.
    /// </summary>
    private void AudioPlayLoop(AudioClip pClip, AudioInfo pAudioInfo, float pVol)
    {
        if(!pClip)
        {
            return;
        }
       
        AudioSource audioSource = pAudioInfo.audioSource;
        audioSource.audio.loop = true;
        audioSource.volume = pVol;
        audioSource.audio.clip = pClip;
        audioSource.audio.Play();

        pAudioInfo.audioUsed = true;
    }

    /// <summary>
    /// Callback for asynchronous clip loads. pArgs[0] must be a bool telling whether to play now,
    /// and pArgs[1] must be the audio id as an int. When the bool is false, the loaded clip is
    /// dropped.
    /// </summary>
    public void DoFinishLoadAudio(AssetResout pAssetResout, params object[] pArgs)
    {
        AudioClip audioClip = pAssetResout.GetAudioClip();
        bool playRightNow = (bool)pArgs[0];
        if(playRightNow)
        {
            DoPlayAudio((int)pArgs[1], audioClip);
        }
    }

    /// <summary>
    /// Stops every loop entry carrying this id, clearing its clip and returning it to the pool. An
    /// id with no entry does nothing.
    /// </summary>
    public void StopAudio(int pAudioId)
    {
        foreach (AudioInfo audioInfo in AudioList)
        {
            if(audioInfo.audioId != pAudioId)
            {
                continue;
            }
            if (audioInfo.audioPlayMode == AudioPlayMode.AudioOnce)
            {
                continue;
            }
            
            audioInfo.audioSource.audio.clip = null;
            audioInfo.audioSource.audio.Stop();
            audioInfo.audioUsed = false;
        }
    }

    /// <summary>
    /// Works like StopAudio but on every pooled entry regardless of id; the shared one-shot source
    /// is not touched.
    /// </summary>
    public void StopAll()
    {
        foreach (AudioInfo audioInfo in AudioList)
        {
            if (audioInfo.audioPlayMode == AudioPlayMode.AudioOnce)
            {
                continue;
            }

            audioInfo.audioSource.audio.clip = null;
            audioInfo.audioSource.audio.Stop();
            audioInfo.audioUsed = false;
        }
    }

    //set mute audio
    public static void SetMute()
    {
        // Pauses audio globally through the listener instead of changing any volume, so paused
        // sounds resume where they were once SetNormal clears the flag.
        AudioListener.pause = true;
    }

    //set normal audio
    public static void SetNormal()
    {
        AudioListener.pause = false;
    }
}
