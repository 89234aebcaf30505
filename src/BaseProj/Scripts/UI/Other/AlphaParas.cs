/// <summary>
/// Declares an empty class with no members.
/// </summary>
public class AlphaParas
{
}
