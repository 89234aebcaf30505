/// <summary>
/// Car grades ordered by value: B is 1, up to SVIP at 4.
/// </summary>
public enum CarLevel
{
    B = 1,
    A = 2,
    VIP = 3,
    SVIP = 4,
}
