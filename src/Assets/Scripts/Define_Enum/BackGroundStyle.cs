/// <summary>
/// Background style choice, long or short, numbered from 1.
/// </summary>
public enum BackGroundStyle
{
    Style_Long  = 1,
    Style_Short = 2,
}
