using UnityEngine;
public class PackPropData : CsvRow
{
    public string FixProp { get; private set; }
    public string RanProp { get; private set; }
}
