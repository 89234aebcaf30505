using UnityEngine;
public class MainConfig : CsvRow
{
    public string Des { get; private set; }
    public string StrValue { get; private set; }
}
