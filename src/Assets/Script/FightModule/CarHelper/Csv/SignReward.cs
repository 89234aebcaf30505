using UnityEngine;
public class SignReward : CsvRow
{
    public int ImgID { get; private set; }
    public int PropID { get; private set; }
    public int Count { get; private set; }
    public float Scale { get; private set; }
    public bool IsVipEnable { get; private set; }
}
