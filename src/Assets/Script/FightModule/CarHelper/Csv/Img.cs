using UnityEngine;
public class Img : CsvRow
{
    public string Name { get; private set; }
    public string Altas { get; private set; }
    public float BagScale { get; private set; }
}
