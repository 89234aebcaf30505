using UnityEngine;
public class Missile : CsvRow
{
    public int modelID { get; private set; }
}
