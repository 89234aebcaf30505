/// <summary>
/// Buff kinds numbered 1 to 7, from Accelerate through Shield.
/// </summary>
public enum BuffType
{
    Accelerate=1,
    OverTake=2,
    Sprint=3,
    Phantom=4,
    Magnet=5,
    Nitrogen=6,
    Shield=7,
}
