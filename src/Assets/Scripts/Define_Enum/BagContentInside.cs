/// <summary>
/// Kind of bag content: coin or diamond, prop, or car, from 0.
/// </summary>
public enum BagContentInside
{
    CoinOrDiamond=0,
    Prop=1,
    Car=2,
}
