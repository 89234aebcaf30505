/// <summary>
/// Holds shared string constants: a placeholder for empty values and two separators.
/// </summary>
public class CommonConst
{
    public const string NullValue = "----";
    public const string FileSplid = "";
    public const string ValueSpld = "";
}
