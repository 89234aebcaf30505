using UnityEngine;
public class CarBill : CsvRow
{
    public int BillID { get; private set; }
}
