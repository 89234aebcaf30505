/// <summary>
/// Car effect kind: none, straight or drift, numbered 0 to 2.
/// </summary>
public enum CarFxType
{
    None = 0,
    Straight = 1,
    Drift = 2,
}
