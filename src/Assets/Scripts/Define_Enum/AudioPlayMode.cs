/// <summary>
/// Audio play modes numbered 1 to 4: music loop, one-shot, loop, Sp.
/// </summary>
public enum AudioPlayMode
{
    MusicLoop = 1,
    AudioOnce = 2,
    AudioLoop = 3,
    AudioSp   = 4,
};
