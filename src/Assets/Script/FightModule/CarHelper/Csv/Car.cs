using UnityEngine;
public class Car : CsvRow
{
    public string Name { get; private set; }
    public string Description { get; private set; }
    public string Type { get; private set; }
    public string Weight { get; private set; }
    public int Level { get; private set; }
    public int ModelID { get; private set; }
    public int TransformID { get; private set; }
    public int ATK { get; private set; }
    public string[] Enhances { get; private set; }
    public bool IsShow { get; private set; }
    public int InStoreID { get; private set; }
    public int BillID { get; private set; }
    public int Cost { get; private set; }
    public int CostType { get; private set; }
    public int Discount { get; private set; }
}
