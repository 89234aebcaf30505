/// <summary>
/// Coin sizes numbered 1 to 3: small, big and pile.
/// </summary>
public enum CoinType
{
    SmallCoin = 1,
    BigCoin = 2,
    PileCoin = 3,
}
