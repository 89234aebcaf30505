/// <summary>
/// Saved sign-in state: a day counter bumped by Update, the last quit value, and gongGaoVer
/// starting at -1.
/// </summary>
public class LoginSave : SaveBase
{
    public int signDays;
    public string lastQuit;
    public int gongGaoVer = -1;
    public void Update()
    {
        signDays++;
    }
}
