using UnityEngine;
public class GirlBill : CsvRow
{
    public int BillID { get; private set; }
}
