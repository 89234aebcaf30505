using UnityEngine;
public class Effect : CsvRow
{
    public string AssetPath { get; private set; }
}
