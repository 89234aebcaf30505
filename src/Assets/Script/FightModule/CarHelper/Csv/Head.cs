using UnityEngine;
public class Head : CsvRow
{
    public string Path { get; private set; }
}
