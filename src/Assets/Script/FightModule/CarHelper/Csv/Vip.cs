using UnityEngine;
public class Vip : CsvRow
{
    public int VipLevel { get; private set; }
    public float VipCost { get; private set; }
    public float VipBonusTimes { get; private set; }
}
