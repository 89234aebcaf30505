using UnityEngine;
public class TrialCar : CsvRow
{
    public int TriggerTimes { get; private set; }
    public int UseLevel { get; private set; }
    public int PropCarID { get; private set; }
    public int BuffPropID { get; private set; }
    public int BuffPropCount { get; private set; }
    public string TrialTitle { get; private set; }
    public string TrialIntro { get; private set; }
    public string SaleTitle { get; private set; }
    public string SaleIntro { get; private set; }
    public int StoreID { get; private set; }
}
