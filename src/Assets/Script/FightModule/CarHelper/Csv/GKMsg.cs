using UnityEngine;
public class GKMsg : CsvRow
{
    public string FalseMsg { get; private set; }
}
