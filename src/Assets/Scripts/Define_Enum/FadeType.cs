/// <summary>
/// Fade direction: FadeIn is 0 and FadeOut is 1.
/// </summary>
public enum FadeType
{
    FadeIn = 0,
    FadeOut = 1,
}
