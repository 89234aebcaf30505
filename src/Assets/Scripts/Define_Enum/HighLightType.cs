/// <summary>
/// Highlight style: arrow is 0, outline is 1.
/// </summary>
public enum HighLightType
{
    Arrow = 0,
    Outline = 1,
}
