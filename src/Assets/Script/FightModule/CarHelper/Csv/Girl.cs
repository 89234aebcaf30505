using UnityEngine;
public class Girl : CsvRow
{
    public string Name { get; private set; }
    public int SE { get; private set; }
    public bool IsShow { get; private set; }
    public int ModelID { get; private set; }
    public int GirlHead { get; private set; }
    public int Cost { get; private set; }
    public int CostType { get; private set; }
    public int InStoreID { get; private set; }
    public int BillID { get; private set; }
    public string[] Max { get; private set; }
    public int P1 { get; private set; }
    public int P2 { get; private set; }
    public int P3 { get; private set; }
    public string[] Enhance { get; private set; }
    public string Say { get; private set; }
}
