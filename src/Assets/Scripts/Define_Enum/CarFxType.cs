public enum CarFxType
{
    Straight = 1,
    Drift = 2,
}
