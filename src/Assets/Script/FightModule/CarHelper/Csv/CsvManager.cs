/*
 * Turns CSV text already held in the asset cache into tables of row objects keyed by integer ID,
 * one table per row class. LoadAllCsvFile walks CsvTypes, fetches each file's text by the path
 * CsvDispose gives, and hands it to LoadCsvText. LoadCsvText reads the first non-blank line as a
 * header, which GetColumns maps to public properties of the row class. It then fills one row
 * object per later line, with each cell converted by GetCellValue. Finished tables are kept in
 * m_TableDict under the row class and read back through GetTable, so the texts must be cached and
 * LoadAllCsvFile called before any lookup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// CSV数据表管理: 把载入的CSV文本解析成CsvTable
///
/// 文件格式 (StreamingAssets/Csv/<行类名>.csv, UTF-8):
///   第一行是列名, 即行类的属性名, 第一列为ID; 之后一行一条数据.
///   列之间用 '|' 分隔 (格子里的 ';' 分隔列表, ':' 分隔键值对, ',' 分隔向量分量).
///   int[] / float[] / string[] 的列用 ';' 分隔各项.
///   行类里没有对应属性的列只是注释, 不读.
/// </summary>
public class CsvManager : ManagerBase
{
    /// <summary>
    /// Created once, when the class is first used.
    /// </summary>
    public static readonly CsvManager Instance = new CsvManager();

    /// <summary>
    /// 列分隔符
    /// </summary>
    private const char ColumnSplit = '|';

    /// <summary>
    /// 数组列的分隔符
    /// </summary>
    private const char ArraySplit = ';';

    /// <summary>
    /// 所有的CSV表 (行类), 文件名与类名相同
    /// </summary>
    public static readonly Type[] CsvTypes = new Type[]
    {
        typeof(MainConfig),
        typeof(MulLanguage),
        typeof(Level),
        typeof(Story),
        typeof(Road),
        typeof(Model),
        typeof(Effect),
        typeof(Img),
        typeof(Audio),
        typeof(BtnSE),
        typeof(Prop),
        typeof(PackPropData),
        typeof(Buff),
        typeof(BuffPropData),
        typeof(Missile),
        typeof(Npc),
        typeof(CSVCarType),
        typeof(Car),
        typeof(CarBill),
        typeof(TrialCar),
        typeof(Girl),
        typeof(GirlBill),
        typeof(GirlPropertyFormat),
        typeof(UnlockGirl),
        typeof(Head),
        typeof(StoreItem),
        typeof(BillingCode),
        typeof(Vip),
        typeof(SignReward),
        typeof(Achieve),
        typeof(Mission),
        typeof(Statistics),
        typeof(GKMsg),
        typeof(CameraProperty),
    };

    // 行类 -> Dictionary<int, 行类>
    private Dictionary<Type, IDictionary> m_TableDict = new Dictionary<Type, IDictionary>();

    /// <summary>
    /// Parses nothing, so GetTable still returns null for every type until LoadAllCsvFile has run.
    /// </summary>
    public override void Init()
    {
        // 数据表在载入时(LoadAllCsvFile)已经解析好了
        base.Init();
    }

    /// <summary>
    /// 解析已载入的全部CSV文件
    /// </summary>
    public void LoadAllCsvFile()
    {
        foreach (Type csvType in CsvTypes)
        {
            string path = CsvDispose.GetCsvFilePath(csvType);
            string text = AssetCache.GetInstance().GetText(path);
            // A missing or empty text is only logged: an empty table is still stored, so GetTable
            // then returns an empty dictionary rather than null.
            if (string.IsNullOrEmpty(text))
            {
                Debug.LogError("csv file is not loaded: " + path);
            }
            m_TableDict[csvType] = LoadCsvText(csvType, path, text);
        }
    }

    /// <summary>
    /// 取一张表, 未载入时为null
    /// </summary>
    public IDictionary GetTable(Type pRowType)
    {
        IDictionary table = null;
        // TryGetValue leaves table null when the type was never loaded.
        m_TableDict.TryGetValue(pRowType, out table);
        return table;
    }

    /// <summary>
    /// 把一个CSV文本解析成 Dictionary<int, pRowType>
    /// </summary>
    private IDictionary LoadCsvText(Type pRowType, string pPath, string pText)
    {
        // Builds the closed Dictionary<int, rowType> by reflection, so callers can cast the
        // IDictionary back to the concrete generic type.
        Type tableType = typeof(Dictionary<,>).MakeGenericType(typeof(int), pRowType);
        IDictionary table = (IDictionary)Activator.CreateInstance(tableType);
        if (string.IsNullOrEmpty(pText))
        {
            return table;
        }

        // Strips a UTF-8 byte order mark so the first header name matches its property; splitting
        // on '\n' leaves a trailing '\r' on CRLF lines, which is removed below.
        string[] lines = pText.TrimStart('\uFEFF').Split('\n');

        // 列名 -> 属性
        PropertyInfo[] columns = null;
        for (int i = 0; i < lines.Length; i++)
        {
            string line = lines[i].TrimEnd('\r');
            // Blank lines are skipped anywhere, so the first non-blank line becomes the header.
            if (line.Trim().Length == 0)
            {
                continue;
            }

            string[] cells = line.Split(ColumnSplit);
            if (columns == null)
            {
                columns = GetColumns(pRowType, pPath, cells);
                continue;
            }

            // A count mismatch is only logged; the row is still read, and the loop below stops at
            // the shorter length. Extra cells are dropped and missing ones leave their properties
            // at the row's defaults, e.g. 3 cells under a 5-column header fill only the first 3
            // properties.
            if (cells.Length != columns.Length)
            {
                Debug.LogError(pPath + " line " + (i + 1) + ": " + cells.Length + " cells, header has " + columns.Length);
            }

            CsvRow row = (CsvRow)Activator.CreateInstance(pRowType);
            for (int c = 0; c < columns.Length && c < cells.Length; c++)
            {
                // Null entries are header names with no matching property, so those columns are
                // skipped.
                if (columns[c] != null)
                {
                    columns[c].SetValue(row, GetCellValue(columns[c].PropertyType, cells[c].Trim()), null);
                }
            }

            // The first row with an ID wins; a later row with the same ID is logged and discarded,
            // e.g. two rows with ID 1001 keep only the upper one.
            if (table.Contains(row.ID))
            {
                Debug.LogError(pPath + " line " + (i + 1) + ": ID " + row.ID + " is repeated");
                continue;
            }
            table.Add(row.ID, row);
        }
        return table;
    }

    /// <summary>
    /// 表头的每一列对应的属性, 没有这个属性时为null
    /// </summary>
    private PropertyInfo[] GetColumns(Type pRowType, string pPath, string[] pHeader)
    {
        PropertyInfo[] columns = new PropertyInfo[pHeader.Length];
        for (int c = 0; c < pHeader.Length; c++)
        {
            // The match uses the trimmed header text and is case-sensitive, so "id" does not find
            // ID.
            PropertyInfo property = pRowType.GetProperty(pHeader[c].Trim(), BindingFlags.Public | BindingFlags.Instance);
            if (property != null)
            {
                // 基类(CsvRow.ID)的private set只能从声明它的类型上取到
                property = property.DeclaringType.GetProperty(property.Name, BindingFlags.Public | BindingFlags.Instance);
            }
            columns[c] = property;
        }
        // A bad first column is only logged; parsing goes on, and each row then keeps whatever ID
        // it gets by default.
        if (columns.Length == 0 || columns[0] == null || columns[0].Name != "ID")
        {
            Debug.LogError(pPath + ": the first column is not ID");
        }
        return columns;
    }

    /// <summary>
    /// 把格子里的文字转成属性的类型
    /// </summary>
    private object GetCellValue(Type pType, string pCell)
    {
        // Each supported type has its own parser, and arrays are split on ';'; any other
        // non-string type is logged and gives null.
        if (pType == typeof(int))
        {
            return CsvDispose.StringToInt(pCell, 0);
        }
        if (pType == typeof(float))
        {
            return CsvDispose.StringToFloat(pCell, 0);
        }
        if (pType == typeof(bool))
        {
            return CsvDispose.StringToBool(pCell);
        }
        if (pType == typeof(int[]))
        {
            return CsvDispose.StringToInts(pCell, ArraySplit);
        }
        if (pType == typeof(float[]))
        {
            return CsvDispose.StringToFloats(pCell, ArraySplit);
        }
        if (pType == typeof(string[]))
        {
            return CsvDispose.StringToStrings(pCell, ArraySplit);
        }
        if (pType != typeof(string))
        {
            Debug.LogError("csv can not read a column of type " + pType.Name);
            return null;
        }
        return pCell;
    }
}
