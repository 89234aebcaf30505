/*
 * Lists the collectible prop kinds; AchSaveData.Init seeds a zero collection counter for each.
 */
using System.Collections.Generic;

public class AchDefine
{
    public static List<PropCanGat> PropCanGatList = new List<PropCanGat>(){
        PropCanGat.AllCoin,
        PropCanGat.SmallCoin,
        PropCanGat.BigCoin,
        PropCanGat.PileCoin,
        PropCanGat.RanPropBox,
        PropCanGat.Energy
    };
}
