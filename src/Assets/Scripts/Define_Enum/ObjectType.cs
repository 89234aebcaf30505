/// <summary>
/// Object kinds; ObT_Car aliases NPC, so both equal 0.
/// </summary>
public enum ObjectType
{
    NPC = 0,
    ObT_Car = NPC,
}
