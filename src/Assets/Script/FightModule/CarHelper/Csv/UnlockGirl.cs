using UnityEngine;
public class UnlockGirl : CsvRow
{
    public string Head { get; private set; }
    public float StartTime { get; private set; }
    public string[] Talk { get; private set; }
}
