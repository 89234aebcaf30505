using UnityEngine;
public class Mission : CsvRow
{
    public int Type { get; private set; }
    public string Des { get; private set; }
    public string Condition { get; private set; }
    public string Reward { get; private set; }
}
