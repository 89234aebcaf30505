/// <summary>
/// Lateral move direction: none 0, left 1 or right 2.
/// </summary>
public enum MoveType
{
    None = 0,
    Left = 1,
    Right = 2,
}
