/// <summary>
/// 一行CSV数据的基类: 每张表都以ID列开头
/// </summary>
public class CsvRow
{
    public int ID { get; private set; }
}
