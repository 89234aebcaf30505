using UnityEngine;
public class Road : CsvRow
{
    public string RoadName { get; private set; }
}
