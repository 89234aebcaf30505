using UnityEngine;
public class Statistics : CsvRow
{
    public string EventKey { get; private set; }
}
