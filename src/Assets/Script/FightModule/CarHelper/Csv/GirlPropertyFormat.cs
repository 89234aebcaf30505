using UnityEngine;
public class GirlPropertyFormat : CsvRow
{
    public string Detail { get; private set; }
}
