/// <summary>
/// Saved per-achievement flags: reward claimed, condition reached, and already announced.
/// </summary>
public class AchInfo
{
    public bool IsGeted;
    public bool IsFinished;
    public bool IsShowed;
}
