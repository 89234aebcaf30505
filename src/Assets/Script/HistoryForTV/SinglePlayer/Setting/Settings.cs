/// <summary>
/// Player settings on a SaveBase; isFirstPlay returns true on its first read and clears firstPlay,
/// so later reads return false until firstPlay is set again.
/// </summary>
public class Settings : SaveBase
{
    public bool firstPlay = true;
    public bool isFirstPlay
    {
        get
        {
            if (firstPlay)
            {
                firstPlay = false;
                return true;
            }
            return firstPlay;
        }
    }
    public bool isVoiceOn = true;
    public int operateMode = 1;
    public bool isVibOn = true;
    public bool isNotifyOn = true;
}
