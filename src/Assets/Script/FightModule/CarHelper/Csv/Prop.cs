using UnityEngine;
public class Prop : CsvRow
{
    public string Name { get; private set; }
    public string Description { get; private set; }
    public int Type { get; private set; }
    public int HandleType { get; private set; }
    public string Value { get; private set; }
    public float CD { get; private set; }
    public int Cost { get; private set; }
    public int CostType { get; private set; }
    public int Unit { get; private set; }
    public int ImgID { get; private set; }
    public int ModelId { get; private set; }
    public int Max { get; private set; }
    public int Sound { get; private set; }
    public bool BirthType { get; private set; }
    public bool IsRotate { get; private set; }
    public string PropName { get; private set; }
}
