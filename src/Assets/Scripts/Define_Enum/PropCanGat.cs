/// <summary>
/// Gatherable prop ids; AllCoin is -1, the rest run 8 to 12.
/// </summary>
public enum PropCanGat
{
    AllCoin = -1,
    SmallCoin = 8,
    BigCoin = 9,
    PileCoin = 10,
    RanPropBox = 11,
    Energy = 12,
}
