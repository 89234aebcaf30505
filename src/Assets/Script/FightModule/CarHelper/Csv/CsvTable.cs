using System.Collections.Generic;

/// <summary>
/// 按行类型取CSV表: CsvTable<Level>.GetRow(id)
/// </summary>
public static class CsvTable<T> where T : CsvRow
{
    /// <summary>
    /// 整张表, 键为ID, 顺序同CSV文件中的行序
    /// </summary>
    public static Dictionary<int, T> GetTable()
    {
        Dictionary<int, T> _table = CsvManager.Instance.GetTable(typeof(T)) as Dictionary<int, T>;
        if (_table == null)
        {
            // 表还没有载入
            _table = new Dictionary<int, T>();
        }
        return _table;
    }

    /// <summary>
    /// 一行数据, 没有这个ID时为null
    /// </summary>
    public static T GetRow(int pId)
    {
        T _row = null;
        GetTable().TryGetValue(pId, out _row);
        return _row;
    }
}
