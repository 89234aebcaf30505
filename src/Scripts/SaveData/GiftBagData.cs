/*
 * Save record holding a list of ints. The list is created empty in Init, not in the constructor.
 */
using System.Collections.Generic;

/// <summary>
/// 礼包
/// </summary>
public class GiftBagData : SaveBase
{
    public List<int> giftBagList;
    public GiftBagData()
    {

    }
    public override void Init()
    {
        giftBagList = new List<int>();
    }
}
