/// <summary>
/// Prop categories; value 5 is unused, so Coin is 6.
/// </summary>
public enum PropType
{
    Common = 1,
    Girl = 2,
    Car = 3,
    Pack = 4,
    Coin = 6,
    Diamond = 7,
}
