/// <summary>
/// Currency kinds numbered 1 to 3: coin, diamond and RMB.
/// </summary>
public enum MoneyType
{
    Coin = 1,
    Diamond = 2,
    RMB = 3,
}
