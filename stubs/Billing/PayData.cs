// Stand-in for the pay SDK's item data, which the game starts with the other managers. No store here: nothing to load.
using UnityEngine;

public class PayData
{
    public static readonly PayData Instance = new PayData();

    public void Init() { Debug.Log("PayData.Init"); }
}
