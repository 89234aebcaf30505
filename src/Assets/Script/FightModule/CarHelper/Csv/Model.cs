using UnityEngine;
public class Model : CsvRow
{
    public string AssetPath { get; private set; }
    public float Scale { get; private set; }
    public int FxId { get; private set; }
}
