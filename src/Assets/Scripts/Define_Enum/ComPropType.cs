/// <summary>
/// Prop category: missile, buff or start prop, numbered from 0.
/// </summary>
public enum ComPropType
{
    Missile = 0,
    Buff = 1,
    StartProp = 2,
}
