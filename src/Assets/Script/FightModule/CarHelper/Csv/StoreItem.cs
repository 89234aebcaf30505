using UnityEngine;
public class StoreItem : CsvRow
{
    public string Name { get; private set; }
    public string Description { get; private set; }
    public int ImgID { get; private set; }
    public int MarkImgID { get; private set; }
    public int Cost { get; private set; }
    public int CostType { get; private set; }
    public int CosumType { get; private set; }
    public int ContentID { get; private set; }
    public int Count { get; private set; }
    public int BillID { get; private set; }
    public bool IsNonCosum { get; private set; }
    public bool IsShowInStore { get; private set; }
}
