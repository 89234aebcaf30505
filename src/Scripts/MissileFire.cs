/// <summary>
/// 发射导弹
/// </summary>
public class MissileFire
{
    public MissileFire() { }

    public static MissileFire Instance = new MissileFire();

    /// <summary>
    /// Plays audio 212 and creates a MissileObj that loads and launches itself; no reference is
    /// kept.
    /// </summary>
    public void FireMissile(int pId)
    {
        AudioManager.Instance.PlayAudio(212);
        MissileObj obj = new MissileObj();
        obj.Init(pId);
    }
}
